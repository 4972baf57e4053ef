/*
 * Drifts a cloud left at _speed units per second from a random start, and wraps it from x below
 * -1.3 back to 1.5.
 */
using UnityEngine;

public class CsCloud : MonoBehaviour {
	public float _speed;
	public float _minY;
	public float _MaxY;

	void Start () {
		transform.position = new Vector2(Random.Range (-1.2f, 1.4f), Random.Range (_minY, _MaxY));
	}

	void Update () {
		transform.Translate(Vector3.left*Time.deltaTime*_speed);
		if(transform.position.x < -1.3f)
			transform.position = new Vector2(1.5f, transform.position.y);
	}

}
