using UnityEngine;

/// <summary>
/// The thunderbolt strike. Every enemy it touches is hit once; it is gone after a second.
/// </summary>
public class CsThunderbolt : MonoBehaviour
{
	public CsCharacter _csChar;

	void Start ()
	{
		Invoke("DestroyMe", 1f);
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.CompareTag("enemy"))
			CsSkillSpear.Hit(col.gameObject, Mathf.CeilToInt(_csChar._str * CsDefines.thunder_percent), _csChar);
	}

	void DestroyMe ()
	{
		Destroy(gameObject);
	}
}
