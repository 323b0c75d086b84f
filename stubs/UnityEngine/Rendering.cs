// Stand-in for Unity's rendering types: Mesh, MeshFilter, Renderer, MeshRenderer, Material,
// Texture, Camera and CombineInstance. Nothing is drawn; meshes, materials and cameras keep the
// values the game gives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];

		/// <summary>Like Unity, the arrays are copied in and out.</summary>
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_uv = new Vector2[0];
			m_colors = new Color[0];
			m_triangles = new int[0];
		}

		public void RecalculateBounds()
		{
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> triangles = new List<int>();
			foreach (CombineInstance c in combine)
			{
				int start = vertices.Count;
				foreach (Vector3 v in c.mesh.m_vertices)
				{
					vertices.Add(useMatrices ? c.transform.MultiplyPoint3x4(v) : v);
				}
				uv.AddRange(c.mesh.m_uv);
				foreach (int i in c.mesh.m_triangles)
				{
					triangles.Add(start + i);
				}
			}
			m_vertices = vertices.ToArray();
			m_uv = uv.ToArray();
			m_triangles = triangles.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		[NonSerialized] bool m_ownsMesh;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set
			{
				m_mesh = value;
				m_ownsMesh = false;
			}
		}

		/// <summary>The first read gives this filter its own copy of the shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_ownsMesh)
				{
					m_mesh = m_mesh == null ? new Mesh() : (Mesh)Instantiate(m_mesh);
					m_ownsMesh = true;
				}
				return m_mesh;
			}
			set
			{
				m_mesh = value;
				m_ownsMesh = true;
			}
		}
	}

	public class Renderer : Component
	{
		Material m_material;
		[NonSerialized] bool m_ownsMaterial;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		public Material sharedMaterial
		{
			get { return m_material; }
			set
			{
				m_material = value;
				m_ownsMaterial = false;
			}
		}

		/// <summary>The first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!m_ownsMaterial && m_material != null)
				{
					m_material = (Material)Instantiate(m_material);
					m_ownsMaterial = true;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				m_ownsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
	}

	public class Camera : Behaviour
	{
		float m_aspect;

		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The screen's width over height unless set.</summary>
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}
	}
}
