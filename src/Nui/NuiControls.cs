using System;
using UnityEngine;

/// <summary>
/// Groups controls so they move, hide and lock together. Draws nothing.
/// </summary>
public class NuiContainer : NuiControl
{
	NuiContainer(string name, Vector2 position) : base(name, null, position, 0f)
	{
	}

	public static NuiContainer Create(string name, Vector2 position)
	{
		return new NuiContainer(name, position);
	}
}

/// <summary>
/// One atlas sprite. Its size is the sprite's pixel size unless set.
/// </summary>
public class NuiPicture : NuiControl
{
	public string textureName;
	public Vector2 size;

	NuiPicture(string name, NuiControlRenderer renderer, Vector2 position, string textureName, float depth) : base(name, renderer, position, depth)
	{
		this.textureName = textureName;
		size = SpriteSize(renderer, textureName);
	}

	public static NuiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string textureName, float depth)
	{
		return new NuiPicture(name, renderer, position, textureName, depth);
	}
}

/// <summary>
/// A picture that shows one of several atlas sprites, chosen by textureIndex.
/// </summary>
public class NuiMultiPicture : NuiControl
{
	public string[] textureNames;
	public int textureIndex;

	NuiMultiPicture(string name, NuiControlRenderer renderer, Vector2 position, string[] textureNames, float depth) : base(name, renderer, position, depth)
	{
		this.textureNames = textureNames;
	}

	public static NuiMultiPicture Create(string name, NuiControlRenderer renderer, Vector2 position, string[] textureNames, float depth)
	{
		return new NuiMultiPicture(name, renderer, position, textureNames, depth);
	}
}

/// <summary>
/// A sprite that takes touches. onTouchEnded fires when a touch that began on the button ends
/// inside it. The touch box is the up sprite's size times the scale, widened by upTouchOffset.
/// </summary>
public class NuiButton : NuiControl
{
	public string upTexture;
	public string downTexture;
	public string lockedTexture;
	public Color upColour = Color.white;
	public Color downColour = Color.white;
	public Color lockedColour = Color.white;
	public Nui.TouchOffset upTouchOffset;
	public bool isDown;

	public event Action<NuiButton, CustomTouch> onTouchEnded;

	NuiButton(string name, NuiControlRenderer renderer, Vector2 position, string upTexture, string downTexture, string lockedTexture, float depth) : base(name, renderer, position, depth)
	{
		this.upTexture = upTexture;
		this.downTexture = downTexture;
		this.lockedTexture = lockedTexture;
	}

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string upTexture, float depth)
	{
		return new NuiButton(name, renderer, position, upTexture, upTexture, upTexture, depth);
	}

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string upTexture, string downTexture, float depth)
	{
		return new NuiButton(name, renderer, position, upTexture, downTexture, upTexture, depth);
	}

	public static NuiButton Create(string name, NuiControlRenderer renderer, Vector2 position, string upTexture, string downTexture, string lockedTexture, float depth)
	{
		return new NuiButton(name, renderer, position, upTexture, downTexture, lockedTexture, depth);
	}

	public Vector2 size
	{
		get { return Vector2.Scale(SpriteSize(renderer, upTexture), worldScale); }
	}

	public override bool Contains(Vector2 world)
	{
		return BoxContains(world, size, upTouchOffset.offset);
	}

	public void TouchEnded(CustomTouch touch)
	{
		if (onTouchEnded != null)
		{
			onTouchEnded(this, touch);
		}
	}
}

/// <summary>
/// A line of text drawn with a font renderer, centred on its position unless anchored left or right.
/// </summary>
public class NuiText : NuiControl
{
	public string text;
	public float size;
	public Nui.HorizontalAnchor horizontalAnchor;

	NuiText(string name, NuiControlRenderer fontRenderer, Vector2 position, string text, float size, Color colour, float depth) : base(name, fontRenderer, position, depth)
	{
		this.text = text;
		this.size = size;
		this.colour = colour;
	}

	public static NuiText Create(string name, NuiControlRenderer fontRenderer, Vector2 position, string text, float size, Color colour, float depth)
	{
		return new NuiText(name, fontRenderer, position, text, size, colour, depth);
	}
}

/// <summary>
/// Text wrapped to a width, with its lines spaced by lineSpacingScale.
/// </summary>
public class NuiFlowingText : NuiControl
{
	public string text;
	public float width;
	public float size;
	public float lineSpacingScale = 1f;

	NuiFlowingText(string name, NuiControlRenderer fontRenderer, Vector2 position, float width, string text, float size, Color colour, float depth) : base(name, fontRenderer, position, depth)
	{
		this.width = width;
		this.text = text;
		this.size = size;
		this.colour = colour;
	}

	public static NuiFlowingText Create(string name, NuiControlRenderer fontRenderer, Vector2 position, float width, string text, float size, Color colour, float depth)
	{
		return new NuiFlowingText(name, fontRenderer, position, width, text, size, colour, depth);
	}
}

/// <summary>
/// An invisible box that gets a touch's began, moved and ended. It sits behind every button of
/// its renderer unless given a depth.
/// </summary>
public class NuiTouchArea : NuiControl
{
	public Vector2 size;

	public event Action<NuiTouchArea, CustomTouch> onTouchBegan;
	public event Action<NuiTouchArea, CustomTouch> onTouchMoved;
	public event Action<NuiTouchArea, CustomTouch> onTouchEnded;

	NuiTouchArea(string name, NuiControlRenderer renderer, Vector2 position, Vector2 size) : base(name, renderer, position, float.MaxValue)
	{
		this.size = size;
	}

	public static NuiTouchArea Create(string name, NuiControlRenderer renderer, Vector2 position, Vector2 size)
	{
		return new NuiTouchArea(name, renderer, position, size);
	}

	public override bool Contains(Vector2 world)
	{
		return BoxContains(world, Vector2.Scale(size, worldScale), 0f);
	}

	public void Touch(CustomTouch touch)
	{
		Action<NuiTouchArea, CustomTouch> handler = touch.phase == TouchPhase.Began ? onTouchBegan : touch.phase == TouchPhase.Ended ? onTouchEnded : onTouchMoved;
		if (handler != null)
		{
			handler(this, touch);
		}
	}
}
