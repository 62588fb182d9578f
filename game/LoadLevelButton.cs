/*
 * A level-select button. Awake adds three hidden star quads beneath it, using a texture, prefab
 * and material loaded once and shared by all buttons. Start labels the button, greys it out when
 * the level is locked, and otherwise reveals stars from the saved score. A press brightens it,
 * horizontal swipe movement over 10 cancels the press, and release asks MainMenu to load scene
 * levelIndex+1.
 */
using UnityEngine;

public class LoadLevelButton : MonoBehaviour {

	// this is the level to which the button connects
	public int levelIndex = -1;
	public float zOffsetStar = 10f;
	
	static Texture2D starTexture;
	static Transform atlasPlane;
	static Material starMaterial;
	public SwipeControlXY swipeController;
	bool hotSpot;
	float xWhenTouched;
	bool allowed = true;
	void Awake() {
		// These statics are shared by every button and loaded only by the first Awake.
		if(starTexture == null) {
			starTexture = Resources.Load("star",typeof(Texture2D)) as Texture2D;
			atlasPlane = Resources.Load("atlasPlane",typeof(Transform)) as Transform;
			starMaterial = new Material(Shader.Find("Transparent/Diffuse"));
			starMaterial.mainTexture = starTexture;	
		}
			
		
		Vector3 basePosition = transform.position + Vector3.back;
		// The base position is one unit toward -z and below the first child by its half-height,
		// plus the full star-plane height, plus 5.
		basePosition.y -= (transform.GetChild(0).renderer.bounds.extents.y + atlasPlane.renderer.bounds.extents.y * 2f + 5);
		
		// The three stars sit at x offsets of −12, 0 and +12 from the base position.
		Transform t = Instantiate(atlasPlane,basePosition + (Vector3.left*12f),Quaternion.identity) as Transform;
		t.renderer.material = starMaterial;
		t.localScale = Vector3.one * 10f;
		t.parent = transform;
		t.name = "star_1";
		t.renderer.enabled = false;
		
		t = Instantiate(atlasPlane,basePosition,Quaternion.identity) as Transform;
		t.renderer.material = starMaterial;
		t.localScale = Vector3.one * 10f;
		t.parent = transform;
		t.name = "star_2";
		t.renderer.enabled = false;
		
		t = Instantiate(atlasPlane,basePosition + (Vector3.right*12f),Quaternion.identity) as Transform;
		t.renderer.material = starMaterial;
		t.localScale = Vector3.one * 10f;
		t.parent = transform;
		t.name = "star_3";
		t.renderer.enabled = false;
	}
	
	
	static bool firstLoad = true;
	
	// Use this for initialization
	void Start () {
		
		if(transform.GetChildCount() != 0) {
			transform.FindChild("Label").GetComponent<TextMesh>().text = levelIndex.ToString();
		}
	  	
		int levelsCompleted = PlayerPrefs.GetInt("LevelsCompleted",0);
		
		// A level unlocks once the previous level is complete. With 3 levels completed, levels 1–4
		// are playable and level 5 or higher gets _Sat 0 and ignores presses.
		if(levelsCompleted+1 < levelIndex) {
			allowed = false;	
			transform.renderer.material.SetFloat("_Sat",0f);
		} else {
			// A value of −1 means no saved score, so no stars are shown. Otherwise, counting from
			// the left, Max shows three stars, Medium two and Lowest one.
			int starCount = PlayerPrefs.GetInt("LevelScore_"+levelIndex,-1);
			
			
			if(starCount != -1) {
				switch((WinRank)starCount) {
					case WinRank.Max:
						transform.FindChild("star_1").renderer.enabled = true;
						transform.FindChild("star_2").renderer.enabled = true;
						transform.FindChild("star_3").renderer.enabled = true;
						break;
					case WinRank.Medium:
						transform.FindChild("star_1").renderer.enabled = true;
						transform.FindChild("star_2").renderer.enabled = true;
						break;
					case WinRank.Lowest:
						transform.FindChild("star_1").renderer.enabled = true;
						break;
					default:
						break;
				}
			}
		}
	}
	
	void OnMouseDown() {
		if(allowed) {
			hotSpot = true;
			xWhenTouched = swipeController.smoothValue.x;
			transform.renderer.material.SetFloat("_Sat",10f);
		}
	}
	
	void Update() {
		if(!allowed) {
			return;	
		}
		
		// If the swipe's smoothed x moves more than 10 since the press, the press is dropped, so
		// scrolling the list does not open a level.
		float deltaX = Mathf.Abs(xWhenTouched - swipeController.smoothValue.x);
		if(deltaX > 10f) {
			hotSpot = false;
			transform.renderer.material.SetFloat("_Sat",1f);
		}
		
	}
	
	void OnMouseUp() {
		if(!hotSpot) {
			return;	
		}
		
		// The static flag limits HandyLog.Play to the first level opened from any button.
		if(firstLoad) {
			HandyLog.Play();
			firstLoad = false;
		}
		
		transform.renderer.material.SetFloat("_Sat",1f);
		
		// The scene index requested is one more than levelIndex.
		MainMenu.instance.LoadLevel(levelIndex+1);
	}
}
