/*
 * Replaces the main texture on this object's own renderer material instance with _texture, once at
 * start.
 */
using UnityEngine;

public class TextureChange : MonoBehaviour {

    private Material mat;
    public Texture _texture;

    void Start () {

        mat = transform.renderer.material;
        mat.mainTexture = _texture;
        
	}
	
	void Update () {
	
	}
}
