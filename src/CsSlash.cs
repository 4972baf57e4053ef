/*
 * A slash effect that fades to transparent and destroys itself after 0.13 seconds.
 */
using UnityEngine;

public class CsSlash : MonoBehaviour {
	public int _str, _chance, _critical_damage;

	void Start () {
		Invoke("DestroyMe", 0.13f);
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.13f));
	}
	void DestroyMe() {
		Destroy(gameObject);
	}
}
