// The host's part of Unity: the scenes and prefabs, built in code. Art is blank textures.
using UnityEngine;

public static class Scenes {

	public static void Register() {
		Application.scenes[0] = Splash;
		Application.scenes[1] = Menu;
		Application.scenes[2] = () => Level(0, true, "Fill the cup");
		Application.scenes[3] = () => Level(0, false, "Two lines or fewer");
		Application.scenes[4] = () => Level(1, false, "A new world");
		// The project's gravity setting: a level is some 230 units high.
		Physics.gravity = new Vector3(0, -300, 0);
		Resources.makers["star"] = () => Texture("star", 64, 64);
		Resources.makers["atlasPlane"] = () => Make("atlasPlane", 0, 0).AddComponent<Renderer>().gameObject;
		Resources.makers["GameGUI"] = GameGUI;
		Resources.makers["line"] = Line;
		Resources.makers["drop"] = () => {
			GameObject drop = Box("Drop", 0, 0, 6, 6);
			drop.tag = "Drop";
			drop.AddComponent<Rigidbody>();
			drop.AddComponent<Drop>();
			return drop;
		};
	}

	static void Splash() {
		MakeCamera(5);
		Renderer logo = Make("Logo", 0, 0, 8, 4).AddComponent<Renderer>();
		Make("Splash", 0, 0).AddComponent<global::Splash>().logo = logo;
	}

	// One world unit is one pixel; zone "1_" starts one screen to the right.
	static void Menu() {
		MakeCamera(240).AddComponent<MouseEventWrapper>();
		GameObject menu = Make("MainMenu", 0, 0);
		MainMenu main = menu.AddComponent<MainMenu>();
		main.loadingScreen = Texture("loadingScreen", 1024, 512);
		main.background = Texture("background", 1024, 512);
		menu.AddComponent<SwipeControlXY>();
		Make("0_Garden", 0, 0).transform.parent = menu.transform;
		Make("1_Forest", 800, 0).transform.parent = menu.transform;
		LevelButton(1, -100, menu);
		LevelButton(2, 100, menu);
		LevelButton(3, 800, menu);
	}

	static void LevelButton(int level, float x, GameObject menu) {
		GameObject button = Box("Level" + level, x, 60, 1, 1);
		button.GetComponent<BoxCollider>().size = new Vector3(60, 60, 1);
		Make("Icon", x, 60, 60, 60).AddComponent<Renderer>().transform.parent = button.transform;
		Make("Label", x, 60).AddComponent<TextMesh>().transform.parent = button.transform;
		LoadLevelButton load = button.AddComponent<LoadLevelButton>();
		load.levelIndex = level;
		load.swipeController = menu.GetComponent<SwipeControlXY>();
	}

	// Drops fall from the spawner through a bouncing surface into the collector; taps on the rock
	// (a blocker) start no line.
	static void Level(int world, bool tutorial, string startString) {
		MakeCamera(115);
		DropSpawner spawner = Make("DropSpawner", 0, 80).AddComponent<DropSpawner>();
		spawner.dropPrefab = (Transform)Resources.Load("drop", typeof(Transform));
		DropCollector collector = Box("Collector", 0, -80, 40, 10).AddComponent<DropCollector>();
		SurfaceController surface = Box("Surface", 0, -10, 60, 2).AddComponent<SurfaceController>();
		surface.thumpPower = 1;
		surface.bouncyness = 80;
		Box("Floor", 0, -98, 360, 4).AddComponent<OnCollideDestroy>().DestroyOnCollide = true;
		GameObject rock = Box("Rock", 120, 20, 40, 40);
		rock.tag = "Blocker";
		rock.AddComponent<RageSpline>();
		if(tutorial) Make("Tutorial", 0, 0).AddComponent<TutorialHere>().picture = Texture("tutorial", 800, 480);
		GameController game = Make("GameController", 0, 0).AddComponent<GameController>();
		game.spawner = new[] { spawner };
		game.collectors = new[] { collector };
		game.linePrefab = (Transform)Resources.Load("line", typeof(Transform));
		game.maxRank = 1;
		game.mediumRank = 3;
		game.lowRank = 5;
		game.worldIndex = world;
		game.startString = startString;
	}

	static GameObject GameGUI() {
		GameObject gui = Make("GameGUI", 0, 0);
		GameGUI g = gui.AddComponent<GameGUI>();
		g.skin = new GUISkin();
		g.completeBackground = Texture("completeBackground", 512, 384);
		g.pauseBackground = Texture("pauseBackground", 512, 256);
		g.mute = Texture("mute", 64, 64);
		g.unmute = Texture("unmute", 64, 64);
		g.pause = Texture("pause", 64, 64);
		g.unpause = Texture("unpause", 64, 64);
		g.replay = Texture("replay", 64, 64);
		g.levelSelect = Texture("levelSelect", 64, 64);
		g.loadingScreen = Texture("loadingScreen", 1024, 512);
		g.star = Texture("star", 64, 64);
		foreach(string text in new[] { "startString", "startStringShadow" }) {
			GameObject child = Make(text, 0, 60);
			child.AddComponent<TextMesh>();
			child.AddComponent<Renderer>();
			child.transform.parent = gui.transform;
		}
		return gui;
	}

	static GameObject Line() {
		GameObject line = Make("Line", 0, 0);
		line.AddComponent<LineController>().maxLength = 80;
		foreach(string name in new[] { "Handle1", "Handle2" }) {
			GameObject handle = Box(name, 0, 0, 12, 12);
			handle.tag = "Handle";
			handle.layer = LayerMask.NameToLayer("Handle");
			Rigidbody body = handle.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			handle.AddComponent<LineRenderer>();
			handle.AddComponent<HandleController>();
			handle.transform.parent = line.transform;
		}
		Make("Segment", 0, 0).AddComponent<Renderer>().transform.parent = line.transform;
		return line;
	}

	static GameObject Box(string name, float x, float y, float width, float height) {
		GameObject g = Make(name, x, y, width, height);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Renderer>();
		return g;
	}

	static GameObject MakeCamera(float size) {
		GameObject camera = Make("Main Camera", 0, 0);
		camera.transform.position = new Vector3(0, 0, -100);
		camera.AddComponent<Camera>().orthographicSize = size;
		return camera;
	}

	static GameObject Make(string name, float x, float y, float width = 1, float height = 1) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	static Texture2D Texture(string name, int width, int height) => new Texture2D(width, height) { name = name };
}
