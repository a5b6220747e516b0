// Stand-in for the Unity player: loads InitScene and runs the frame loop, one typed command a line.
// Commands: wait S | click PATH | key NAME | drag PATH DX DY | show | quit. Each is followed by one frame.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Engine.LoadFirstScene("InitScene");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Engine.Output("> " + line.Trim());
			switch (words[0])
			{
				case "wait": Engine.RunSeconds(Number(words[1])); break;
				case "click": Engine.Click(words[1]); break;
				case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
				case "drag": Engine.Drag(words[1], Number(words[2]), Number(words[3])); break;
				case "show": Engine.Output(Engine.Show()); break;
				case "quit": return;
				default: Engine.Output("unknown command: " + words[0]); continue;
			}
			Engine.Frame();
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
