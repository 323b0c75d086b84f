using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the Nui tree. A control is shown only if it and every ancestor are not hidden, and
/// takes touches only if it is shown and it and every ancestor are neither disabled nor locked.
/// The ...Recursive setters set the flag on the control and all its descendants.
/// </summary>
public class NuiControl
{
	static int s_created;

	public string name;
	public NuiControlRenderer renderer;
	public float depth;
	public Vector2 localPosition;
	public Vector2 scale = Vector2.one;
	public float localRotation;
	public Color colour = Color.white;
	public readonly int created = ++s_created;

	public bool hidden;
	public bool disabled;
	public bool locked;

	NuiControl m_parent;
	readonly List<NuiControl> m_children = new List<NuiControl>();

	protected NuiControl(string name, NuiControlRenderer renderer, Vector2 position, float depth)
	{
		this.name = name;
		this.renderer = renderer;
		this.localPosition = position;
		this.depth = depth;
	}

	public NuiControl parent
	{
		get { return m_parent; }
		set
		{
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = value;
			if (m_parent != null)
			{
				m_parent.m_children.Add(this);
			}
		}
	}

	public IList<NuiControl> children
	{
		get { return m_children.AsReadOnly(); }
	}

	public bool hiddenRecursive
	{
		set { SetRecursive(c => c.hidden = value); }
	}

	public bool disabledRecursive
	{
		set { SetRecursive(c => c.disabled = value); }
	}

	public bool lockedRecursive
	{
		set { SetRecursive(c => c.locked = value); }
	}

	void SetRecursive(System.Action<NuiControl> set)
	{
		set(this);
		foreach (NuiControl child in m_children)
		{
			child.SetRecursive(set);
		}
	}

	public bool shown
	{
		get { return !hidden && (m_parent == null || m_parent.shown); }
	}

	public bool touchable
	{
		get { return shown && Enabled(); }
	}

	bool Enabled()
	{
		return !disabled && !locked && (m_parent == null || m_parent.Enabled());
	}

	public float localPositionX
	{
		get { return localPosition.x; }
		set { localPosition.x = value; }
	}

	public float localPositionY
	{
		get { return localPosition.y; }
		set { localPosition.y = value; }
	}

	public Vector2 worldScale
	{
		get { return m_parent == null ? scale : Vector2.Scale(m_parent.worldScale, scale); }
	}

	/// <summary>
	/// The world position: the parent's, plus the local position in the parent's scale.
	/// </summary>
	public Vector2 position
	{
		get { return m_parent == null ? localPosition : m_parent.position + Vector2.Scale(localPosition, m_parent.worldScale); }
		set
		{
			if (m_parent == null)
			{
				localPosition = value;
				return;
			}
			Vector2 s = m_parent.worldScale;
			Vector2 d = value - m_parent.position;
			localPosition = new Vector2(d.x / s.x, d.y / s.y);
		}
	}

	/// <summary>
	/// Whether a touch at this world point lands on the control; only buttons and touch areas
	/// take touches.
	/// </summary>
	public virtual bool Contains(Vector2 world)
	{
		return false;
	}

	protected bool BoxContains(Vector2 world, Vector2 size, float offset)
	{
		Vector2 centre = position;
		return Mathf.Abs(world.x - centre.x) <= size.x * 0.5f + offset && Mathf.Abs(world.y - centre.y) <= size.y * 0.5f + offset;
	}

	protected static Vector2 SpriteSize(NuiControlRenderer renderer, string textureName)
	{
		if (textureName == null || renderer == null || renderer.textureAtlas == null)
		{
			return Vector2.zero;
		}
		TextureAtlas.SubTexture sub = renderer.textureAtlas.GetSubTexture(textureName);
		return sub == null ? Vector2.zero : sub.size;
	}
}
