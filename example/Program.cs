using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the first scene (title, or the one the first argument names), runs the
/// frame loop and does each further argument once the screen has settled: a control's style name or text
/// taps it ("name#2" the second one), "type:TEXT" types into the field tapped last, "back" presses the back key, "wait" lets a few seconds pass.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string[] scenes = { "title", "award", "credits", "help", "PlayerSelect", "Loading" };
		string first = args.Length > 0 && Array.IndexOf(scenes, args[0]) >= 0 ? args[0] : "title";
		Engine.Reset();
		Scenes.Register(first);
		bool running = Engine.Start(first) && Host.Settle();
		for (int i = first == args.FirstOrDefault() ? 1 : 0; running && i < args.Length; i++)
		{
			Console.WriteLine("> " + args[i]);
			if (args[i] == "back") Host.Back();
			else if (args[i] == "wait") Host.Wait();
			else if (args[i].StartsWith("type:")) Host.Type(args[i].Substring(5));
			else if (!Host.Tap(args[i]))
			{
				Host.PrintScreen();
				Console.WriteLine("not on the screen: " + args[i]);
				return 1;
			}
			running = Engine.MissingScene == null && !Application.QuitRequested;
		}
		if (Engine.MissingScene != null) Console.WriteLine("scene " + Engine.MissingScene + " needs the engine's scene files and cannot be built here");
		Host.PrintScreen();
		return 0;
	}
}
