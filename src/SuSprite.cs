/*
 * Builds and owns a single four-vertex quad mesh from the public origin, size, UV and color
 * fields. Initialise creates the mesh and hands it to the MeshFilter, and the Update methods
 * rewrite its arrays. After a field changes, UpdateMesh must be called again, because nothing
 * refreshes the mesh automatically.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("Su/Sprite")]
public class SuSprite : MonoBehaviour
{
	public Vector2	origin		= new Vector2();
	public Vector2	size		= new Vector2();
	public Vector2	minUV		= new Vector2();
	public Vector2	maxUV		= new Vector2();
	public Color	color		= new Color();

	public MeshFilter		meshFilter;
	public MeshRenderer		meshRenderer;
	
	// Use this for initialization
	void Start()
	{
		Initialise();
	}

	void Reset()
	{
		origin = Vector2.zero;
		size = Vector2.one;
		minUV = Vector2.zero;
		maxUV = Vector2.one;
		color = Color.white;

		Initialise();
	}

	private Vector3[]	_positions	= new Vector3[4];
	private Vector2[]	_uvs		= new Vector2[4];
	private Color[]		_colors		= new Color[4];
	
	public void UpdateMesh()
	{
		UpdateMeshVertices();
		UpdateMeshUVs();
		UpdateMeshColors();
	}
	
	public void UpdateMeshVertices()
	{
		if (mesh != null)
		{
			// Corners run top-left, top-right, bottom-right, bottom-left around the centre and are
			// shifted by minus origin: size (2,1) with origin (0.5,0) gives x from -1.5 to 0.5 and
			// y from -0.5 to 0.5.
			Vector2 hSize = size * 0.5f;
			Vector3 pivot = origin;
			
			_positions[0] = new Vector3(-hSize.x, hSize.y, 0f) - pivot;
			_positions[1] = new Vector3(hSize.x, hSize.y, 0f) - pivot;
			_positions[2] = new Vector3(hSize.x, -hSize.y, 0f) - pivot;
			_positions[3] = new Vector3(-hSize.x, -hSize.y, 0f) - pivot;
			
			mesh.vertices = _positions;
			mesh.RecalculateBounds();
		}
	}

	public void UpdateMeshUVs()
	{
		if (mesh != null)
		{
			// Each UV matches the vertex with the same index, so minUV lands bottom-left and maxUV
			// lands top-right.
			_uvs[0] = new Vector2(minUV.x, maxUV.y);
			_uvs[1] = new Vector2(maxUV.x, maxUV.y);
			_uvs[2] = new Vector2(maxUV.x, minUV.y);
			_uvs[3] = new Vector2(minUV.x, minUV.y);

			mesh.uv = _uvs;
		}
	}

	public void UpdateMeshColors()
	{
		if (mesh != null)
		{
			for (int i = 0; i < 4; ++i)
			{
				_colors[i] = color;
			}

			mesh.colors = _colors;
		}
	}

	private Mesh	mesh = null;
	
	public void Initialise()
	{
		mesh = new Mesh();
		
		meshFilter = gameObject.GetComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;

		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;

		mesh.Clear();
		
		// The two triangles share the 0-2 diagonal and are wound clockwise as seen from the
		// negative-z side.
		int[] triangles = new int[6];
		{
			triangles[0] = 0;
			triangles[1] = 1;
			triangles[2] = 2;
			
			triangles[3] = 0;
			triangles[4] = 2;
			triangles[5] = 3;
		}

		// The vertices must be set before the triangles, because Unity rejects triangle indices
		// beyond the current vertex count.
		UpdateMesh();

		mesh.triangles = triangles;
	}
}
