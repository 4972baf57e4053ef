/*
 * Shows a critical-hit number over a target: Appear sets the text, restarts the fade tween from
 * its start, and floats the label 0.25 upward at speed 0.06.
 */
using UnityEngine;

public class CsCriticalLabel : MonoBehaviour {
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
			"speed", 0.06f
			));
	}
}
