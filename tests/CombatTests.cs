/*
 * Checks arrows in a running arena. A damage-7 arrow placed by the hero is expected to show a 7
 * pop-up and leave the hero at 43 (50 - 7), then be destroyed. An archer's arrow is expected to
 * carry the archer's strength.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	[Fact]
	public void AnArrowHurtsTheHeroItReachesAndIsGone()
	{
		Arena();
		GameObject arrow = (GameObject)Resources.Load("Prefabs/arrow");
		arrow.GetComponent<CsArrow>()._damage = 7;
		arrow.transform.localScale = new Vector2(-0.25f, 0.2f);
		GameObject flying = (GameObject)Object.Instantiate(arrow, new Vector2(0.2f, 0.26f), Quaternion.identity);
		Wait(0.3f);
		Assert.Contains("7", PopUps("damageLabel"));
		Assert.Equal(43, Hero._csChar._hp);
		// Unity's Object bool test turns false once the arrow is destroyed.
		Assert.False(flying);
	}

	[Fact]
	public void AnArchersFirstArrowCarriesItsStrength()
	{
		Arena();
		Wait(6);
		CsCharacter archer = Enemies.First(e => e.GetComponent<CsCharacter>()).GetComponent<CsCharacter>();
		archer._class = 2;
		archer._str = 9;
		archer.EventAttack();
		Assert.Equal(9, GameObject.Find("arrow(Clone)").GetComponent<CsArrow>()._damage);
	}
}
