using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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

	protected static bool Drawn(string what) => GUI.drawn.Any(d => d.what == what);

	/// <summary>Taps the centre of a GUI button drawn in the last frame.</summary>
	protected static void Press(string button) {
		Vector2 c = GUI.drawn.First(d => d.what == "button " + button).centre;
		Run($"tap {c.x} {c.y}", "wait 0.02");
	}

	protected static int Lines => Object.FindObjectsOfType(typeof(LineController)).Length;

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
