/*
 * Destroys its own object now or after t seconds, and can give it a vertical punch shake.
 */
using UnityEngine;

public class CsDestroy : MonoBehaviour {	
	public void DestroyMe() {
		Destroy (gameObject);
	}
	
	public void DestroyMe(float t) {
		Invoke("DestroyMe", t); 
	}
	
	public void ITweenPunchMe() {
		iTween.PunchPosition(gameObject, iTween.Hash("y", 0.15f, "time", 1.0f));		
	}
}
