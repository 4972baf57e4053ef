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
		Fly(this, _speed);
	}

	/// <summary>
	/// Moves a missile the way its x scale faces; past the arena's edge it is gone.
	/// </summary>
	public static void Fly (MonoBehaviour missile, float speed)
	{
		missile.transform.Translate(Vector3.right * Mathf.Sign(missile.transform.localScale.x) * Time.deltaTime * speed);
		if(Mathf.Abs(missile.transform.position.x) > 0.7f)
			Destroy(missile.gameObject);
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
