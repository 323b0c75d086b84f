// Runs the game headless: starts the Boot scene, then reads commands from standard input.
//   tap X Y | drag X1 Y1 X2 Y2 | pinch | back | wait S | screen | quit
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Start();
		// Boot loads the data and then Main; a second lets the start screen settle.
		Commands.Wait(1f);

		string line;
		while (!Player.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("usage: tap X Y | drag X1 Y1 X2 Y2 | pinch | back | wait S | screen | quit");
			}
		}
		if (!Player.quitRequested)
		{
			Application.Quit();
		}
		return 0;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
		case "tap":
			Commands.Tap(F(w[1]), F(w[2]));
			break;
		case "drag":
			Commands.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
			break;
		case "pinch":
			Commands.Pinch();
			break;
		case "back":
			Commands.Back();
			break;
		case "wait":
			Commands.Wait(F(w[1]));
			break;
		case "screen":
			Console.Write(Commands.Screen());
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			throw new FormatException();
		}
	}
}
