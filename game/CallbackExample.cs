/*
 * Message receivers: PlaySound parses its string as the AudioSource volume and plays it, and
 * ChangeToYellow tints the material.
 */
using UnityEngine;

public class CallbackExample : MonoBehaviour {
	
	void PlaySound(string volume){
		Debug.Log("called back");
		GetComponent<AudioSource>().volume = float.Parse(volume);
		GetComponent<AudioSource>().Play();
	}
	
	void ChangeToYellow(){
		renderer.material.color = Color.yellow;
	}
}
