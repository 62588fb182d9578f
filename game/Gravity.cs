/*
 * Gives a trail particle a constant vertical force each frame; after time seconds it fades its
 * tint toward black, adding drag and lowering force every frame.
 */
using UnityEngine;
using System.Collections;

public class Gravity : MonoBehaviour {

	public float force;
	public float time;
	public Color col = Color.white;
	public bool useColors = true;
	public float addForceAmount = 10;
	private Color colBackup;
	private bool startDrag;
	
	// Update is called once per frame
	void Update () {

		if(rigidbody)
		rigidbody.AddForce(0, force, 0);

		if(startDrag == true) {
			renderer.material.SetColor("_TintColor", Color.Lerp(renderer.material.GetColor("_TintColor"), Color.black, Time.deltaTime * 3.5f));
			rigidbody.drag += 0.15f;
			force -= addForceAmount;

			// Only the red channel is tested, so a tint whose red is already at or below 0.01 is
			// destroyed on the first fading frame.
			if(!(renderer.material.GetColor("_TintColor").r > 0.01f))
			Destroy(gameObject);
		}
	}

	IEnumerator Start() {

		if(useColors) {
		colBackup = col;
		renderer.material.SetColor("_TintColor", col);
		}

		yield return new WaitForSeconds(time);
		startDrag = true;
	}
}
