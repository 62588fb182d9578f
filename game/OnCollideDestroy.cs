using UnityEngine;

public class OnCollideDestroy : MonoBehaviour {
	
	public bool DestroyOnCollide = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision droplet) {
		if(DestroyOnCollide){
			// Only rigidbodies tagged "Drop" are despawned, and they must handle Despawn.
			if(droplet.rigidbody.tag == "Drop"){
				droplet.gameObject.SendMessage ("Despawn");
			}
		}
	}
}
