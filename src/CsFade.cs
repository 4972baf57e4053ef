/*
 * Places the fade object at the world origin as soon as it wakes.
 */
using UnityEngine;

public class CsFade : MonoBehaviour {
	void Awake () {
		transform.position = new Vector2(0, 0f);
	}

	void DestroyMe() {
		Destroy (gameObject);		
	}
}
