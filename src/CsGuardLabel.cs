/*
 * Floats a guard indicator above a target. Appear restarts the fade tween and moves the label from
 * the target 0.25 upward at speed 0.04, without changing any text.
 */
using UnityEngine;

public class CsGuardLabel : MonoBehaviour {
	private TweenAlpha ta;
	
	void Start () {
		ta =  GetComponent<TweenAlpha>();
		transform.position = new Vector2(0, 1.5f);
	}

	public void Appear(GameObject target) {
		ta.ResetToBeginning();
		ta.PlayForward();
		transform.position = target.transform.position;
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", target.transform.position.x,
			"y", (target.transform.position.y + 0.25f),
			"islocal", false,
			"speed", 0.04f
			));
	}
}
