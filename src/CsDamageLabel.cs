/*
 * Shows a damage number over a target. Appear uses the tween cached in Start, restarts the fade,
 * and floats the label 0.25 up from the target at speed 0.05.
 */
using UnityEngine;

public class CsDamageLabel : MonoBehaviour {
	private TweenAlpha ta;
	
	void Start () {
		ta =  GetComponent<TweenAlpha>();
		transform.position = new Vector2(0, 1.5f);
	}

	public void Appear(int damage, GameObject target) {
		GetComponent<UILabel>().text = "" + damage;
		ta.ResetToBeginning();
		ta.PlayForward();
		transform.position = target.transform.position;
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", target.transform.position.x,
			"y", (target.transform.position.y+0.25f),
			"islocal", false,
			"speed", 0.05f
			));
	}
}
