/*
 * Follows its _hero's x while keeping its own height, stops following once the hero is gone, and
 * destroys itself after one second.
 */
using UnityEngine;

public class CsFX : MonoBehaviour {
	public GameObject _hero;
	
	void Start () {
		Invoke ("DestroyMe", 1.0f);
	}
	
	void Update () {
		if(_hero) {
			transform.position = new Vector2(_hero.transform.position.x, transform.position.y);
		}
	}
	
	void DestroyMe() {
		Destroy (gameObject);
	}
}
