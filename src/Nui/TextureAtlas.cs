using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The sprites of an atlas texture, read from a text resource: a line "size W H", then one line a
/// sprite, "name x y w h" (pixels, y from the top), separated by tabs.
/// </summary>
public class TextureAtlas
{
	public class SubTexture
	{
		public string name;
		public Vector2 uvMin;
		public Vector2 uvMax;
		public Vector2 size;
	}

	readonly Dictionary<string, SubTexture> m_subTextures = new Dictionary<string, SubTexture>();

	public TextureAtlas(string description)
	{
		float width = 1f;
		float height = 1f;
		foreach (string line in description.Split('\n'))
		{
			string[] f = line.Trim().Split('\t');
			if (f[0] == "size")
			{
				width = Parse(f[1]);
				height = Parse(f[2]);
			}
			else if (f.Length == 5)
			{
				SubTexture sub = new SubTexture();
				float x = Parse(f[1]);
				float y = Parse(f[2]);
				sub.name = f[0];
				sub.size = new Vector2(Parse(f[3]), Parse(f[4]));
				sub.uvMin = new Vector2(x / width, 1f - (y + sub.size.y) / height);
				sub.uvMax = new Vector2((x + sub.size.x) / width, 1f - y / height);
				m_subTextures[sub.name] = sub;
			}
		}
	}

	public static TextureAtlas Load(string resourcePath)
	{
		return new TextureAtlas(Resources.Load<TextAsset>(resourcePath).text);
	}

	static float Parse(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The named sprite, or null when the atlas has no such sprite.
	/// </summary>
	public SubTexture GetSubTexture(string name)
	{
		SubTexture sub;
		return m_subTextures.TryGetValue(name, out sub) ? sub : null;
	}
}
