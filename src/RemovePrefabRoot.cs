/*
 * In the first Update, detaches each listed child to the scene root and then destroys this object;
 * with an empty list nothing is detached or destroyed.
 */
using UnityEngine;

public class RemovePrefabRoot : MonoBehaviour {
    public GameObject[] children;

    private void Start()
    {
    }

    private void Update()
    {
        for (int i = 0; i < this.children.Length; i++)
        {
            this.children[i].transform.parent = null;
            if (i == this.children.Length - 1)
            {
                GameObject.Destroy(base.gameObject);
            }
        }
    }
}
