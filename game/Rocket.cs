/*
 * Pushes a firework rocket upward with slowly growing drag, then after a random delay between
 * timeMin and timeMax spawns one random explosion at its position, removes its glow and stops its
 * own and its smoke trail's emission.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour {

public float force;
public Transform smokeTrail;
public float timeMin;
public float timeMax;
public Transform[] explosions;
public Color[] colors;
public ParticleEmitter glow;

	// Update is called once per frame
	void Update () {
		rigidbody.drag += 0.3f * Time.deltaTime;
		rigidbody.AddForce(0, force, 0);
	}

	IEnumerator Start () {

		renderer.material.SetColor("_TintColor", colors[(int)(Random.value * colors.Length)]);
		// Starting the sound at a random offset makes rockets launched together sound less alike.
		audio.time = Random.Range(0.5f, 3f);

		yield return new WaitForSeconds (Random.Range(timeMin, timeMax));

		Transform explode = (Transform)Instantiate(explosions[(int)(Random.value * explosions.Length)], transform.position, transform.rotation);
		    GameObject launcher = GameObject.Find("RocketLauncher");
			if(launcher != null)
			explode.parent = launcher.transform;

		if(glow)
		Destroy(glow.gameObject);

		particleEmitter.emit = false;

		if(smokeTrail != null) {
		smokeTrail.particleEmitter.emit = false;
		smokeTrail.parent = null;
		}
		}
}
