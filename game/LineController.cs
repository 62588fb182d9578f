/*
 * Pairs the two child handles' HandleControllers in Start, giving each the other and the shared
 * maxLength. Every frame it then stretches, centres and rotates the Segment child between them.
 */
using UnityEngine;

public class LineController : MonoBehaviour {
	
	Transform handle1;
	Transform handle2;
	Transform segment;
	
	public float maxLength = 10f;
	
	HandleController handleController1;
	HandleController handleController2;
	
	
	// Use this for initialization
	void Start () {
		handle1 = transform.FindChild("Handle1");
		handle2 = transform.FindChild("Handle2");
		segment = transform.FindChild("Segment");
		
		handleController1 = handle1.GetComponent<HandleController>();
		handleController2 = handle2.GetComponent<HandleController>();
		
		handleController1.pairedController = handleController2;
		handleController2.pairedController = handleController1;
		
		handleController1.maxDistance = maxLength;
		handleController2.maxDistance = maxLength;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 delta = handle1.position - handle2.position;
		float len = delta.magnitude;
		
		// handle1 − delta/2 is the midpoint of the two handles.
		Vector3 center = delta * -0.5f + handle1.position;
		
		segment.position = center;
		// The x scale equals the handle distance; the y and z scales are fixed.
		segment.localScale = new Vector3(len,4f,1f);
		
		// The angle around z follows the direction from handle2 to handle1.
		float angle = Mathf.Atan2(delta.y,delta.x) * Mathf.Rad2Deg;
		segment.eulerAngles = new Vector3(0,0,angle);
		
	}
}
