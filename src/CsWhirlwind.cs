using UnityEngine;

/// <summary>
/// The spinning zone around the hero. Enemies take its damage in their own OnTriggerStay2D.
/// </summary>
public class CsWhirlwind : MonoBehaviour
{
	public CsCharacter _csChar;

	public void DestroyMe ()
	{
		Destroy(gameObject);
	}
}
