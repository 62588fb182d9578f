/*
 * Plays the level menu (scene 1) and the levels in scenes 2 to 4 through the shared host with
 * pixel taps. It checks buttons, line drawing, shaking, drops, winning, ranks, saves and the pause
 * panel. Taps map to world positions by the formula above the class. Play clears saved progress
 * first, so each test sets the PlayerPrefs it needs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Level pixels: x = (worldX / 191.7 + 1) * 400, y = (worldY / 115 + 1) * 240. The menu's are world + (400, 240).
public class LevelTests : Play {
	/// <summary>
	/// Six taps in scene 3 that each start a line; (150, 330) is world (-119.8, 43.1).
	/// </summary>
	static readonly string[] EmptySpots = { "150 330", "220 330", "290 330", "150 390", "220 390", "290 390" };

	static void DrawLines(int count) {
		for(int i = 0; i < count; i++) Run("tap " + EmptySpots[i], "wait 0.1");
	}

	[Fact]
	public void LevelButtonsShowNumbersLocksAndStarsAndAReleaseLoadsTheLevel() {
		PlayerPrefs.SetInt("LevelsCompleted", 1);
		PlayerPrefs.SetInt("LevelScore_1", (int)WinRank.Medium);
		Run("load 1", "wait 0.1");
		Assert.Equal("1", GameObject.Find("Level1").transform.FindChild("Label").GetComponent<TextMesh>().text);
		Assert.Equal(0f, Find<Renderer>("Level3").material.GetFloat("_Sat"));
		Transform level1 = GameObject.Find("Level1").transform;
		Assert.True(level1.FindChild("star_2").renderer.enabled);
		Assert.False(level1.FindChild("star_3").renderer.enabled);

		// Menu pixel (500, 300) is world (100, 60), on the Level2 button; holding it raises _Sat
		// to 10.
		Run("down 500 300");
		Assert.Equal(10f, Find<Renderer>("Level2").material.GetFloat("_Sat"));
		Run("move 400 300", "wait 0.3", "up 400 300", "wait 0.1");
		Assert.Equal(1f, Find<Renderer>("Level2").material.GetFloat("_Sat"));
		Assert.Equal(1, Application.loadedLevel);

		// A tap on Level2 shows the loading screen at once and loads scene 3 after 0.1 s, and
		// Level1 at (300, 300) loads scene 2, so level n lives in scene n + 1.
		Run("load 1", "tap 500 300");
		Assert.True(Drawn("loadingScreen"));
		Run("wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Run("load 1", "tap 300 300", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.InRange(Regex.Matches(Log, "HandyLog Play").Count, 0, 1);
	}

	[Fact]
	public void ATapOnALockedLevelDoesNothing() {
		// Play cleared the progress, so Level2 is locked: pressing it leaves _Sat at 0 and
		// releasing it loads nothing.
		Run("load 1", "down 500 300");
		Assert.Equal(0f, Find<Renderer>("Level2").material.GetFloat("_Sat"));
		Run("up 500 300", "wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ATapDrawsALineWhoseSecondHandleFollowsAndAShakeErasesIt() {
		Run("load 3", "down 200 300", "move 300 340", "wait 0.8");
		Transform h1 = GameObject.Find("Handle1").transform, h2 = GameObject.Find("Handle2").transform;
		Transform segment = GameObject.Find("Segment").transform;
		// The drag ended at pixel (300, 340): (300 / 400 - 1) * 191.7 = -47.9 and (340 / 240 - 1)
		// * 115 = 47.9, allowed 2 units off.
		Assert.InRange(Vector3.Distance(h2.position, new Vector3(-47.9f, 47.9f, 0)), 0f, 2f);
		Vector3 delta = h1.position - h2.position;
		Assert.InRange(Vector3.Distance(segment.position, (h1.position + h2.position) * 0.5f), 0f, 0.01f);
		Assert.Equal(delta.magnitude, segment.localScale.x, 3);
		Assert.Equal(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg, segment.eulerAngles.z, 3);
		Run("up 300 340", "wait 0.5");
		Assert.Equal(GameState.Idle, GameController.instance.state);
		Assert.True(h2.rigidbody.isKinematic);

		Press("Shake!");
		Run("wait 0.1");
		Assert.Equal(0, Lines);
		DrawLines(1);
		Input.acceleration = new Vector3(0, 2, 0);
		Run("wait 0.1");
		Input.acceleration = Vector3.zero;
		Assert.Equal(0, Lines);

		// A device held still reads gravity, about one g, which is no shake.
		Input.acceleration = new Vector3(0.1f, -1f, 0);
		Run("load 3");
		DrawLines(1);
		Run("wait 0.5");
		Input.acceleration = Vector3.zero;
		Assert.Equal(1, Lines);
	}

	[Fact]
	public void NoLineStartsOnAWallAHandleABlockerOrThePauseButton() {
		Run("load 3");
		DrawLines(1);
		// Pixel (3, 240) is world (-190.3, 0) at the left edge and (150, 330) is the new line's
		// handle; only the last tap, at (40, 40), acts, opening the pause panel.
		Run("tap 3 240", "tap 150 330", "tap 650 282", "tap 40 40", "wait 0.1");
		Assert.Equal(1, Lines);
		Assert.Equal(GameState.Pause, GameController.instance.state);
	}

	[Fact]
	public void NoMoreLinesThanMaxLineCount() {
		Run("load 3");
		DrawLines(6);
		Assert.Equal(5, Lines);
	}

	[Fact]
	public void AHandleIsNeverPulledFurtherThanMaxLengthFromItsPartner() {
		// Pixel 150 is world x -119.8 and pixel 700 is 143.8, about 264 apart, yet the handles
		// must end exactly 80 apart.
		Run("load 3", "down 150 300", "move 700 300", "wait 1");
		Assert.Equal(80f, Vector3.Distance(GameObject.Find("Handle1").transform.position, GameObject.Find("Handle2").transform.position), 0);
	}

	[Fact]
	public void DropsBounceFillTheCollectorAndTheWinIsLoggedShownAndSaved() {
		Run("load 3", "wait 0.2");
		Assert.NotNull(GameObject.Find("Drop"));
		// A drop placed at world (-100, -90) must have left x = -100 within 0.6 s.
		Object.Instantiate(Resources.Load("drop", typeof(GameObject)), new Vector3(-100, -90, 0), Quaternion.identity);
		Run("wait 0.6");
		Assert.NotEqual(2f, GameObject.Find("Surface").transform.localScale.y);
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Drop"), d => d.transform.position.x == -100);

		Run("wait 6");
		// With no line drawn, the win logs zero lines and zero shakes, saves 0 under LevelScore_2
		// and raises LevelsCompleted to 2; removing carriage returns lets either line ending
		// match.
		Assert.Contains("HandyLog CompleteLevel 3\nHandyLog LinesUsed 3 0\nHandyLog ShakesUsed 3 0", Log.Replace("\r", ""));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Drop"));
		Assert.Equal(GameState.Win, GameController.instance.state);
		Assert.True(Drawn("completeBackground"));
		Assert.Equal(3, GUI.drawn.FindAll(d => d.what == "star").Count);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelScore_2", -1));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelsCompleted"));
		Press("unpause");
		Run("wait 0.1");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Theory]
	[InlineData(1, WinRank.Max, 3)]
	[InlineData(3, WinRank.Medium, 2)]
	[InlineData(4, WinRank.Lowest, 1)]
	public void TheRankComesFromTheLinesUsed(int lines, WinRank rank, int stars) {
		Run("load 3");
		DrawLines(lines);
		Run("wait 7");
		Assert.Equal(rank, GameController.instance.winRank);
		Assert.Equal(stars, GUI.drawn.FindAll(d => d.what == "star").Count);
		Assert.Equal((int)rank, PlayerPrefs.GetInt("LevelScore_2", -1));
	}

	[Fact]
	public void ACollectorThatFillsAgainStartsTheWinOnce() {
		Run("load 3", "wait 3");
		// Reporting the collector full again 3 s in must not start a second win.
		GameController.instance.OnPipeFilled(Find<DropCollector>("Collector"));
		Run("wait 4");
		Assert.Single(Regex.Matches(Log, "CompleteLevel"));
	}

	[Fact]
	public void PausePanelStopsTimeAndResumesReplaysOrSelectsTheLevelsWorld() {
		Run("load 4", "wait 1");
		Assert.Equal("A new world", Find<TextMesh>("startString").text);
		Assert.InRange(Find<Renderer>("startString").material.color.a, 0.05f, 0.15f);
		Press("pause");
		Assert.Equal(0f, Time.timeScale);
		// At time scale 0 a drop must not move over a 1 s wait.
		Vector3 drop = GameObject.Find("Drop").transform.position;
		Run("wait 1");
		Assert.True(Drawn("pauseBackground"));
		Assert.Equal(drop, GameObject.Find("Drop").transform.position);
		Press("unpause");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Idle, GameController.instance.state);

		Run("wait 0.1");
		Press("pause");
		Press("replay");
		Run("wait 0.1");
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);

		Run("wait 0.1");
		Press("pause");
		Press("levelSelect");
		Run("wait 0.7");
		Assert.Equal(1, Application.loadedLevel);
		// x 600 is where the menu puts the camera when returnToZone is 1.
		Assert.Equal(600f, Find<Camera>("Main Camera").transform.position.x);
	}

	[Fact]
	public void EscapeFromThePausePanelReturnsToTheMenuWithTimeRunning() {
		Run("load 3", "wait 0.1");
		Press("pause");
		Run("key Escape", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheTutorialHoldsDrawingEscapeAndTheStartTextUntilTapped() {
		// Scene 2 shows the tutorial; while it is up, Escape keeps the scene, and the first press
		// and release only dismiss it, starting no line.
		Run("load 2", "wait 0.1");
		Assert.True(Drawn("tutorial"));
		Run("key Escape", "down 200 300", "wait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("", Find<TextMesh>("startString").text);
		Run("up 200 300", "wait 0.1");
		Assert.False(Drawn("tutorial"));
		Assert.Equal(0, Lines);
		DrawLines(1);
		Assert.Equal(1, Lines);
	}
}
