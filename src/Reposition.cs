/*
 * Makes the UIGrid on this object lay out its children again every frame.
 */
using UnityEngine;

public class Reposition : MonoBehaviour
{
	private void Update()
	{
		base.GetComponent<UIGrid>().Reposition();
	}
}
