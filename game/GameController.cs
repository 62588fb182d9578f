using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuScreen {
	public Texture2D texture;
	public int menuOffset;
}

public class GameController : MonoBehaviour {
	public static GameController instance;
	public static GameObject gameGUIPrefab;
	public string displayName = string.Empty;
	
	[HideInInspector]
	public GameState state; ///< state of the game
	[HideInInspector]
	public WinRank winRank;
	
	public DropSpawner[] spawner; ///< drop spawners in level (usually just one to avoid collisions)
	public DropCollector[] collectors; ///< drop collectors in level ("anchors" of the level)
	private int collectorsFilled;
	public int worldIndex;
		
	public int maxRank;
	public int mediumRank;
	public int lowRank;
	public int maxLineCount = 5; ///< max lines player is allowed to draw in level

	private int currentLineCount;  ///< number of lines player has drawn in level (will not draw any more than maxLineCount)
	private int shakes;
	private Transform[] lines; ///< transform of lines player has drawn in level (currently maxLineCount even if not drawn)
	public Transform linePrefab; ///< prefab for each line player draws
	private Camera mainCamera;
	public string startString = string.Empty;
	
	public float eraseShakeThreshold = 1f; ///< threshold for acceleration-based shake erase
	private Vector3 gravity; ///< slowly followed acceleration reading, taken out before the shake check

	private bool simulateShake;
	private TutorialHere tut;
	private ArrayList collectorStack = new ArrayList();
	private ArrayList deadZones = new ArrayList();
	
	void Awake() {
		
		tut = (TutorialHere)FindObjectOfType(typeof(TutorialHere));

        if (gameGUIPrefab == null) gameGUIPrefab = Resources.Load("GameGUI", typeof(GameObject)) as GameObject;
        Instantiate(gameGUIPrefab);
		instance = this;
		mainCamera = Camera.main;
		gravity = Input.acceleration;
		// The array size is fixed here, and the check before drawing keeps the index below
		// maxLineCount.
		lines = new Transform[maxLineCount];
		collectorStack = new ArrayList(collectors);
	}
	
	void Start() {
		GameObject obj = new GameObject("PauseBlocker");
		BoxCollider c = obj.AddComponent<BoxCollider>();
		c.center = new Vector3(-160,-80,0);
		c.size = new Vector3(40,40,40);
		obj.tag = "Handle";
		obj.layer = LayerMask.NameToLayer("GUI");
		
		obj = new GameObject("TopWall");
		c = obj.AddComponent<BoxCollider>();
		c.center = new Vector3(0,115,0);
		c.size = new Vector3(400,30,30);
		obj.tag = "Handle";
		obj.layer = LayerMask.NameToLayer("GUI");
		
		obj = new GameObject("BottomWall");
		c = obj.AddComponent<BoxCollider>();
		c.center = new Vector3(0,-115,0);
		c.size = new Vector3(400,30,30);
		obj.tag = "Handle";
		obj.layer = LayerMask.NameToLayer("GUI");
		
		obj = new GameObject("LeftWall");
		c = obj.AddComponent<BoxCollider>();
		c.center = new Vector3(-195,0,0);
		c.size = new Vector3(30,210,30);
		obj.tag = "Handle";
		obj.layer = LayerMask.NameToLayer("GUI");
		
		obj = new GameObject("RightWall");
		c = obj.AddComponent<BoxCollider>();
		c.center = new Vector3(195,0,0);
		c.size = new Vector3(30,210,30);
		obj.tag = "Handle";
		obj.layer = LayerMask.NameToLayer("GUI");
		
		foreach (RageSpline s in FindObjectsOfType(typeof(RageSpline))) {
			obj = s.gameObject;
			Rigidbody r = obj.AddComponent<Rigidbody>();
			r.isKinematic = true;
			r.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			r.interpolation = RigidbodyInterpolation.Interpolate;
		}
	}

	public void OnPipeFilled(DropCollector collector) {
		// A collector that fills again is ignored, so Win starts only once, when the last distinct
		// collector fills. With no collectors it never starts.
		if (!collectorStack.Contains(collector)) return;
		collectorStack.Remove(collector);
		if (collectorStack.Count == 0) {
			StartCoroutine(Win());	
		}
	}
	
	public void AddDeadZone(Rect deadZone) {
		deadZones.Add(deadZone);
	}
	
