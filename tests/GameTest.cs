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

	protected void NoExceptions() => Assert.DoesNotContain(Lines, line => line.StartsWith("[Exception]"));
}
