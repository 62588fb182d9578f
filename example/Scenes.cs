// The host's part of Unity: the scenes and prefabs, built in code. Art is blank textures.
using UnityEngine;

public static class Scenes {

	public static void Register() {
		Application.scenes[0] = Splash;
		Application.scenes[1] = Menu;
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
