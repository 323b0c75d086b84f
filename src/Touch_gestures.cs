/*
 * Each frame, compares the gap between the first two touches with the last frame's and raises
 * Pinched, passing this component, whenever the gap shrank.
 */
using System;
using UnityEngine;

/// <summary>
/// Raises Pinched when two touches move closer together.
/// </summary>
public class Touch_gestures : MonoBehaviour
{
	public event Action<object> Pinched;

	float lastDistance = -1f;

	static Touch_gestures m_component;

	public static Touch_gestures comp
	{
		get
		{
			return m_component;
		}
	}

	void Awake()
	{
		m_component = this;
	}

	void Update()
	{
		if (Input.touchCount < 2)
		{
			// -1 means there is no earlier gap, so the first frame of a new two-touch gesture only
			// records one.
			lastDistance = -1f;
			return;
		}
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if (lastDistance >= 0f && distance < lastDistance && Pinched != null)
		{
			Pinched(this);
		}
		lastDistance = distance;
	}
}
