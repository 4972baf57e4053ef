using UnityEngine;

/// <summary>
/// An archer's arrow. It flies the way its x scale faces and hurts the hero it reaches.
/// </summary>
public class CsArrow : MonoBehaviour
{
	public int _damage;
	public float _speed = 0.6f;

	void Update ()
	{
		transform.Translate(Vector3.right * Mathf.Sign(transform.localScale.x) * Time.deltaTime * _speed);
		// Gone past the arena's edge.
		if(Mathf.Abs(transform.position.x) > 0.7f)
			Destroy(gameObject);
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.CompareTag("hero"))
		{
			col.GetComponent<CsCharacter>().Damaged(_damage, false, null);
			Destroy(gameObject);
		}
	}
}
