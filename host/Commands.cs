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
	/// Each shown text and button on the screen with its position, then each jigsaw piece in play,
	/// front to back, with the point where a touch picks it up and the point where it belongs.
	/// </summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		foreach (NuiControl c in NuiRoot.Descendants(Example.comp.root))
		{
			// Shown, and on the screen or at its edge: the HUD bars slide off it when not in use.
			if (!c.shown || Math.Abs(c.position.x) > 340f || Math.Abs(c.position.y) > 500f)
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
				s.AppendLine("text \"" + ((NuiFlowingText)c).text.Replace("\n", " / ") + "\" " + at);
			}
			else if (c is NuiButton)
			{
				s.AppendLine("button " + c.name + " " + at + (c.touchable ? "" : " (locked)"));
			}
		}
		Grid grid = Grid.comp;
		if (Example.gameStatus != 0 && grid.viewModeAim == 1f && grid.viewMode == 1f)
		{
			Map(s, grid);
		}
		if (grid.viewModeAim == 0f && grid.jigsawsize > 0 && grid.jigsawpiece[0].pc)
		{
			// Front to back: where pieces overlap, a touch picks the one listed first.
			int[] order = new int[grid.jigsawsize * grid.jigsawsize];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i % grid.jigsawsize + i / grid.jigsawsize * 10;
			}
			Array.Sort(order, (a, b) => grid.jigsawpiece[a].zco.CompareTo(grid.jigsawpiece[b].zco));
			foreach (int index in order)
			{
				Grid.jigsawPiece p = grid.jigsawpiece[index];
				if (!p.pc || !p.pc.gameObject.activeSelf)
				{
					continue;
				}
				// Grid hit-tests 80 units above the piece's centre, in board units, which sit
				// GridBoxOffset above the screen's. A piece partly off the screen is picked up
				// by its edge; dragged from there to "home" it lands on its spot.
				float offset = 80f - grid.GridBoxOffset;
				float px = Math.Clamp(p.xco, -310f, 310f);
				float py = Math.Clamp(p.yco + offset, -470f, 470f);
				s.AppendLine(string.Format(CultureInfo.InvariantCulture,
					"piece row {0} col {1} rotation {2:F0} {3} at ({4:F0}, {5:F0}) home ({6:F0}, {7:F0})",
					p.pc.row, p.pc.col, p.rotation, p.lockedonboard ? "placed" : "loose",
					px, py, p.aimxco + px - p.xco, p.aimyco + py - p.yco));
			}
		}
		return s.ToString();
	}

	/// <summary>
	/// The map's rows and columns on the screen, a character an icon: 1 to 5 locked (very easy to
	/// very hard), o open, p started, # the selected cell's frame, . not shown (finished).
	/// </summary>
	static void Map(StringBuilder s, Grid grid)
	{
		SuSprite[] icons = FrontEnd.comp.puzzleMapIconSprites;
		float scale = icons[0].transform.localScale.x;
		StringBuilder columns = new StringBuilder();
		for (int x = 0; x < 20; x++)
		{
			float cx = icons[x].transform.localPosition.x;
			if (Math.Abs(cx) <= 320f)
			{
				columns.Append(string.Format(CultureInfo.InvariantCulture, " {0}:{1:F0}", (char)('A' + x), cx));
			}
		}
		s.AppendLine("map, column:x of each cell to tap," + columns);
		for (int y = 0; y < 20; y++)
		{
			// Grid hit-tests the upper half of an icon's height, in board units.
			float cy = icons[y * 20].transform.localPosition.y + 17f * scale + 9.6f - grid.GridBoxOffset;
			if (Math.Abs(cy) > 480f)
			{
				continue;
			}
			StringBuilder row = new StringBuilder();
			for (int x = 0; x < 20; x++)
			{
				if (Math.Abs(icons[x].transform.localPosition.x) > 320f)
				{
					continue;
				}
				SuSprite icon = icons[x + y * 20];
				int state = Array.IndexOf(FrontEnd.comp.puzzleMapIconSpritesminUV, icon.minUV);
				row.Append(!icon.gameObject.activeSelf ? '.' : state < 5 ? (char)('1' + state) : "op#"[state - 5]);
			}
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "map row {0,2} at y {1,4:F0}: {2}", y + 1, cy, row));
		}
	}
}
