/*
 * One end of a two-handle rope, paired with the other end by LineController. A press starts a drag
 * only when the game is Idle; it switches the state to Drag and makes the rigidbody non-kinematic.
 * Each frame of a drag pulls the handle toward the pointer with a damped force, keeps the target
 * within maxDistance of the paired handle, and draws a line to the pointer. Release restores Idle
 * and kinematic mode and collapses the line.
 */
using UnityEngine;
using System.Collections;

public class HandleController : MonoBehaviour {
	
	[HideInInspector]
	public HandleController pairedController;
	
	bool dragging = false;
	bool simulatedDrag = false;

	LineRenderer ropeLine;
	Camera mainCamera;
	
	[HideInInspector]
	public float maxDistance = 10f;
	
	/// <summary>
	/// Starts a drag from outside. Setting simulatedDrag makes a button release anywhere end the
	/// drag.
	/// </summary>
	public void Dragging() {
		OnMouseDown();
		simulatedDrag = true;
	}
	void OnMouseUp() {
		dragging = false;
		// Idle is restored only from Drag, so a Pause or Win set meanwhile is not overwritten.
		if(GameController.instance.state == GameState.Drag) {
			GameController.instance.state = GameState.Idle;
		}
		rigidbody.isKinematic = true;

		ropeLine.SetPosition(0,Vector3.zero);
		ropeLine.SetPosition(1,Vector3.zero);
	}
	
	void OnMouseDown() {
		if(GameController.instance.state != GameState.Idle) {
			return;	
		}
		dragging = true;
		GameController.instance.state = GameState.Drag;
		rigidbody.isKinematic = false;
	}
	
	void Awake() {
		mainCamera = Camera.main;
		ropeLine = GetComponent<LineRenderer>();
	}
	
	IEnumerator Start () {
		// Waiting a frame ensures pairedController, assigned in LineController.Start, is set
		// before its collider is used.
		yield return 0;
		Physics.IgnoreCollision(collider,pairedController.collider);
	}
	
	
	bool IsHandleUnderFinger() {
		RaycastHit handleHit;
		Ray rayThrough = mainCamera.ScreenPointToRay(Input.mousePosition);
		// The raycast hits only the Handle layer, so other colliders cannot block it, and it
		// returns true only when the first handle hit is this one.
		if(Physics.Raycast(rayThrough,out handleHit,float.MaxValue, 1 << LayerMask.NameToLayer("Handle"))) {
			return (handleHit.transform == this.transform);
		} else {
			return false;
		}
				
	}
	

	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0) && IsHandleUnderFinger()) {
			OnMouseDown();
		}
		
		if(Input.GetMouseButtonUp(0) && IsHandleUnderFinger()) {
			OnMouseUp();
		}
		
		
		if(simulatedDrag || dragging) {
			// Releasing the button anywhere ends the drag, not only over the handle.
			if(Input.GetMouseButtonUp(0)) {
				OnMouseUp();
			}
		}
		
		if(dragging) {
			
			
			Ray r = mainCamera.ScreenPointToRay(Input.mousePosition);
			Vector3 org = r.origin;
			
			// Takes the pointer's world x and y from the ray origin but keeps the handle's own z.
			Vector3 mousePos = new Vector3(org.x, org.y, transform.position.z);
			
			ropeLine.SetPosition(0,transform.position);
			ropeLine.SetPosition(1,mousePos);
			
			float dist = Vector3.Distance(mousePos,pairedController.transform.position);
			if(dist > maxDistance) {
				// Clamps the target onto a sphere around the paired handle. With maxDistance 10, a
				// pointer 15 units away is pulled back along the same direction to 10 units.
				mousePos = ((mousePos - pairedController.transform.position)/dist)*maxDistance + pairedController.transform.position;
			}
			
			Vector3 deltaDist = mousePos - transform.position;
			
			// The desired velocity is 8 times the offset, minus the current velocity for damping.
			// For example, an offset of 2 at rest gives 16, which becomes an acceleration of 160
			// after ×10.
			Vector3 forceDir = deltaDist.normalized * deltaDist.magnitude * 8f  - rigidbody.velocity;
			
			rigidbody.AddForce(forceDir*10f, ForceMode.Acceleration);
			
			
		}
		
				
	}
	
}
