/*
 * Draws the in-level immediate-mode GUI: a pause button during play, a pause panel or a
 * level-complete panel chosen from GameController.instance.state, and a loading image once a scene
 * load has begun. Start works out every button and star rectangle once from the screen size, with
 * panel children relative to their panel because they are drawn inside GUI.BeginGroup. Pausing and
 * resuming set Time.timeScale and the controller's state, and add or remove the pause panel
 * through GameController's dead-zone methods. Update fades the start string in and out, and once
 * the loading flag is set OnGUI draws nothing but the loading image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUI : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so it points at whichever GameGUI woke last.
	/// </summary>
	public static GameGUI instance;
	public GUISkin skin;
	public Texture2D completeBackground;
	public Texture2D pauseBackground;
	public Texture2D mute, unmute, pause, unpause, replay, levelSelect;
	public Texture2D loadingScreen;
	public Texture2D star;
	
	/// <summary>
	/// Seconds over which the start text fades in and back out; see Update.
	/// </summary>
	private float startStringLife = 20f;
	
	Rect pauseScreenRect;
	bool loading = false;
	float startStringElapsed = 0;
	
	private TextMesh startStringText;
	private TextMesh startStringTextShadow;
	private Material textMaterial;
	private Material textMaterialShadow;
	
	Rect completeScreenRect;
	

	Rect pauseButtonRect;
	Rect resumeButtonRect;
	Rect replayButtonRect;
	Rect exitButtonRect;

	Rect c_nextButtonRect;
	Rect c_replayButtonRect;
	Rect c_exitButtonRect;

	Rect c_starRect1;
	Rect c_starRect2;
	Rect c_starRect3;
	
	TutorialHere tut;
	
	
	void Awake() {
		// Null when the scene has no TutorialHere, in which case Update skips the tutorial gate.
		tut = FindObjectOfType(typeof(TutorialHere)) as TutorialHere;
		
		instance = this;
		HandyLog.StartLevel(Application.loadedLevel);
		
		startStringText = transform.FindChild("startString").GetComponent<TextMesh>();
		textMaterial = transform.FindChild("startString").renderer.material;
		
		startStringTextShadow = transform.FindChild("startStringShadow").GetComponent<TextMesh>();
		textMaterialShadow = transform.FindChild("startStringShadow").renderer.material;
		
	}
	
	// Use this for initialization
	void Start () {
		
		float xpos = 0;
		float ypos = 0;
		// The complete panel spans 60% of the screen width, with its height keeping the texture's
		// aspect ratio, and is centred on screen.
		Vector2 norm = NormalizeImageSize(completeBackground,0.6f);
		
		xpos = (Screen.width * 0.5f) - (norm.x * 0.5f);
		ypos = (Screen.height * 0.5f) - (norm.y * 0.5f);
		completeScreenRect = new Rect(xpos,ypos,norm.x, norm.y);
		
		
		// These rects are relative to completeScreenRect because DrawWinMenu draws them inside
		// BeginGroup, so they use the panel's size and no panel offset. The buttons sit at 70%,
		// 50% and 30% across and 88% down, each centred on that point by subtracting half its
		// size.
		norm = NormalizeImageSize(unpause,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.7f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.88f) - (norm.y * 0.5f);
		c_nextButtonRect = new Rect(xpos,ypos,norm.x,norm.y);
		
		norm = NormalizeImageSize(replay,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.5f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.88f) - (norm.y * 0.5f);
		c_replayButtonRect = new Rect(xpos, ypos, norm.x, norm.y);
			  
		norm = NormalizeImageSize(levelSelect,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.3f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.88f) - (norm.y * 0.5f);
		c_exitButtonRect = new Rect(xpos, ypos, norm.x, norm.y);
		
		// Stars 1 and 2 sit at 62% height, and star 3 sits higher near the centre at 46.5%.
		// DrawWinMenu draws star 3 for any ranked win.
		norm = NormalizeImageSize(star,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.35f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.62f) - (norm.y * 0.5f);
		c_starRect1 = new Rect(xpos, ypos, norm.x, norm.y);
		
		norm = NormalizeImageSize(star,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.655f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.62f) - (norm.y * 0.5f);
		c_starRect2 = new Rect(xpos,ypos,norm.x,norm.y);
		
		norm = NormalizeImageSize(star,completeScreenRect,0.18f);
		xpos = (completeScreenRect.width * 0.51f) - (norm.x * 0.5f);
		ypos = (completeScreenRect.height * 0.465f) - (norm.y * 0.5f);
		c_starRect3 = new Rect(xpos,ypos,norm.x,norm.y);
		
		
		norm = NormalizeImageSize(pause,0.1f);
		// The button sits in the bottom-left corner and is 10% of the screen width wide. It is
		// handed to AddDeadZone once for the whole level.
		pauseButtonRect = new Rect(0,Screen.height - norm.y, norm.x, norm.y);
		GameController.instance.AddDeadZone(pauseButtonRect);
		
		norm = NormalizeImageSize(pauseBackground,0.4f);
		xpos = (Screen.width * 0.5f) - (norm.x * 0.5f);
		ypos = (Screen.height * 0.5f) - (norm.y * 0.5f);
		pauseScreenRect = new Rect(xpos,ypos,norm.x, norm.y);
		
		norm = NormalizeImageSize(unpause,pauseScreenRect,0.18f);
		xpos = (pauseScreenRect.width * 0.7f) - (norm.x * 0.5f);
		ypos = (pauseScreenRect.height * 0.75f) - (norm.y * 0.5f);
		resumeButtonRect = new Rect(xpos,ypos,norm.x,norm.y);
				
		norm = NormalizeImageSize(replay,pauseScreenRect,0.18f);
		xpos = (pauseScreenRect.width * 0.5f) - (norm.x * 0.5f);
		ypos = (pauseScreenRect.height * 0.75f) - (norm.y * 0.5f);
		replayButtonRect = new Rect(xpos, ypos, norm.x, norm.y);
		  
		norm = NormalizeImageSize(levelSelect,pauseScreenRect,0.18f);
		xpos = (pauseScreenRect.width * 0.3f) - (norm.x * 0.5f);
		ypos = (pauseScreenRect.height * 0.75f) - (norm.y * 0.5f);
		exitButtonRect = new Rect(xpos, ypos, norm.x, norm.y);
		
	}
	
	/// <summary>
	/// The width is scale times the container width. The height is the texture height stretched to
	/// the container width, then times scale, so the aspect ratio is kept. For example, a 512×256
	/// texture in a 1000-wide group at 0.18 gives a width of 180 and a height of
	/// 256×(1000/512)×0.18 = 90.
	/// </summary>
	Vector2 NormalizeImageSize(Texture2D image, Rect groupRect, float scale) {
		float imgHeight = image.height * (groupRect.width/image.width);
		float imgWidth = groupRect.width * scale;
		imgHeight *= scale;
		return new Vector2(imgWidth, imgHeight);
	}
	
	Vector2 NormalizeImageSize(Texture2D image, float scale) {
		// The float cast matters here because Screen.width and image.width are both ints, and
		// integer division would truncate the ratio.
		float imgHeight = image.height * ((float)Screen.width/image.width);
		float imgWidth = Screen.width * scale;
		imgHeight *= scale;
		return new Vector2(imgWidth,imgHeight);
	}
	
	void Update() {
		
		// While an unfinished tutorial exists, Update does nothing at all: there is no Escape
		// handling and no start-string fade.
		if(tut != null) {
			if(!tut.Complete) {
				return;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// timeScale is global and is 0 while paused, so it is restored before leaving for
			// scene 1.
			Time.timeScale = 1f;
			Application.LoadLevel(1);
		}
		
		
		if(startStringElapsed < startStringLife && GameController.instance != null) {
			startStringElapsed += Time.deltaTime;
			
			// x runs from 0 to 1 over the life, and PingPong(x*2,1) rises to 1 at the midpoint and
			// falls back. With a life of 20, p is 0.5 at 5s, 1 at 10s and 0.5 at 15s. After 20s
			// the block stops, leaving the last alpha, which is close to 0.
			float x = startStringElapsed / startStringLife;
			float p = Mathf.PingPong(x*2f,1f);
			
			Color c = new Color(1f,1f,1f,p);
			Color shadowC = new Color(0.0f,0.0f,0.0f,p);
			
			// The text is re-read every frame during the fade, so any change to startString shows
			// up immediately.
			startStringText.text = GameController.instance.startString;
			startStringTextShadow.text = GameController.instance.startString;
			
			textMaterial.color = c;
			textMaterialShadow.color = shadowC;
		}
				
	}
	
	void OnGUI() {
		// Drawn at half the screen width, centred. The early return hides every button, so nothing
		// can be clicked again while a scene loads.
		if(loading) {
			
			float loadHeight = loadingScreen.height * ((float)Screen.width/loadingScreen.width);
			float loadWidth = Screen.width * 0.5f;
			
			loadHeight *= 0.5f;
			
			float xpos = Screen.width * 0.5f - loadWidth * 0.5f;
			float ypos = Screen.height * 0.5f - loadHeight * 0.5f;
			
			GUI.DrawTexture(new Rect(xpos,ypos,loadWidth,loadHeight),loadingScreen);
			
			return;
		}
		
		
		GUI.skin = skin;
		
		// Every state other than Pause and Win, including Idle and Drag, gets only the pause
		// button.
		switch(GameController.instance.state) {
			case GameState.Pause:
				DrawPauseMenu();
				break;
			case GameState.Win:
				DrawWinMenu();
				break;
			default:
				DrawGameMenu();
				break;
		}
	}
	
	void DrawPauseMenu() {
		GUI.DrawTexture(pauseScreenRect, pauseBackground);
		// BeginGroup offsets and clips the child buttons to the panel, which is why their rects
		// are panel-relative.
		GUI.BeginGroup(pauseScreenRect);
		if(GUI.Button(resumeButtonRect,unpause,GUIStyle.none)) {
			UnpauseGame();
		}
		if(GUI.Button(replayButtonRect,replay,GUIStyle.none)) {
			ReplayLevel();	
		}
		if(GUI.Button(exitButtonRect,levelSelect,GUIStyle.none)) {
			LoadLevelSelect();
		}
		GUI.EndGroup();
	}
	
	void DrawWinMenu() {
		GUI.DrawTexture(completeScreenRect,completeBackground);
		GUI.BeginGroup(completeScreenRect);
		
		if(GUI.Button(c_nextButtonRect,unpause,GUIStyle.none)) {
			LoadNextLevel();
		}
		if(GUI.Button(c_replayButtonRect,replay,GUIStyle.none)) {
			ReplayLevel();	
		}
		if(GUI.Button(c_exitButtonRect,levelSelect,GUIStyle.none)) {
			LoadLevelSelect();
		}
		
		// Max draws three stars, Medium draws stars 2 and 3, and Lowest draws only the centre star
		// 3. Any other rank draws no stars.
		switch(GameController.instance.winRank) {
			case WinRank.Max:
				GUI.DrawTexture(c_starRect1,star);
				GUI.DrawTexture(c_starRect2,star);
				GUI.DrawTexture(c_starRect3,star);
				break;
			case WinRank.Medium:
				GUI.DrawTexture(c_starRect2,star);
				GUI.DrawTexture(c_starRect3,star);
				break;
			case WinRank.Lowest:
				GUI.DrawTexture(c_starRect3,star);
				break;
			default:
			break;
		}
		
		GUI.EndGroup();
	}
	
	void DrawGameMenu() {
		
		if(GUI.Button(pauseButtonRect,pause,GUIStyle.none)) {
			PauseGame();
		}
		
	}
	
	void PauseGame() {
		Time.timeScale = 0f;
		GameController.instance.state = GameState.Pause;
		// The pause panel's area joins the dead zones while paused. UnpauseGame and LoadNextLevel
		// remove it again.
		GameController.instance.AddDeadZone(pauseScreenRect);
	}
	
	void UnpauseGame() {
		Time.timeScale = 1f;
		GameController.instance.state = GameState.Idle;
		GameController.instance.RemoveDeadZone(pauseScreenRect);
	}
	
	/// <summary>
	/// Setting loading here shows the loading image at once. LoadLevel sets it too, and since a
	/// coroutine runs synchronously up to its first yield, LoadNextLevel also gets the flag
	/// immediately.
	/// </summary>
	void ReplayLevel() {
		loading = true;
		Time.timeScale = 1f;
		StartCoroutine(LoadLevel(Application.loadedLevel));
	}
	
	void LoadNextLevel()  {
		Time.timeScale = 1f;
		GameController.instance.RemoveDeadZone(pauseScreenRect);
		StartCoroutine(LoadLevel(Application.loadedLevel+1));
	}
	
	void LoadLevelSelect() {
		loading = true;
		Time.timeScale = 1f;
		// Saves the controller's worldIndex into MainMenu.returnToZone before loading scene 1.
		MainMenu.returnToZone = GameController.instance.worldIndex;
		StartCoroutine(LoadLevel(1));
	}
	
	/// <summary>
	/// The one-frame yield lets OnGUI draw the loading image before the blocking
	/// Application.LoadLevel call. timeScale has already been reset to 1 by every caller.
	/// </summary>
	IEnumerator LoadLevel(int index) {
		loading = true;
		yield return 0;
		Application.LoadLevel(index);
	}
	
	/// <summary>
	/// Freezes the simulation; every load path sets timeScale back to 1.
	/// </summary>
	public void Win() {
		Time.timeScale = 0f;
	}
}
