/*
 * A pickup that bounces down to y 0.22. On contact with the hero it restores hp to the maximum,
 * refreshes the hp display, and shows a heal effect that follows the hero.
 */
using UnityEngine;

public class CsItemMushroom : MonoBehaviour {
	private GameObject	_hero;
	public GameObject _shadow;
	
	void Start() {
		iTween.MoveTo(gameObject, iTween.Hash("y", (0.22f), "easeType", "easeOutBounce", "time", (2.4f)));
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag("hero")) {
			CsCharacter status = col.GetComponent<CsCharacter>();

			//heal
			status._hp = status._max_hp;
			status.UpdateHp();

			//make fx
			GameObject f_heal = Resources.Load("Skills/heal") as GameObject;
			Vector2 pos = new Vector2(col.transform.position.x, 0.1832158f);
			_hero = col.gameObject;
			f_heal.GetComponent<CsFX>()._hero = _hero;
			Instantiate(f_heal, pos, Quaternion.identity);	

			// The shadow is a separate object, so it is destroyed explicitly along with the item.
			_shadow.GetComponent<CsDestroy>().DestroyMe();
			DestroyMe();
		}
	}
	
	void DestroyMe() {
		Destroy (gameObject);
	}
}
