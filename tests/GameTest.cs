// Runs the real game on the engine stand-in, one test at a time, each with empty saved data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> Lines = new List<string>();
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		Engine.Output = Lines.Add;
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(PrefsFile);
	}

	protected GameFacade Game => GameFacade.Instance;

	/// <summary>Starts the player's first scene and waits through the loading panel into the main menu.</summary>
	protected void StartGame()
	{
		Engine.LoadFirstScene("InitScene");
		Engine.RunSeconds(5);
	}

	protected void Click(string path)
	{
		Assert.True(Engine.Click(path), string.Join("\n", Lines));
		Engine.Frame();
	}

	protected string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

	protected int Capital(CapitalType type) => Game.dataMng.capitalData.GetPlayerCapital(type);

	/// <summary>Yesterday's date as the game stores dates: a day that is over.</summary>
	protected static string Yesterday => DateTime.Now.Date.AddDays(-1).ToString();

	/// <summary>Whether the player's show lists a line ending with this path (and its text in quotes, when it has a Text).</summary>
	protected static bool Shown(string pathAndText) => Engine.Show().Split('\n').Any(line => line.EndsWith("/" + pathAndText));

	/// <summary>The names of the children of the active object at this path, in order.</summary>
	protected static string[] Children(string path)
	{
		Transform parent = GameObject.Find(path).transform;
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
	}

	protected void NoExceptions() => Assert.DoesNotContain(Lines, line => line.StartsWith("[Exception]"));
}
