/*
 * A pickup that bounces down to y 0.22. When an object tagged hero touches it, it pays the hero's
 * game manager its _repay amount through Prize, spawns a diamond effect that follows the hero,
 * punches the gold HUD, and removes itself and its shadow.
 */
using UnityEngine;

public class CsItemDiamond : MonoBehaviour {
	private GameObject	_hero;
	public GameObject _shadow;

	void Start() {
		iTween.MoveTo(gameObject, iTween.Hash("y", (0.22f), "easeType", "easeOutBounce", "time", (2.4f)));
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag("hero")) {
			col.GetComponent<CsHero>().UpdateGoldLabel();

			//prize
			col.GetComponent<CsHero>()._gm.Prize(col.GetComponent<CsHero>()._gm._repay, gameObject);

			//make fx
			GameObject cash = Resources.Load("Skills/fx_diamond") as GameObject;
			Vector2 pos = new Vector2(col.transform.position.x, 0.1832158f);
			_hero = col.gameObject;
			cash.GetComponent<CsFX>()._hero = _hero;
			Instantiate(cash, pos, Quaternion.identity);	

			//punch
			iTween.PunchPosition(GameObject.Find("hud_gold"), iTween.Hash("y", 0.05f, "time", 1.0f));		
			
			_shadow.GetComponent<CsDestroy>().DestroyMe();
			DestroyMe();
		}
	}
	
	void DestroyMe() {
		Destroy (gameObject);
	}

}
