/*
 * At Start, builds a one-unit square in the local XZ plane, centred on the origin, and draws it
 * with a Diffuse-shader material.
 */
using UnityEngine;

public class SimplePlane : MonoBehaviour
{
	private MeshFilter _meshFilter;

	private MeshRenderer _meshRenderer;

	private Mesh _mesh;

	private void Start()
	{
		this._meshFilter = base.gameObject.AddComponent<MeshFilter>();
		this._meshRenderer = base.gameObject.AddComponent<MeshRenderer>();
		this._mesh = this._meshFilter.mesh;
		if (this._mesh != null)
		{
			this._mesh.Clear();
		}
		else
		{
			this._mesh = new Mesh();
			this._meshFilter.mesh = this._mesh;
		}
		this._mesh.vertices = new Vector3[]
		{
			new Vector3(-0.5f, 0f, 0.5f),
			new Vector3(0.5f, 0f, 0.5f),
			new Vector3(-0.5f, 0f, -0.5f),
			new Vector3(0.5f, 0f, -0.5f)
		};
		// Texture v runs from 0 at the +Z edge to 1 at the -Z edge, so vertex 2 at (-0.5, 0, -0.5)
		// maps to (0, 1).
		this._mesh.uv = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(1f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f)
		};
		// Triangles 0-1-2 and 2-1-3 share the diagonal from vertex 1 to vertex 2 and together
		// cover the square.
		this._mesh.triangles = new int[]
		{
			0,
			1,
			2,
			2,
			1,
			3
		};
		this._mesh.RecalculateNormals();
		this._meshRenderer.material = new Material(Shader.Find("Diffuse"));
	}
}
