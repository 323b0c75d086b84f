using UnityEngine;

/// <summary>
/// Shared Nui types: the touch box offset of a button and the horizontal anchor of a text.
/// </summary>
public static class Nui
{
	/// <summary>
	/// Widens a button's touch box by offset on every side; a negative offset narrows it.
	/// </summary>
	public struct TouchOffset
	{
		public float offset;

		public TouchOffset(float offset)
		{
			this.offset = offset;
		}
	}

	public enum HorizontalAnchor
	{
		Centre,
		Left,
		Right
	}
}

/// <summary>
/// A touch as Nui hands it on: position runs from -1 to 1 across the screen, from its centre, so
/// world units are position times (orthographicSize * aspect, orthographicSize).
/// </summary>
public class CustomTouch
{
	public Vector2 position;
	public TouchPhase phase;
}

/// <summary>
/// Draws the controls given to it with one texture atlas through one camera. Renderers with a
/// higher order are drawn later, in front, and so take a touch first.
/// </summary>
public class NuiControlRenderer
{
	public string name;
	public TextureAtlas textureAtlas;
	public Camera renderingCamera;
	public int order;

	/// <summary>
	/// World units per unit of CustomTouch.position; without a camera the screen's pixels.
	/// </summary>
	public Vector2 touchScale
	{
		get
		{
			if (renderingCamera == null)
			{
				return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			}
			return new Vector2(renderingCamera.orthographicSize * renderingCamera.aspect, renderingCamera.orthographicSize);
		}
	}
}
