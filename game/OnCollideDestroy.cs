/*
 * When DestroyOnCollide is set, a collision with a rigidbody tagged "Drop" sends Despawn to that
 * object.
 */
using UnityEngine;

public class OnCollideDestroy : MonoBehaviour {
	
	public bool DestroyOnCollide = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
		if(DestroyOnCollide){
			if(collision.rigidbody.tag == "Drop"){
				collision.gameObject.SendMessage ("Despawn");
			}
		}
	}
}
