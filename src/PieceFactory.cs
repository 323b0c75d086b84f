/*
 * Builds textured jigsaw pieces as game objects from edge slice meshes supplied by SliceManager.
 * BeginPieceCreation must run first: it stores the texture, parent, layer, slice detail level,
 * puzzle size and piece size that later CreatePiece calls use, and scales SliceManager to one
 * piece. CreatePiece clones four edge slices as children of a new object, then scales and
 * positions it in the grid. It then rewrites each child's UVs so the piece shows its own part of
 * the shared texture.
 */
using UnityEngine;
using System.Collections;
using Common.Support;

public class PieceFactory : MonoBehaviour {

	public static PieceFactory instance {get; private set;}
	public Material material;

	private float _pieceSize;
	private float _puzzleSize;
	private Material _material;
	private Transform _parent;
	private int _layer;
	private SliceLOD _sliceLOD;
	/// <summary>
	/// Scratch array reused by every CreatePiece call, in bottom, right, top, left order; its
	/// contents are overwritten each time.
	/// </summary>
	private MeshFilter[] _meshFilters = new MeshFilter[4];

	void Awake () {
		instance = this;
	}

	void Start () {
		// Working on a copy lets BeginPieceCreation set mainTexture without changing the shared
		// material asset.
		_material = (Material)Material.Instantiate(material);
	}
	
	public void BeginPieceCreation (float puzzleSize, int puzzleGranularity, Texture texture, Transform parent, int layer, SliceLOD sliceLOD) {
		_material.mainTexture = texture;
		_parent = parent;
		_puzzleSize = puzzleSize;
		// Example: a 600-unit puzzle with granularity 4 gives 150-unit pieces, used both as piece
		// scale and grid spacing.
		_pieceSize = _puzzleSize / puzzleGranularity;
		_layer = layer;
		_sliceLOD = sliceLOD;

		float scale = _pieceSize;
		SliceManager.instance.SetScale(scale);
	}

	public void EndPieceCreation () {
	}

	public Piece CreatePiece (int row, int col, SliceType bottom, SliceType right, SliceType top, SliceType left) {
		string name;

		name = string.Format("Piece-{0},{1}", row, col);
		GameObject go;
		go = new GameObject(name);
		go.transform.parent = _parent;
		go.layer = _layer;

		_meshFilters[0] = GetSlice(_sliceLOD, SlicePosition.Bottom, bottom).meshFilter;
		_meshFilters[1] = GetSlice(_sliceLOD, SlicePosition.Right, right).meshFilter;
		_meshFilters[2] = GetSlice(_sliceLOD, SlicePosition.Top, top).meshFilter;
		_meshFilters[3] = GetSlice(_sliceLOD, SlicePosition.Left, left).meshFilter;

		Combine2(go, _meshFilters);

		Vector2 position = CalcPiecePosition(row, col);
		go.transform.localPosition = position;

		// Must run after the scaling in Combine2 and the positioning above, because the UVs come
		// from world-space vertex positions.
		AdjustUVs2(go);

		Piece piece = go.AddComponent<Piece>();
		piece.row = row;
		piece.col = col;
		return piece;
	}

	private Slice GetSlice (SliceLOD sliceLOD, SlicePosition pos, SliceType sliceType) {
		return (SliceManager.instance.GetSlice(sliceLOD, sliceType, pos));
	}

	private Vector2 CalcPiecePosition (int row, int col) {
		// Returns the piece centre relative to the puzzle centre. Example with puzzle 600 and
		// piece 150: column 0 gives -300 + 75 = -225, column 3 gives -300 + 75 * 7 = 225.
		float x = -0.5f * _puzzleSize;
		float y = -0.5f * _puzzleSize;

		x += 0.5f * _pieceSize * (2 * col + 1);
		y += 0.5f * _pieceSize * (2 * row + 1);

		return new Vector2(x, y);
	}

	private void Combine (GameObject go, MeshFilter[] meshFilters) {
		int count;
		CombineInstance[] combine;
		MeshRenderer meshRenderer;
		MeshFilter meshFilter;

		count = meshFilters.Length;
		combine = new CombineInstance[count];

		for (int i = 0; i < count; i++) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}
		meshRenderer = go.AddComponent<MeshRenderer>();
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
		meshRenderer.sharedMaterial = _material;

