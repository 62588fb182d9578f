/*
 * On a left button press and release, casts a ray from this object's camera through the cursor and
 * sends OnMouseDown or OnMouseUp to the collider it hits; a receiver is optional.
 */
using UnityEngine;

public class MouseEventWrapper : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				hit.collider.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
		}

		if(Input.GetMouseButtonUp(0)){
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				hit.collider.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}

	}
}
