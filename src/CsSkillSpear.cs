using UnityEngine;

/// <summary>
/// The spear skill's missile. It flies the way its x scale faces and hurts every enemy it passes.
/// </summary>
public class CsSkillSpear : MonoBehaviour
{
	public CsCharacter _csChar;
	public float _speed = 1.2f;

	void Update ()
	{
		CsArrow.Fly(this, _speed);
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.CompareTag("enemy"))
			CsSkillSpear.Hit(col.gameObject, Mathf.CeilToInt(_csChar._str * CsDefines.spear_percet), _csChar);
	}

	/// <summary>
	/// A skill hit: the kill prize counts it as skilled, then the enemy takes the damage.
	/// </summary>
	public static void Hit (GameObject enemy, int damage, CsCharacter hero)
	{
		enemy.GetComponent<CsEnemy>()._isSkilledLastAttack = true;
		if(enemy.GetComponent<CsCat>())
			enemy.GetComponent<CsCat>().Damaged(damage, false, hero.gameObject);
		else
			enemy.GetComponent<CsCharacter>().Damaged(damage, false, hero.gameObject);
	}
}
