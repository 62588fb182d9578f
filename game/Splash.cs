/*
 * Pulses the logo's _Sat value between 0 and 4, then loads scene 1 after one second.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	public Renderer logo;
	private IEnumerator Start(){
		yield return new WaitForSeconds(1f);
		yield return Application.LoadLevelAsync(1);
	}
	
	void Update(){
		float wave = Mathf.Cos(Time.time*2f);
		
		logo.material.SetFloat("_Sat", (1f+wave)*2f);
	}
}
