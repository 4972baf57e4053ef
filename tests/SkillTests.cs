/*
 * Places skill prefabs by hand in the arena and checks their damage, the skill-hit flag on the
 * enemy and when the objects vanish. Fields are set on the loaded prefab before Instantiate so
 * each clone carries them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
	/// <summary>An enemy on the field, with the hero's own strikes held back.</summary>
	static GameObject Enemy()
	{
		Arena();
		Hero._csChar._anim.enabled = false;
		// Six seconds gives the arena time to spawn a fighter.
		Wait(6);
		return Enemies.First(e => e.GetComponent<CsCharacter>());
	}

	[Fact]
	public void SpearAndThunderboltDealTheirShareOfStrAsSkillHits()
	{
		GameObject enemy = Enemy();
		GameObject spear = (GameObject)Resources.Load("Skills/spear");
		spear.GetComponent<CsSkillSpear>()._csChar = Hero._csChar;
		// A negative x scale turns the spear toward the enemy, which stands 0.15 to its left. Its
		// share of the hero's str shows as 13.
		spear.transform.localScale = new Vector2(-0.2f, 0.2f);
		Object.Instantiate(spear, enemy.transform.position + new Vector3(0.15f, 0), Quaternion.identity);
		Wait(0.2f);
		Assert.Contains("13", PopUps("damageLabel"));
		Assert.True(enemy.GetComponent<CsEnemy>()._isSkilledLastAttack);

		GameObject thunder = (GameObject)Resources.Load("Skills/thunderbolt");
		thunder.GetComponent<CsThunderbolt>()._csChar = Hero._csChar;
		Object.Instantiate(thunder, new Vector2(enemy.transform.position.x, 0.186f), Quaternion.identity);
		Wait(0.5f);
		// The thunderbolt hits once for 25 and is gone by 1.1 s.
		Assert.Single(PopUps("damageLabel"), "25");
		Wait(0.6f);
		Assert.False(Shown("thunderbolt(Clone)"));
	}

	[Fact]
	public void SpearFliesOnAndIsGonePastTheEdge()
	{
		Arena();
		GameObject spear = (GameObject)Resources.Load("Skills/spear");
		spear.GetComponent<CsSkillSpear>()._csChar = Hero._csChar;
		spear.transform.localScale = new Vector2(0.2f, 0.2f);
		GameObject flying = (GameObject)Object.Instantiate(spear, new Vector2(0, 0.25f), Quaternion.identity);
		Wait(0.25f);
		// A positive scale sends it right, past x 0.2 within 0.25 s.
		Assert.True(flying.transform.position.x > 0.2f);
		Wait(0.5f);
		// By 0.75 s it has been destroyed, so the Unity object reads as false.
		Assert.False(flying);
	}
}
