// The host's part of Unity: the scenes and prefabs, built in code. Art is blank textures.
using System.Linq;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Fills the scene table (indices 0 to 5) and the asset makers. A maker runs only when
	/// Resources.Load first asks for its name, and the asset it builds is then reused by every
	/// later scene.
	/// </summary>
	public static void Register() {
		Application.scenes[0] = Splash;
		Application.scenes[1] = Menu;
		// Scenes 2 to 4 all come from Level; only scene 2 gets the tutorial picture.
		Application.scenes[2] = () => Level(0, true, "Fill the cup");
		Application.scenes[3] = () => Level(0, false, "Two lines or fewer");
		Application.scenes[4] = () => Level(1, false, "A new world");
		Application.scenes[5] = Fireworks;
		// The project's gravity setting: a level is some 230 units high.
		Physics.gravity = new Vector3(0, -300, 0);
		Resources.makers["star"] = () => Texture("star", 64, 64);
		// The maker returns the GameObject, so a Load that asks for typeof(Transform) gets its
		// transform.
		Resources.makers["atlasPlane"] = () => Make("atlasPlane", 0, 0).AddComponent<Renderer>().gameObject;
		Resources.makers["GameGUI"] = GameGUI;
		Resources.makers["line"] = Line;
		// The tag matches the one DropCollector checks. The non-kinematic Rigidbody lets the
		// physics step move the drop, and Box gives it the collider that raises OnCollisionEnter.
		Resources.makers["drop"] = () => {
			GameObject drop = Box("Drop", 0, 0, 6, 6);
			drop.tag = "Drop";
			drop.AddComponent<Rigidbody>();
			drop.AddComponent<Drop>();
			return drop;
		};
		// Zero trails marks the basic explosion; the crackling flag sets both explosionDetail and
		// crackling.
		Resources.makers["ExplosionBasic"] = () => Explosion("ExplosionBasic", 0, false);
		Resources.makers["ExplosionTrails"] = () => Explosion("ExplosionTrails", 8, false);
		Resources.makers["ExplosionCrackle"] = () => Explosion("ExplosionCrackle", 8, true);
		Resources.makers["Trail"] = () => {
			GameObject trail = Make("Trail", 0, 0, 3, 3);
			trail.AddComponent<Renderer>();
			// With useGravity off, the physics step adds no world gravity to a trail.
			trail.AddComponent<Rigidbody>().useGravity = false;
			Gravity gravity = trail.AddComponent<Gravity>();
			gravity.force = -150;
			gravity.time = 0.5f;
			return trail;
		};
		Resources.makers["Crackle"] = () => {
			GameObject crackle = Make("Crackle", 0, 0);
			crackle.AddComponent<Renderer>();
			crackle.AddComponent<ParticleEmitter>();
			return crackle;
		};
	}

	// Both rockets share one palette, so the colours that ChangeColors gives the settings' rocket
	// reach both.
	static void Fireworks() {
		// A size of 240 makes the view 480 units high, which matches the 800 by 480 screen at one
		// unit per pixel.
		MakeCamera(240);
		GameObject launcher = Make("RocketLauncher", 0, -200);
		// Each load of an explosion also loads Trail and Crackle from inside its maker. The asset
		// build saves and restores the building flag, so the nested loads leave it as it was.
		Transform[] explosions = new[] { "ExplosionBasic", "ExplosionTrails", "ExplosionCrackle" }
			.Select(name => (Transform)Resources.Load(name, typeof(Transform))).ToArray();
		Color[] palette = { Color.red, Color.green, Color.white };
		Rocket[] rockets = { Rocket("Rocket1", -100, launcher, explosions, palette), Rocket("Rocket2", 100, launcher, explosions, palette) };
		UpdateSettings settings = Make("Settings", 0, 0).AddComponent<UpdateSettings>();
		settings.colors = new[] { new Color(1, 0.5f, 0), new Color(0.8f, 0.2f, 1), new Color(0.2f, 1, 1) };
		settings.fireWorks = explosions.Select(e => e.GetComponent<Explosion>()).ToArray();
		// Each rocket's smoke trail is its SmokeTrail child, so this takes the emitter on that
		// child.
		settings.smokeEffects = rockets.Select(r => r.smokeTrail.particleEmitter).ToArray();
		settings.glowEffects = rockets.Select(r => r.glow.gameObject).ToArray();
		// Only the first rocket is handed to the settings.
		settings.rocket = rockets[0];
		settings.smokeSettings = new SmokeSettingsClass { randomVelocity = new Vector3(2, 5, 2) };
		settings.glowGrow = 0.5f;
		GameObject callback = Make("Callback", 0, 200);
		callback.AddComponent<AudioSource>();
		callback.AddComponent<Renderer>();
		callback.AddComponent<CallbackExample>();
		Make("MuteReader", 0, 0).AddComponent<MuteReader>();
	}

	static Rocket Rocket(string name, float x, GameObject launcher, Transform[] explosions, Color[] palette) {
		// The rocket stands at the launcher's height, 4 by 12 units. Its SmokeTrail and Glow
		// children are made at the same point before they are parented to it.
		GameObject g = Make(name, x, -200, 4, 12);
		g.transform.parent = launcher.transform;
		g.AddComponent<Rigidbody>();
		g.AddComponent<Renderer>();
		g.AddComponent<AudioSource>();
		g.AddComponent<ParticleEmitter>();
		Rocket rocket = g.AddComponent<Rocket>();
		rocket.force = 450;
		rocket.timeMin = 1;
		rocket.timeMax = 1.5f;
		rocket.explosions = explosions;
		rocket.colors = palette;
		GameObject smoke = Make("SmokeTrail", x, -200);
		smoke.transform.parent = g.transform;
		smoke.AddComponent<ParticleEmitter>();
		smoke.AddComponent<DestroyTime>().time = 0.8f;
		rocket.smokeTrail = smoke.transform;
		GameObject glow = Make("Glow", x, -200);
		glow.transform.parent = g.transform;
		rocket.glow = glow.AddComponent<ParticleEmitter>();
		glow.AddComponent<ParticleAnimator>();
		glow.AddComponent<Renderer>();
		glow.AddComponent<GetParentColor>();
		return rocket;
	}

	static GameObject Explosion(string name, int trails, bool crackling) {
		// The explosion is 20 units square and its Glow child is twice that.
		GameObject g = Make(name, 0, 0, 20, 20);
		g.AddComponent<Renderer>();
		g.AddComponent<AudioSource>();
		Explosion explosion = g.AddComponent<Explosion>();
		explosion.explosionColors = new[] { Color.white, Color.white, Color.white };
		explosion.isBasicExplosion = trails == 0;
		explosion.explosionDetail = explosion.crackling = crackling;
		explosion.trails = trails;
		explosion.trailVelocity = 400;
		// These loads run while the explosion asset is still being built, so Trail and Crackle are
		// made on the first explosion's load.
		explosion.trail = (Transform)Resources.Load("Trail", typeof(Transform));
		explosion.cracklingEffect = (Transform)Resources.Load("Crackle", typeof(Transform));
		GameObject glow = Make("Glow", 0, 0, 40, 40);
		glow.transform.parent = g.transform;
		explosion.glow = glow.AddComponent<Renderer>();
		return g;
	}

	static void Splash() {
		// A size of 5 gives a view 10 units high and about 16.7 wide, so the 8 by 4 logo fills
		// most of it.
		MakeCamera(5);
		Renderer logo = Make("Logo", 0, 0, 8, 4).AddComponent<Renderer>();
		// The Splash method of this class hides the type name, so global:: is needed to reach the
		// component type.
		Make("Splash", 0, 0).AddComponent<global::Splash>().logo = logo;
	}

	// One world unit is one pixel; level 3 stands in zone "1_", a long swipe to the right.
	static void Menu() {
		MakeCamera(240).AddComponent<MouseEventWrapper>();
		GameObject menu = Make("MainMenu", 0, 0);
		MainMenu main = menu.AddComponent<MainMenu>();
		main.loadingScreen = Texture("loadingScreen", 1024, 512);
		main.background = Texture("background", 1024, 512);
		menu.AddComponent<SwipeControlXY>();
		// The zone children carry the prefixes 0_ and 1_ and sit at x 0 and 600.
		Make("0_Garden", 0, 0).transform.parent = menu.transform;
		Make("1_Forest", 600, 0).transform.parent = menu.transform;
		LevelButton(1, -100, menu);
		LevelButton(2, 100, menu);
		LevelButton(3, 600, menu);
	}

	static void LevelButton(int level, float x, GameObject menu) {
		// The button keeps a scale of one, so the 60 by 60 hit area comes from the collider size
		// alone; the Icon child carries its own 60 by 60 scale.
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
		// A size of 115 gives the 230-unit-high view that the gravity setting is tuned for; at 800
		// by 480 it is about 383 units wide.
		MakeCamera(115);
		// From top to bottom: the spawner at y 80, the surface at -10, the collector at -80 and
		// the floor at -98. The floor is 360 units wide, so it catches the drops that miss the
		// collector.
		DropSpawner spawner = Make("DropSpawner", 0, 80).AddComponent<DropSpawner>();
		spawner.dropPrefab = (Transform)Resources.Load("drop", typeof(Transform));
		DropCollector collector = Box("Collector", 0, -80, 40, 10).AddComponent<DropCollector>();
		SurfaceController surface = Box("Surface", 0, -10, 60, 2).AddComponent<SurfaceController>();
		surface.thumpPower = 1;
		surface.bouncyness = 80;
		// Drops that land on the floor are removed, since OnCollideDestroy sends them Despawn.
		Box("Floor", 0, -98, 360, 4).AddComponent<OnCollideDestroy>().DestroyOnCollide = true;
		// The rock sits at (120, 20), 40 units square, to the right of the drop's path.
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

	/// <summary>
	/// Built as an asset when "GameGUI" is first loaded, so it stays out of the scene until a
	/// script instantiates it.
	/// </summary>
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
		// Two TextMesh children, startString and startStringShadow, sit at the same point, 60
		// units up.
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
			// This asks for a layer named Handle. In the engine here an unknown name is given the
			// next number, 8 on the first request, so a raycast mask can take handles in or leave
			// them out.
			handle.layer = LayerMask.NameToLayer("Handle");
			Rigidbody body = handle.AddComponent<Rigidbody>();
			// Kinematic handles are not moved by the physics step, yet still report overlaps with
			// moving bodies. Two handles never report to each other, because neither of them
			// moves.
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
		// The collider's unit size is scaled by the object, so the box has the width and height
		// given to Make.
		g.AddComponent<BoxCollider>();
		g.AddComponent<Renderer>();
		return g;
	}

	static GameObject MakeCamera(float size) {
		GameObject camera = Make("Main Camera", 0, 0);
		// The camera sits at z -100. A box at z 0 spans -0.5 to 0.5, so a raycast from the camera
		// reports a distance of 99.5.
		camera.transform.position = new Vector3(0, 0, -100);
		camera.AddComponent<Camera>().orthographicSize = size;
		return camera;
	}

	/// <summary>
	/// Width and height go into the scale, not into a mesh, so a unit collider or renderer on the
	/// object takes that size.
	/// </summary>
	static GameObject Make(string name, float x, float y, float width = 1, float height = 1) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	/// <summary>
	/// The texture is blank: only its size and name are set.
	/// </summary>
	static Texture2D Texture(string name, int width, int height) => new Texture2D(width, height) { name = name };
}
