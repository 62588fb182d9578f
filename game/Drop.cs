using UnityEngine;

/// <summary>
/// On the drop prefab; OnCollideDestroy and the collectors send Despawn to remove the drop.
/// </summary>
public class Drop : MonoBehaviour {
	
	void Despawn() {
		Destroy(gameObject);
	}
}
