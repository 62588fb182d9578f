using UnityEngine;
using System.Collections;

/// <summary>
/// Counts and despawns the drops that reach it; once it holds dropsToFill it reports itself filled
/// with every further drop, and the controller ignores the repeats.
/// </summary>
public class DropCollector : MonoBehaviour {
	
	public int dropsToFill = 5;
	
	int drops = 0;
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag != "Drop") {
			return;
		}
		collision.gameObject.SendMessage("Despawn");
		drops++;
		if(drops >= dropsToFill) {
			GameController.instance.OnPipeFilled(this);
		}
	}
	
	// Lights the collector up for a moment once the level is won.
	public IEnumerator OnWin() {
		renderer.material.SetFloat("_Sat", 10f);
		yield return new WaitForSeconds(0.5f);
		renderer.material.SetFloat("_Sat", 1f);
	}
}
