/*
 * Keeps a static list of enabled instances, without duplicates: each adds itself on enable and
 * removes itself on disable.
 */
using UnityEngine;
using System.Collections;

public class MuteReader : MonoBehaviour {
	
	static ArrayList muteReaders = new ArrayList();
	void Start () {
	
	}
	
	void OnEnable(){
		if(!muteReaders.Contains(this)){
			muteReaders.Add(this);
		}
	}
	
	void OnDisable(){
		if(muteReaders.Contains(this)){
			muteReaders.Remove(this);	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