	public void RemoveDeadZone(Rect deadZone) {
		deadZones.Remove(deadZone);
	}
	
	IEnumerator Win() {
		
		// set ranking for winning the level
		if (currentLineCount <= maxRank) {
			winRank = WinRank.Max;
		}
		else if (currentLineCount <= mediumRank) {
			winRank = WinRank.Medium;
				
		}
		else {
			winRank = WinRank.Lowest;
		}

		HandyLog.CompleteLevel(Application.loadedLevel);
		HandyLog.LinesUsed(Application.loadedLevel, currentLineCount);
		HandyLog.ShakesUsed(Application.loadedLevel, shakes);
		
		// destroy any drops that pass through the collectors
		foreach (GameObject drop in GameObject.FindGameObjectsWithTag("Drop")) {
			// Destroy only takes effect at the end of the frame, so the drop is first moved far
			// off screen to keep it from reaching a collector meanwhile.
			drop.transform.position = new Vector3(9000, 0, 0); // destroy drop
			Destroy(drop);
		}

		// This waits one frame so the destroyed drops are gone before the spawners are told.
		yield return 0;
		for (int i = 0; i < spawner.Length; i++) {
			spawner[i].OnWin();
		}
		
		for (int i = 0; i < collectors.Length; i++) {
			// The collectors' win sequences run one after another, not all at once.
			yield return StartCoroutine(collectors[i].OnWin());
		}
		
		yield return new WaitForSeconds(3f);
		
		// display the win GUI
		state = GameState.Win;
		GameGUI.instance.Win();
		// The score key is offset by one, so scene 3 is stored as LevelScore_2.
		PlayerPrefs.SetInt("LevelScore_" + (Application.loadedLevel - 1), (int)winRank);
		int levelsCompleted = PlayerPrefs.GetInt("LevelsCompleted", 0);
		if (levelsCompleted < Application.loadedLevel) {
			PlayerPrefs.SetInt("LevelsCompleted", Application.loadedLevel - 1);
		}
	}

	void OnGUI() {
		if (Application.platform != RuntimePlatform.Android
		   && Application.platform != RuntimePlatform.IPhonePlayer
		   && GUI.Button(new Rect(Screen.width - 100, 0, 100, 30), "Shake!")) {
			simulateShake = true;
		}
	}
	
	public bool IsInDeadZone(Vector3 mouseInput) {
		foreach (Rect r in deadZones) {
			if (r.Contains(mouseInput)) {
				return true;
			}
		}
		return false;
	}
	
	void Update () {
		gravity = Vector3.Lerp(gravity, Input.acceleration, 0.1f);
		
		if (tut != null && !tut.Complete) return;
		
		// This relies on the enum order: Pause and every state after it stop input.
		if (state >= GameState.Pause) return;
		
		// The reading includes gravity, so a device held still would read about one g.
		Vector3 accel = Input.acceleration - gravity;
		// Squared values are compared to avoid a square root.
		if (accel.sqrMagnitude > (eraseShakeThreshold * eraseShakeThreshold) || simulateShake) {
			// Only the first currentLineCount slots hold lines. Resetting the count lets new lines
			// reuse the freed slots.
			for (int i = 0; i < currentLineCount; i++) {
				Destroy(lines[i].gameObject);
			}
			shakes++;
			currentLineCount = 0;
			simulateShake = false;
		}
		
		if (currentLineCount >= maxLineCount) return;
		
        if (Input.GetMouseButtonDown (0)) {
			Vector2 mouseInput = Input.mousePosition;
			// GUI rectangles have their origin at the top left, while Input.mousePosition starts
			// at the bottom left, so y is flipped before testing the dead zones.
			mouseInput.y = Screen.height - mouseInput.y;
			
			// verify that we're not clicking on something in the pause set of buttons
			if (IsInDeadZone(mouseInput)) return;
			
			RaycastHit rayHit;
			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out rayHit)) {
				// The edge walls from Start are tagged Handle, so taps there never start a line.
				if (rayHit.collider.tag == "Handle" || rayHit.collider.tag == "Blocker") {
					return;
				}
			}
			Vector3 pos = ray.origin;
			pos.z = linePrefab.transform.position.z;
			Transform line = Instantiate(linePrefab, pos, Quaternion.identity) as Transform;
			line.FindChild("Handle2").SendMessage("Dragging");
			lines[currentLineCount] = line;
			currentLineCount++;
		}
	}
}
