/*
 * Draws a red sphere of radius 0.5 at this object in the editor's gizmo view.
 */
using UnityEngine;

public class SpawnGizmos : MonoBehaviour
{
	private Transform tr;

	private float radias = 0.5f;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(base.transform.position, this.radias);
	}
}
