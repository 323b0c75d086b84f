using UnityEngine;

/// <summary>
/// An atlas texture asset and the material that draws with it.
/// </summary>
public class TextureAtlasAsset
{
	public Material material;
}
