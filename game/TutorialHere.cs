using UnityEngine;

/// <summary>
/// Shows its picture over the level until the player taps; drawing, the back key and the start
/// text wait until then.
/// </summary>
public class TutorialHere : MonoBehaviour {
	
	public Texture2D picture;
	
	[HideInInspector]
	public bool Complete = false;
	
	void Update() {
		// The release ends it, so the press that closes it never starts a line.
		if(Input.GetMouseButtonUp(0)) {
			Complete = true;
		}
	}
	
	void OnGUI() {
		if(!Complete) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), picture);
		}
	}
}
