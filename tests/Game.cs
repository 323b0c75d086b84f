using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh start of the game for a test: the engine reset, a new empty data folder, the host's
/// scenes, and the frames until the start screen is up. Config rows given replace those of the
/// shipped config before Main starts. Dispose removes the folder.
/// </summary>
public class Game : IDisposable
{
	public readonly string folder = Path.Combine(Path.GetTempPath(), "jigsaw-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string[] config;

	public Game(params string[] config)
	{
		this.config = config;
		Console.SetOut(log);
		Start();
	}

	void Start()
	{
		Player.Reset();
		Player.dataPath = folder;
		Scenes.Start();
		// Boot has loaded the data; Main is not built yet.
		Player.RunFrame();
		if (config.Length > 0)
		{
			string text = Data.instance.GetText("config");
			foreach (string row in config)
			{
				string key = row.Split('\t')[0];
				text = Regex.Replace(text, "^" + Regex.Escape(key) + "\t.*$", row, RegexOptions.Multiline);
			}
			Data.instance.SetText("config", text);
			Supersonic.ConfigHandler.Init(text);
		}
		Commands.Wait(1f);
	}

	/// <summary>
	/// Quits and starts the game again on the same data folder.
	/// </summary>
	public void Restart()
	{
		Assert.Empty(Player.errors);
		Application.Quit();
		Start();
	}

	/// <summary>
	/// Drags the front loose piece the screen lists from where it is picked up to its home, until
	/// none is loose.
	/// </summary>
	public static void DragPiecesHome()
	{
		Regex piece = new Regex(@"loose at \((-?\d+), (-?\d+)\) home \((-?\d+), (-?\d+)\)");
		for (int i = 0; i < 120; i++)
		{
			Match m = piece.Match(Commands.Screen());
			if (!m.Success)
			{
				return;
			}
			float[] v = m.Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
			Commands.Drag(v[0], v[1], v[2], v[3]);
		}
	}

	public static void ClosePopups()
	{
		for (int i = 0; i < 20 && Popup.comp.doingPopup; i++)
		{
			Commands.Tap(250f, 280f);
			Commands.Wait(0.5f);
		}
	}

	/// <summary>
	/// Plays the first puzzle from the start screen, closes what it brings up, and starts the game
	/// again, as a returning player.
	/// </summary>
	public void BeatFirstPuzzle()
	{
		Commands.Tap(0f, -180f);
		Commands.Wait(3f);
		DragPiecesHome();
		Commands.Wait(2f);
		ClosePopups();
		Restart();
	}

	/// <summary>
	/// Play, as a returning player; the first time on the map the tutorial about the newly opened
	/// sections comes up, and is closed.
	/// </summary>
	public static void PlayIntoMap()
	{
		Commands.Tap(0f, -180f);
		Commands.Wait(3f);
		if (Tutorials.comp.doingTutorial)
		{
			TapButton("tutorialxbutton");
			Commands.Wait(1f);
		}
	}

	/// <summary>
	/// Where a touch picks the map cell, from the map the screen shows.
	/// </summary>
	public static Vector2 MapCell(char column, int row)
	{
		string screen = Commands.Screen();
		Match x = Regex.Match(screen, " " + column + @":(-?\d+)");
		Match y = Regex.Match(screen, "map row +" + row + @" at y +(-?\d+)");
		return new Vector2(float.Parse(x.Groups[1].Value), float.Parse(y.Groups[1].Value));
	}

	/// <summary>
	/// Taps the named button where it is now.
	/// </summary>
	public static void TapButton(string name)
	{
		NuiControl button = NuiRoot.Descendants(Example.comp.root).First(c => c is NuiButton && c.name == name);
		Commands.Tap(button.position.x, button.position.y);
	}

	/// <summary>
	/// Taps the shown button labelled with the text.
	/// </summary>
	public static void TapLabel(string text)
	{
		NuiControl label = NuiRoot.Descendants(Example.comp.root).First(c => c.shown && c is NuiText && ((NuiText)c).text == text && c.parent is NuiButton);
		Commands.Tap(label.parent.position.x, label.parent.position.y);
	}

	public static void TapMapCell(char column, int row)
	{
		Vector2 at = MapCell(column, row);
		Commands.Tap(at.x, at.y);
		Commands.Wait(1f);
	}

	/// <summary>
	/// Picks the map cell and starts its puzzle with the title box's tick.
	/// </summary>
	public static void OpenSection(char column, int row)
	{
		TapMapCell(column, row);
		TapButton("titleboxtickButton");
		Commands.Wait(3f);
	}

	/// <summary>
	/// Where the screen says the piece is picked up and where it belongs.
	/// </summary>
	public static (Vector2 at, Vector2 home, bool placed) Piece(int row, int col)
	{
		Match m = Regex.Match(Commands.Screen(), "piece row " + row + " col " + col + @" rotation -?\d+ (\w+) at \((-?\d+), (-?\d+)\) home \((-?\d+), (-?\d+)\)");
		Assert.True(m.Success);
		Func<int, float> f = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
		return (new Vector2(f(2), f(3)), new Vector2(f(4), f(5)), m.Groups[1].Value == "placed");
	}

	public static void DragPieceHome(int row, int col)
	{
		var piece = Piece(row, col);
		Commands.Drag(piece.at.x, piece.at.y, piece.home.x, piece.home.y);
	}

	/// <summary>
	/// Fails the test if the game threw in any callback.
	/// </summary>
	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(folder, true);
		Assert.Empty(Player.errors);
	}
}
