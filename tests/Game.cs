using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh start of the game for a test: the engine reset, a new empty data folder, the host's
/// scenes, and the frames until the start screen is up. Dispose removes the folder.
/// </summary>
public class Game : IDisposable
{
	public readonly string folder = Path.Combine(Path.GetTempPath(), "jigsaw-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Game(int width = 640, int height = 960)
	{
		Player.Reset();
		Player.SetScreenSize(width, height);
		Player.dataPath = folder;
		Console.SetOut(log);
		Scenes.Start();
		Commands.Wait(1f);
	}

	/// <summary>
	/// Quits and starts the game again on the same data folder.
	/// </summary>
	public void Restart()
	{
		Application.Quit();
		Player.Reset();
		Player.dataPath = folder;
		Scenes.Start();
		Commands.Wait(1f);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(folder, true);
	}
}
