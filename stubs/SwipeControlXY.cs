// Stand-in for SwipeControlXY, a third-party swipe control. While the left button is held after a
// press inside activeArea, currentValue moves by the drag in pixels over pxDistBetweenValues (a drag
// to the left moves it right; an axis whose step is 0 stays); smoothValue eases toward it.
using UnityEngine;

public class SwipeControlXY : MonoBehaviour {
	public Rect activeArea;
	public Vector2 pxDistBetweenValues;
	public Vector2 currentValue;
	public Vector2 smoothValue;
	public float smoothSpeed = 10f;

	bool swiping;
	Vector3 lastPosition;

	void Update() {
		Vector3 position = Input.mousePosition;
		if(Input.GetMouseButtonDown(0)) {
			swiping = activeArea.Contains(position);
		} else if(swiping && Input.GetMouseButton(0)) {
			if(pxDistBetweenValues.x != 0) currentValue.x += (lastPosition.x - position.x) / pxDistBetweenValues.x;
			if(pxDistBetweenValues.y != 0) currentValue.y += (lastPosition.y - position.y) / pxDistBetweenValues.y;
		}
		lastPosition = position;
		smoothValue = Vector2.Lerp(smoothValue, currentValue, Time.deltaTime * smoothSpeed);
	}
}
