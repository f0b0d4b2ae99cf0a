using System;
using UnityEngine;

/// <summary>What a player does at the screen: taps a control by name, presses back, waits.</summary>
public static class Host
{
	/// <summary>Lets a second of frames pass, so queued input is played and scene loads finish.</summary>
	public static bool Settle()
	{
		return Engine.Run(1f);
	}

	/// <summary>The control drawn with this style name or text; "name#2" is the second such control.</summary>
	public static GUIControl Find(string name)
	{
		string[] parts = name.Split('#');
		int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		foreach (GUIControl c in GUI.Drawn)
			if ((c.Style == parts[0] || c.Text == parts[0]) && --nth == 0) return c;
		return null;
	}

	/// <summary>Taps the named control; false when it is not on the screen.</summary>
	public static bool Tap(string name)
	{
		GUIControl c = Find(name);
		if (c == null) return false;
		Engine.Tap(new Vector2(c.Rect.x + c.Rect.width / 2f, c.Rect.y + c.Rect.height / 2f));
		Settle();
		return true;
	}

	/// <summary>Presses Escape, the Android back key.</summary>
	public static void Back()
	{
		Engine.PressKey(KeyCode.Escape);
		Settle();
	}

	/// <summary>Types the text into the text field tapped last; "\\b" is a backspace.</summary>
	public static void Type(string text)
	{
		Engine.Type(text.Replace("\\b", "\b"));
		Settle();
	}

	/// <summary>Lets five seconds of game time pass.</summary>
	public static void Wait()
	{
		for (float t = 0f; t < 5f && Engine.Frame(); t += Time.deltaTime > 0f ? Time.deltaTime : Engine.FixedStep) { }
	}

	public static void PrintScreen()
	{
		Console.WriteLine("== screen of scene " + Application.loadedLevelName);
		foreach (GUIControl c in GUI.Drawn) Console.WriteLine(c);
		foreach (GameObject g in Engine.Objects)
		{
			if (!g.active || g.renderer == null || !g.renderer.enabled) continue;
			string path = g.name;
			for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			Console.WriteLine("{0,-35} at {1}", path, g.transform.position);
		}
	}
}
