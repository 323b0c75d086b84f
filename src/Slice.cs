/*
 * Caches the object's MeshFilter in Awake for later lookup.
 */
using UnityEngine;

public class Slice : MonoBehaviour
{
    public MeshFilter meshFilter { get; private set; }

    void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
    }

}
