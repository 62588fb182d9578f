// Stand-in for HandyLog, a third-party analytics client and its server: each event is written as
// one Debug.Log line with its values, and nothing is sent anywhere.
using UnityEngine;

public static class HandyLog {
	public static void Initialize(string gameId, string url) { Log("Initialize " + gameId + " " + url); }
	public static void View() { Log("View"); }
	public static void Play() { Log("Play"); }
	public static void StartLevel(int level) { Log("StartLevel " + level); }
	public static void CompleteLevel(int level) { Log("CompleteLevel " + level); }
	public static void LinesUsed(int level, int lines) { Log("LinesUsed " + level + " " + lines); }
	public static void ShakesUsed(int level, int shakes) { Log("ShakesUsed " + level + " " + shakes); }

	static void Log(string eventLine) { Debug.Log("HandyLog " + eventLine); }
}
