using UnityEngine;

public class GetParentColor : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Re-copied each frame so the tint tracks any change on the parent.
		if(transform.parent) 
        {
			renderer.material.SetColor("_TintColor", transform.parent.renderer.material.GetColor("_TintColor"));
		}
    }
}
