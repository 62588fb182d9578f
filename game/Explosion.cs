/*
 * Sets up one firework burst when spawned: picks a random color from explosionColors, tints the
 * glow and this renderer with it, or launches trail objects carrying that color, then can spawn a
 * crackling effect after a delay.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

public Renderer glow;
public Color[] explosionColors;
public Transform trail;
public int trails;
public float trailVelocity;

public bool useTrailColor = true;
public bool isBasicExplosion = true;
public bool explosionDetail;
public bool crackling;
public Transform cracklingEffect;

IEnumerator Start () {
	// Scaled to a quarter, so a value of 8 gives each trail velocity component a random value
	// between -2 and 2.
	trailVelocity *= 0.25f;

	if(audio)
	audio.pitch = Random.Range(0.8f, 1.2f);

	Color col = explosionColors[(int)(Random.value * explosionColors.Length)];


	if(glow)
	glow.material.SetColor ("_TintColor", new Color(col.r, col.g, col.b, 0.1f));

	if(explosionDetail)
	renderer.material.SetColor ("_TintColor", col);
	if(isBasicExplosion == true)
	renderer.material.SetColor ("_TintColor", col);
	else {
		for (var i = 0; i < trails; i++) {

		Transform part = (Transform)Instantiate(trail, transform.position, transform.rotation);
		GameObject launcher = GameObject.Find("RocketLauncher");
			if(launcher != null)
			part.parent = launcher.transform;

			if(useTrailColor)
			(part.gameObject.GetComponent("Gravity") as Gravity).col = col;


			float xVelocity = Random.Range(-trailVelocity, trailVelocity);
			float yVelocity = Random.Range(-trailVelocity, trailVelocity);
			float zVelocity = Random.Range(-trailVelocity, trailVelocity);

			part.rigidbody.velocity = new Vector3(xVelocity, yVelocity, zVelocity);
		}
	
		
	}

	if(crackling) {
		// The crackle copies this renderer's tint as it stands after the delay.
		yield return new WaitForSeconds (0.65f);

		Transform crack = (Transform)Instantiate(cracklingEffect, transform.position, transform.rotation);
		crack.renderer.material.SetColor("_TintColor", renderer.material.GetColor("_TintColor"));
	}

	}
}
