/*
 * When a "Drop" object collides, pushes the drop along the negated average contact normal and, if
 * thumpPower is nonzero, briefly stretches this object's y scale.
 */
using UnityEngine;
using System.Collections;

public class SurfaceController : MonoBehaviour {
	public float thumpPower;
	public float bouncyness = 1f;
	
	void OnCollisionEnter(Collision collision){
	
		if(collision.gameObject.tag == "Drop"){
			
			// Tweak droplet velocities...
			Vector3 average = Vector3.zero;
			foreach(ContactPoint point in collision.contacts){
				average += point.normal;
			}
			// Normalizing makes bouncyness alone set the added speed.
			average = -average.normalized;
			
			collision.rigidbody.velocity += average * bouncyness;
			// Begin stretch ANIMATION
			if(thumpPower != 0){
			StartCoroutine(Thump());
			}
		}
	}
	
	IEnumerator Thump(){
		float totalTime = 0.05f;
		float elapsedTime = 0f;
		while(elapsedTime < totalTime){
			
			// Over about 0.05 s the y scale rises from 2 toward 2 + thumpPower, so halfway with a
			// power of 1 gives 2.5, and it stays at its last value.
			float ratio = elapsedTime / totalTime * thumpPower;
			
			Vector3 nextScale = transform.localScale;
			nextScale.y = 2f + ratio;
			
			transform.localScale = nextScale;
			
			elapsedTime += Time.deltaTime;
			yield return 0;
		}
	}
}
