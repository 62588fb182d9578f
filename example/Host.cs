// The host's part of Unity: loads scene 0, then turns each typed command into input and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// Set once Scenes.Register has run, so calling Start again reloads scene 0 without registering
	/// twice.
	/// </summary>
	static bool registered;

	static void Main() {
		Start();
		string line;
		// Ends at the end of input, when ReadLine gives null, or once Do reports that the game has
		// quit.
		while((line = Console.ReadLine()) != null && Do(line)) {}
		if(Application.quitting) Console.WriteLine("the game quit");
	}

	public static void Start() {
		if(!registered) Scenes.Register();
		registered = true;
		Application.LoadLevel(0);
		// LoadLevel only marks the scene as pending, so scene 0 is built here, before the first
		// command, rather than at the next frame.
		Application.LoadPending();
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public static bool Do(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch(w.FirstOrDefault()) {
			case null: break;
			// Press and release each run a frame of their own, so scripts see the button go down
			// in one frame and up in the next.
			case "tap": Mouse(F(1), F(2), true); Mouse(F(1), F(2), false); break;
			case "down": Mouse(F(1), F(2), true); break;
			// Keeps the button's current state, so a move while it is held is a drag.
			case "move": Mouse(F(1), F(2), Input.GetMouseButton(0)); break;
			case "up": Mouse(F(1), F(2), false); break;
			case "key":
				// The key lasts one frame, because the frame's end clears the set.
				Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
				Engine.Frame();
				break;
			case "wait":
				// Runs the rounded number of fixed steps, so 1 second is 50 frames and 0.01 rounds
				// to none, and stops early if the game quits.
				for(int i = 0; i < Math.Round(F(1) / Engine.step) && !Application.quitting; i++) Engine.Frame();
				break;
			case "send":
				GameObject target = GameObject.Find(w[1]);
				if(target) target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
				else Console.WriteLine("no object " + w[1]);
				break;
			case "load":
				Application.LoadLevel(int.Parse(w[1]));
				Application.LoadPending();
				break;
			case "show": Show(); break;
			default: Console.WriteLine("commands: tap X Y, down X Y, move X Y, up X Y, key NAME, wait SECONDS, send OBJECT METHOD [ARG], load N, show"); break;
		}
		return !Application.quitting;
	}

	static void Mouse(float x, float y, bool press) {
		Input.Mouse(x, y, press);
		Engine.Frame();
	}

	static void Show() {
		Console.WriteLine("scene " + Application.loadedLevel + (Time.timeScale == 0 ? ", time stopped" : ""));
		// Shows what OnGUI drew in the last frame, since each frame clears this list before OnGUI
		// runs.
		foreach(var (what, centre) in GUI.drawn) Console.WriteLine($"  gui: {what} at {centre.x:0} {centre.y:0}");
		foreach(Transform t in Object.FindObjectsOfType(typeof(Transform))) {
			if(!t.parent) Show(t, "  ");
		}
		Console.WriteLine("  prefs: " + string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value)));
	}

	static void Show(Transform t, string indent) {
		var parts = new List<string> { indent + t.name, t.position.ToString() };
		if(t.localScale.ToString() != Vector3.one.ToString()) parts.Add("scale " + t.localScale);
		parts.AddRange(t.gameObject.GetComponents<Component>().Select(Describe));
		Console.WriteLine(string.Join(" ", parts.Where(p => p != "")));
		for(int i = 0; i < t.GetChildCount(); i++) Show(t.GetChild(i), indent + "  ");
	}

	/// <summary>
	/// A visible Renderer whose material holds no values gives an empty string, as does any
	/// unlisted component, and Show drops both.
	/// </summary>
	static string Describe(Component c) => c switch {
		Renderer r => ((r.enabled ? "" : "hidden ") + r.material).Trim(),
		TextMesh m => "text \"" + m.text + "\"",
		ParticleEmitter e => "emitting " + e.emit + " rndVelocity " + e.rndVelocity,
		ParticleAnimator a => "sizeGrow " + a.sizeGrow,
		AudioSource s => "volume " + s.volume.ToString("0.00"),
		_ => ""
	};
}
