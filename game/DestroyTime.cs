/*
 * Stops this object's particle emitter once the configured delay elapses.
 */
using UnityEngine;
using System.Collections;

public class DestroyTime : MonoBehaviour {

public float time;

IEnumerator Start() {
	yield return new WaitForSeconds (time);
	particleEmitter.emit = false;
	}
}
