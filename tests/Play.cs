using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host afresh for each test and keeps what the game logged.</summary>
public abstract class Play {
	readonly StringWriter log = new StringWriter();

	protected Play() {
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		Application.quitting = false;
		MainMenu.firstRun = true;
		MainMenu.returnToZone = 0;
		Host.Start();
	}

	protected string Log => log.ToString();

	protected static void Run(params string[] commands) {
		foreach(string command in commands) Host.Do(command);
	}

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
