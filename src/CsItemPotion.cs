/*
 * A pickup that bounces down to y 0.22. On contact with the hero it raises one randomly chosen
 * stat and punches that stat's HUD entry. It then refreshes the stat labels, shows an effect that
 * follows the hero, and removes itself and its shadow.
 */
using UnityEngine;

public class CsItemPotion : MonoBehaviour {
	private GameObject	_hero;
	public GameObject _shadow;
	
	void Start() {
		iTween.MoveTo(gameObject, iTween.Hash("y", (0.22f), "easeType", "easeOutBounce", "time", (2.4f)));
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag("hero")) {

			// Integer Random.Range excludes its upper bound, so status_num is 0 to 7, one per case
			// with equal odds. For example, a roll of 3 adds 1 to _chance and punches hud_chance.
			int status_num = Random.Range(0, 8);
			switch(status_num) {
			// Max hp gains 10 while every other stat gains 1; current hp is left as it is.
			case 0: //max hp	
				col.GetComponent<CsCharacter>()._max_hp += 10;
				iTween.PunchPosition(GameObject.Find("hud_maxhp"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 1: //str
				col.GetComponent<CsCharacter>()._str += 1;
				iTween.PunchPosition(GameObject.Find("hud_str"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 2: //dex
				col.GetComponent<CsCharacter>()._dex += 1;
				iTween.PunchPosition(GameObject.Find("hud_dex"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 3: //chance
				col.GetComponent<CsCharacter>()._chance += 1;
				iTween.PunchPosition(GameObject.Find("hud_chance"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 4: //critical damage
				col.GetComponent<CsCharacter>()._critical_damage += 1;
				iTween.PunchPosition(GameObject.Find("hud_critical_damage"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 5: //regen
				col.GetComponent<CsCharacter>()._regen += 1;
				iTween.PunchPosition(GameObject.Find("hud_regen"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 6: //speed
				col.GetComponent<CsCharacter>()._speed += 1;
				iTween.PunchPosition(GameObject.Find("hud_speed"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			case 7: //charisma
				col.GetComponent<CsCharacter>()._charisma += 1;
				iTween.PunchPosition(GameObject.Find("hud_charisma"), iTween.Hash("y", 0.05f, "time", 1.0f));		
				break;
			}
			
			col.GetComponent<CsHero>().UpdateStatLabel();
			
			//make fx
			GameObject fx_potion = Resources.Load("Skills/fx_potion") as GameObject;
			Vector2 pos = new Vector2(col.transform.position.x, 0.1832158f);
			_hero = col.gameObject;
			fx_potion.GetComponent<CsFX>()._hero = _hero;
			Instantiate(fx_potion, pos, Quaternion.identity);	
		
			_shadow.GetComponent<CsDestroy>().DestroyMe();
			DestroyMe();
		}
	}
	
	void DestroyMe()
	{
		Destroy (gameObject);
	}
}
