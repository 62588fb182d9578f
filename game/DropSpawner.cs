using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a drop at its own position every interval seconds until the level is won.
/// </summary>
public class DropSpawner : MonoBehaviour {
	
	public Transform dropPrefab;
	public float interval = 0.25f;
	
	bool won = false;
	
	IEnumerator Start() {
		while(!won) {
			Instantiate(dropPrefab, transform.position, Quaternion.identity);
			yield return new WaitForSeconds(interval);
		}
	}
	
	public void OnWin() {
		won = true;
	}
}
