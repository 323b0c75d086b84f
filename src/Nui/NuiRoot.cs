using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The top of the Nui tree. Each frame it reads Input's touches and hands each new touch to one
/// shown, enabled, unlocked button or touch area under it: the one on the renderer drawn highest,
/// then with the lowest depth, then the one created last. That control keeps the touch until it
/// ends.
/// </summary>
public class NuiRoot : NuiControl
{
	/// <summary>
	/// Runs the root's touch handling once a frame.
	/// </summary>
	public class Updater : MonoBehaviour
	{
		public NuiRoot root;

		void Update()
		{
			if (root != null)
			{
				root.ProcessTouches();
			}
		}
	}

	readonly Dictionary<int, NuiControl> m_touched = new Dictionary<int, NuiControl>();

	NuiRoot(string name) : base(name, null, Vector2.zero, 0f)
	{
	}

	public static NuiRoot Create(string name)
	{
		NuiRoot root = new NuiRoot(name);
		new GameObject(name).AddComponent<Updater>().root = root;
		return root;
	}

	public void ProcessTouches()
	{
		foreach (Touch t in Input.touches)
		{
			CustomTouch touch = new CustomTouch();
			touch.phase = t.phase;
			touch.position = new Vector2(t.position.x / Screen.width * 2f - 1f, t.position.y / Screen.height * 2f - 1f);

			NuiControl target;
			if (t.phase == TouchPhase.Began)
			{
				target = Pick(touch);
				m_touched[t.fingerId] = target;
				if (target is NuiButton)
				{
					((NuiButton)target).isDown = true;
				}
			}
			else if (!m_touched.TryGetValue(t.fingerId, out target) || target == null)
			{
				continue;
			}
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				m_touched.Remove(t.fingerId);
			}

			NuiButton button = target as NuiButton;
			if (button != null && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
			{
				button.isDown = false;
				if (t.phase == TouchPhase.Ended && button.touchable && button.Contains(World(button, touch)))
				{
					button.TouchEnded(touch);
				}
			}
			if (target is NuiTouchArea && t.phase != TouchPhase.Canceled)
			{
				((NuiTouchArea)target).Touch(touch);
			}
		}
	}

	static Vector2 World(NuiControl control, CustomTouch touch)
	{
		return Vector2.Scale(touch.position, control.renderer == null ? Vector2.one : control.renderer.touchScale);
	}

	NuiControl Pick(CustomTouch touch)
	{
		NuiControl best = null;
		foreach (NuiControl c in Descendants(this))
		{
			if (!(c is NuiButton || c is NuiTouchArea) || !c.touchable || !c.Contains(World(c, touch)))
			{
				continue;
			}
			if (best == null || InFront(c, best))
			{
				best = c;
			}
		}
		return best;
	}

	static bool InFront(NuiControl a, NuiControl b)
	{
		int orderA = a.renderer == null ? 0 : a.renderer.order;
		int orderB = b.renderer == null ? 0 : b.renderer.order;
		if (orderA != orderB)
		{
			return orderA > orderB;
		}
		if (a.depth != b.depth)
		{
			return a.depth < b.depth;
		}
		return a.created > b.created;
	}

	public static IEnumerable<NuiControl> Descendants(NuiControl control)
	{
		foreach (NuiControl child in control.children)
		{
			yield return child;
			foreach (NuiControl c in Descendants(child))
			{
				yield return c;
			}
		}
	}
}
