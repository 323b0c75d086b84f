// The typed commands of the host, as touches, keys and frames for the engine stand-in. Positions
// are world units: the screen is 640 x 960 units, centred on 0,0, y up.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>Frames run after each command, so its effect shows.</summary>
	public const int SETTLE_FRAMES = 10;

	static Vector2 Pixels(float x, float y)
	{
		return new Vector2((x + 320f) * UnityEngine.Screen.width / 640f, (y + 480f) * UnityEngine.Screen.height / 960f);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Player.RunFrame();
		}
	}

	public static void Wait(float seconds)
	{
		Frames((int)Math.Round(seconds * 60f));
	}

	static void Touch(int finger, float x, float y, TouchPhase phase)
	{
		Player.QueueTouch(finger, Pixels(x, y), phase);
	}

	public static void Tap(float x, float y)
	{
		Touch(0, x, y, TouchPhase.Began);
		Player.RunFrame();
		Touch(0, x, y, TouchPhase.Ended);
		Frames(SETTLE_FRAMES);
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 10;
		Touch(0, x1, y1, TouchPhase.Began);
		Player.RunFrame();
		for (int i = 1; i <= steps; i++)
		{
			Touch(0, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, TouchPhase.Moved);
			Player.RunFrame();
		}
		Touch(0, x2, y2, TouchPhase.Ended);
		Frames(SETTLE_FRAMES);
	}

	/// <summary>Two fingers moving together.</summary>
	public static void Pinch()
	{
		const int steps = 10;
		Touch(0, -200f, 0f, TouchPhase.Began);
		Touch(1, 200f, 0f, TouchPhase.Began);
		Player.RunFrame();
		for (int i = 1; i <= steps; i++)
		{
			Touch(0, -200f + 15f * i, 0f, TouchPhase.Moved);
			Touch(1, 200f - 15f * i, 0f, TouchPhase.Moved);
			Player.RunFrame();
		}
		Touch(0, -50f, 0f, TouchPhase.Ended);
		Touch(1, 50f, 0f, TouchPhase.Ended);
		Frames(SETTLE_FRAMES);
	}

	public static void Back()
	{
		Player.QueueKey(KeyCode.Escape);
		Frames(SETTLE_FRAMES);
	}

	/// <summary>
	/// Each shown text and button on the screen with its position, then each jigsaw piece in play with the
	/// point where a touch picks it up.
	/// </summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		foreach (NuiControl c in NuiRoot.Descendants(Example.comp.root))
		{
			// Shown, and on the screen: the HUD bars slide off it when they are not in use.
			if (!c.shown || Math.Abs(c.position.x) > 320f || Math.Abs(c.position.y) > 480f)
			{
				continue;
			}
			string at = string.Format(CultureInfo.InvariantCulture, "at ({0:F0}, {1:F0})", c.position.x, c.position.y);
			if (c is NuiText && ((NuiText)c).text != string.Empty)
			{
				s.AppendLine("text \"" + ((NuiText)c).text + "\" " + at);
			}
			else if (c is NuiFlowingText && ((NuiFlowingText)c).text != string.Empty)
			{
				s.AppendLine("text \"" + ((NuiFlowingText)c).text + "\" " + at);
			}
			else if (c is NuiButton)
			{
				s.AppendLine("button " + c.name + " " + at + (c.touchable ? "" : " (locked)"));
			}
		}
		Grid grid = Grid.comp;
		if (grid.viewModeAim == 0f && grid.jigsawsize > 0 && grid.jigsawpiece[0].pc)
		{
			for (int y = 0; y < grid.jigsawsize; y++)
			{
				for (int x = 0; x < grid.jigsawsize; x++)
				{
					Grid.jigsawPiece p = grid.jigsawpiece[x + y * 10];
					if (!p.pc || !p.pc.gameObject.activeSelf)
					{
						continue;
					}
					// Grid hit-tests 80 units above the piece's centre, in board units, which sit
					// GridBoxOffset above the screen's.
					s.AppendLine(string.Format(CultureInfo.InvariantCulture,
						"piece row {0} col {1} rotation {2:F0} {3} at ({4:F0}, {5:F0})",
						p.pc.row, p.pc.col, p.rotation, p.lockedonboard ? "placed" : "loose",
						p.xco, p.yco + 80f - grid.GridBoxOffset));
				}
			}
		}
		return s.ToString();
	}
}
