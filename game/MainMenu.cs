/*
 * Drives a swiped main menu in which the smoothed x value of SwipeControlXY moves the main camera
 * every frame. On start, the swipe jumps to the "MainMenu" child whose name prefix matches
 * returnToZone. LoadLevel shows a centred loading texture before it switches scenes, and Escape
 * quits.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Matched against the number before the first underscore in a child's name, so "2_Forest"
	/// matches 2.
	/// </summary>
	public static int returnToZone = 0;
	public static MainMenu instance;
	public Texture2D loadingScreen;
	public Texture2D background;
	public int initialOffset = 0;
	
	private SwipeControlXY swipeControl;
	private new Camera camera;
	private Transform mainMenu;
	private bool loading = false;
	
	public static bool firstRun = true;
	private void Awake(){
		instance = this;
		
		// Logging is set up only once per run, because firstRun is static and survives scene
		// reloads.
		if(firstRun){
			HandyLog.Initialize("YOUR_GAME_UID", "http://logs.example/handylog.php");
			HandyLog.View();
			
			firstRun = false;
		}
		
		mainMenu = GameObject.Find("MainMenu").transform;
		camera = Camera.main;
		
		swipeControl = GetComponent<SwipeControlXY>();
		swipeControl.activeArea = new Rect(0,0,Screen.width,Screen.height);
		swipeControl.pxDistBetweenValues.x = Screen.width*0.0015f;
	}
	
	private IEnumerator Start(){		
		
		for(int i=0; i<mainMenu.GetChildCount(); i++){
			Transform child = mainMenu.GetChild(i);
			string childName = child.name;
			int childIndex = -1;
			if(int.TryParse(childName.Split('_')[0], out childIndex) && childIndex == returnToZone){
				
				yield return new WaitForSeconds(0.5f);
				swipeControl.currentValue = new Vector2(child.position.x, 0f);
				swipeControl.smoothValue = swipeControl.currentValue;
				break;
			}
		}
	}
	
	public void LoadLevel(int index){
		StartCoroutine(LoadLevelWithScreen(index));
	}
	
	private IEnumerator LoadLevelWithScreen(int index){
		loading = true;
		// Waiting one frame lets OnGUI draw the loading screen before the load starts.
		yield return 0;
		Application.LoadLevel(index);
	}
	
	private void OnGUI(){
		if(loading){
			float newW = Screen.width*0.5f;
			// The height keeps the aspect ratio at full width and is then halved; a 512x256
			// texture on a 1024-wide screen is drawn at 512x256.
			float newH = (loadingScreen.height*(Screen.width / (float)loadingScreen.width))*0.5f;
			float xPos = Screen.width*0.5f - newW*0.5f;
			float yPos = Screen.height*0.5f - newH*0.5f;
			
			GUI.DrawTexture(new Rect(xPos, yPos, newW, newH), loadingScreen);
		}
	}
	
	private void Update(){
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		camera.transform.position = new Vector3(swipeControl.smoothValue.x, 0, 0);
	}
}
