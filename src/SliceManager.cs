/*
 * Builds, once at Start, a library of slice meshes for three LOD levels and five slice types, each
 * copied four times at 90-degree steps, and serves them through GetSlice. The copies sit under a
 * Slices root that is a child of this object and is deactivated, so none of them render. A nested
 * dictionary maps LOD, type and position to each copy's Slice component, so GetSlice works only
 * after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliceManager : MonoBehaviour
{
    public static SliceManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    Transform _slices;
    Dictionary<SliceLOD, Dictionary<SliceType, Dictionary<SlicePosition, Slice>>> _dic;
    Material _material;

    void Start()
    {
        // Create parent object

        GameObject go = new GameObject("Slices");
        _slices = go.transform;
        _slices.parent = transform;

        // Create object for each LOD

        _dic = new Dictionary<SliceLOD, Dictionary<SliceType, Dictionary<SlicePosition, Slice>>>(3);

        CreateLOD("High", SliceLOD.High);
        CreateLOD("Medium", SliceLOD.Medium);
        CreateLOD("Low", SliceLOD.Low);

        _slices.gameObject.SetActive(false);
    }

    void CreateLOD(string name, SliceLOD sliceLOD)
    {
        GameObject go = new GameObject(name);   // Create a new gameobject for each LOD
        go.transform.parent = _slices.transform;

        _dic[sliceLOD] = new Dictionary<SliceType, Dictionary<SlicePosition, Slice>>(5);

        Transform parent = go.transform;
        string path = "Meshes/Slices/" + name + "/";    // Get file path for LOD

        // Each mesh prefab loads from Resources at Meshes/Slices/<LOD name>/<type>. A missing
        // asset gives null, and CreateGroup then throws when it reads src.gameObject.
        CreateGroup(Resources.Load<MeshFilter>(path + "Edge"), sliceLOD, SliceType.Edge, parent);
        CreateGroup(Resources.Load<MeshFilter>(path + "FemaleA"), sliceLOD, SliceType.FemaleA, parent);
        CreateGroup(Resources.Load<MeshFilter>(path + "MaleA"), sliceLOD, SliceType.MaleA, parent);
        CreateGroup(Resources.Load<MeshFilter>(path + "FemaleB"), sliceLOD, SliceType.FemaleB, parent);
        CreateGroup(Resources.Load<MeshFilter>(path + "MaleB"), sliceLOD, SliceType.MaleB, parent);
    }

    void CreateGroup(MeshFilter src, SliceLOD sliceLOD, SliceType sliceType, Transform parent)
    {
        _dic[sliceLOD][sliceType] = new Dictionary<SlicePosition, Slice>(4);

        GameObject go = new GameObject(sliceType.ToString());   // Create a new gameobject for each slice type
        go.transform.parent = parent;

        SlicePosition[] positions =
        {
            SlicePosition.Bottom,
            SlicePosition.Right,
            SlicePosition.Top,
            SlicePosition.Left,
        };

        // Rotation about z follows the positions array: Bottom 0, Right 90, Top 180, Left 270
        // degrees.
        float euy = 0;

        for (int i = 0; i < 4; ++i)
        {
            SlicePosition pos = positions[i];
            GameObject gameObject = Instantiate(src.gameObject) as GameObject;
            Slice slice = gameObject.AddComponent<Slice>();
            gameObject.name = pos.ToString();
            gameObject.transform.parent = go.transform;
            gameObject.transform.localEulerAngles = new Vector3(0, 0, euy);

            _dic[sliceLOD][sliceType][pos] = slice;
            euy += 90;
        }
    }

    public void SetScale(float scale)
    {
        // Scales the shared root, so every slice copy takes this one uniform scale.
        _slices.localScale = new Vector3(scale, scale, scale);
    }

    public Slice GetSlice(SliceLOD sliceLOD, SliceType sliceType, SlicePosition slicePosition)
    {
        // Throws KeyNotFoundException for any combination not added in Start.
        return _dic[sliceLOD][sliceType][slicePosition];
    }

}
