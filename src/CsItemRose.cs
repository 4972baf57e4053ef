/*
 * A pickup that bounces down to y 0.22. On contact with the hero it calls the hero's Cooldown with
 * 120, shows a rose effect that follows the hero, and removes itself and its shadow.
 */
using UnityEngine;

public class CsItemRose : MonoBehaviour {
	private GameObject	_hero;
	public GameObject _shadow;
	
	void Start() {
		iTween.MoveTo(gameObject, iTween.Hash("y", (0.22f), "easeType", "easeOutBounce", "time", (2.4f)));
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag("hero")) {
			col.GetComponent<CsHero>().Cooldown(120);

			//make fx
			GameObject f_rose = Resources.Load("Skills/fx_rose") as GameObject;
			Vector2 pos = new Vector2(col.transform.position.x, 0.1832158f);
			_hero = col.gameObject;
			f_rose.GetComponent<CsFX>()._hero = _hero;
			Instantiate(f_rose, pos, Quaternion.identity);	

			_shadow.GetComponent<CsDestroy>().DestroyMe();
			DestroyMe();
		}
	}
	
	void DestroyMe() {
		Destroy (gameObject);
	}
}