		meshFilter = go.AddComponent<MeshFilter>();
		meshFilter.mesh = new Mesh();
		meshFilter.mesh.CombineMeshes(combine, true, true);
	}

	private void Combine2 (GameObject go, MeshFilter[] meshFilters) {
		int count;

		count = meshFilters.Length;

		for (int i = 0; i < count; i++) {
			GameObject childGo;
			// Cloning rather than reparenting leaves SliceManager's slice objects in place for
			// later pieces; each clone takes the piece's layer and the shared material.
			childGo = GameObject.Instantiate(meshFilters[i].gameObject) as GameObject;
			childGo.layer = go.layer;
			childGo.transform.parent = go.transform;

			MeshRenderer meshRenderer;
			meshRenderer = childGo.GetComponent<MeshRenderer>();
			meshRenderer.castShadows = false;
			meshRenderer.receiveShadows = false;
			meshRenderer.sharedMaterial = _material;
		}

		float scale;
		scale = _pieceSize;
		// Scaling the parent by the piece size scales all four cloned children together.
		go.transform.localScale = new Vector3(scale, scale, scale);
	}

	private void AdjustUVs (GameObject go) {
		MeshFilter meshFilter;
		Mesh mesh;

		meshFilter = go.GetComponent<MeshFilter>();
		// Reading mesh rather than sharedMesh gives this object its own mesh copy, so the new UVs
		// leave the source slice mesh unchanged.
		mesh = meshFilter.mesh;

		float offset;
		offset = _puzzleSize / 2;

		int count;
		count = mesh.vertices.Length;
		Vector2[] uvs;
		uvs = new Vector2[count];
		for (int i = 0; i < count; i++) {
			Vector3 vertex;
			vertex = mesh.vertices[i];
			vertex = go.transform.TransformPoint(vertex);

			// Maps world x and y across the puzzle span to 0..1 texture space. Example with puzzle
			// 600: world x -300 gives 0, 0 gives 0.5, 300 gives 1, when the puzzle parent sits at
			// the world origin without scale.
			vertex.x += offset;
			vertex.y += offset;
			vertex.x /= _puzzleSize;
			vertex.y /= _puzzleSize;

			uvs[i] = new Vector2(vertex.x, vertex.y);
		}
		mesh.uv = uvs;
	}

	private void AdjustUVs2 (GameObject go) {
		int count;
		count = go.transform.childCount;

		for (int i = 0; i < count; i++) {
			Transform tx;
			tx = go.transform.GetChild(i);
			AdjustUVs(tx.gameObject);
		}
	}

	[Tweak("!Dev/Numbers")]
	void _Create (string textureResource) {
		PieceFactory factory;
		float puzzleSize = 600;
		int puzzleGranularity = 4;
		Texture texture;
		texture = Resources.Load<Texture>(textureResource);
		GameObject go;
		go = new GameObject("TEST");
		go.transform.parent = transform;
		int layer;
		layer = LayerMask.NameToLayer("Main Layer");
		SliceLOD sliceLOD = SliceLOD.High;

		factory = PieceFactory.instance;

		factory.BeginPieceCreation(puzzleSize, puzzleGranularity, texture, go.transform, layer, sliceLOD);

		factory.CreatePiece(0, 0, SliceType.Edge, SliceType.MaleA, SliceType.FemaleA, SliceType.Edge);
		factory.CreatePiece(0, 1, SliceType.Edge, SliceType.FemaleA, SliceType.MaleA, SliceType.FemaleA);
		factory.CreatePiece(0, 3, SliceType.Edge, SliceType.Edge, SliceType.MaleA, SliceType.MaleA);
		factory.CreatePiece(1, 1, SliceType.FemaleA, SliceType.MaleA, SliceType.MaleA, SliceType.MaleA);
		factory.CreatePiece(1, 2, SliceType.FemaleA, SliceType.MaleA, SliceType.MaleA, SliceType.FemaleA);
		factory.CreatePiece(2, 3, SliceType.FemaleA, SliceType.Edge, SliceType.MaleA, SliceType.FemaleA);
		factory.CreatePiece(2, 2, SliceType.FemaleA, SliceType.MaleA, SliceType.MaleA, SliceType.MaleA);
		factory.CreatePiece(2, 1, SliceType.FemaleA, SliceType.FemaleA, SliceType.MaleA, SliceType.MaleA);
		factory.CreatePiece(3, 1, SliceType.FemaleA, SliceType.MaleA, SliceType.Edge, SliceType.FemaleA);
		factory.CreatePiece(3, 3, SliceType.FemaleA, SliceType.Edge, SliceType.Edge, SliceType.FemaleA);

		factory.EndPieceCreation();
	}

	[Tweak]
	void _Destroy () {
		// Undoes _Create by destroying the TEST child and clearing the test texture from the
		// copied material.
		Transform tx = transform.FindChild("TEST");
		Destroy(tx.gameObject);
		_material.mainTexture = null;
	}

	[Tweak]
	void _UnloadUnusedAssets () {
		StartCoroutine(_UnloadUnusedAssetsCR());
	}

	private IEnumerator _UnloadUnusedAssetsCR () {
		AsyncOperation op = Resources.UnloadUnusedAssets();
		while (!op.isDone) yield return null;
	}
}
