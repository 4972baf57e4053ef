/*
 * Shows a prize amount over a target. Appear sets the text, restarts both its own fade and the
 * _coin's fade, and floats the label 0.35 upward at speed 0.03.
 */
using UnityEngine;

public class CsPrizeLabel : MonoBehaviour {
	private TweenAlpha ta;
	public GameObject _coin;
	
	void Start () {
		ta =  GetComponent<TweenAlpha>();
		transform.position = new Vector2(0, 1.5f);
	}

	public void Appear(int prize, GameObject target) {
		GetComponent<UILabel>().text = "" + prize;
		ta.ResetToBeginning();
		ta.PlayForward();
		_coin.GetComponent<TweenAlpha>().ResetToBeginning();
		_coin.GetComponent<TweenAlpha>().PlayForward();
		transform.position = target.transform.position;
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", target.transform.position.x,
			"y", (target.transform.position.y+0.35f),
			"islocal", false,
			"speed", 0.03f
			));
	}
}
