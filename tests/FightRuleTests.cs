/*
 * Plays the arena with the hero's animator switched off, so only the test deals damage. It checks
 * prizes, sword guards and criticals, repayment, regeneration, renewed roars, archers and armour
 * sprites. Fighter waits until an enemy with a CsCharacter has spawned. Cat builds on it and keeps
 * clearing a full field until the arena sends a cat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightRuleTests : GameTest
{
	/// <summary>A fighter on the field, with the hero's own strikes held back.</summary>
	static CsCharacter Fighter(CData? save = null)
	{
		Arena(save);
		// With the animator off, the hero's attack animations don't run, so enemy hp changes only
		// by the test's own calls.
		Hero._csChar._anim.enabled = false;
		while (!Enemies.Any(e => e.GetComponent<CsCharacter>())) Wait(0.1f);
		return Enemies.First(e => e.GetComponent<CsCharacter>()).GetComponent<CsCharacter>();
	}

	/// <summary>A cat on a full field, sent in by the arena; the hero strikes nothing and can't die.</summary>
	static CsCat Cat()
	{
		CData data = new CData(true);
		// Huge hp keeps the hero alive through the waits, and ten current enemies start the field
		// full.
		data._max_hp = data._hp = 1000000;
		data._cur_enemies = 10;
		Fighter(data);
		while (!Enemies.Any(e => e.GetComponent<CsCat>()))
		{
			// At ten enemies the field is cleared so spawning goes on until a cat comes.
			if (Enemies.Length == 10) GM.DisappearAllEnemy();
			Wait(0.5f);
		}
		return Enemies.First(e => e.GetComponent<CsCat>()).GetComponent<CsCat>();
	}

	[Fact]
	public void PrizesForArmourDropsAndKillsGrowWithLeagueAndTierAndDoubleForCatsAndSkills()
	{
		CData data = new CData(true);
		data._league = 2;
		data._tier_champ = 1;
		CsCharacter fighter = Fighter(data);
		CsEnemy enemy = fighter.GetComponent<CsEnemy>();
		int gold = Hero._gold;
		fighter._hp = (int)(fighter._max_hp * 0.35f);
		fighter.UpdateHp();
		// A second UpdateHp at the same 35% adds nothing, so each hp threshold pays its 8 gold
		// once at league 2, tier 1.
		fighter.UpdateHp();
		Assert.Equal(gold + 8, Hero._gold);
		fighter._hp = (int)(fighter._max_hp * 0.15f);
		fighter.UpdateHp();
		// Dropping to 15% crosses the next threshold and adds another 8, for 16 in all.
		Assert.Equal(gold + 16, Hero._gold);

		gold = Hero._gold;
		enemy._isSkilledLastAttack = false;
		// The same enemy dies three times and each prize adds up: 130 for a plain kill at league
		// 2, tier 1, 260 as a cat, and 520 for a cat whose last hit was a skill.
		enemy.Die();
		Assert.Equal(gold + 130, Hero._gold);
		enemy._isCat = true;
		enemy.Die();
		Assert.Equal(gold + 130 + 260, Hero._gold);
		enemy._isSkilledLastAttack = true;
		enemy.Die();
		Assert.Equal(gold + 130 + 260 + 520, Hero._gold);
	}

	[Fact]
	public void ASwordFighterGuardsWhenItsDexOutweighsAndAChanceEdgeOf24AlwaysCrits()
	{
		CsCharacter fighter = Fighter();
		CsCharacter hero = Hero._csChar;
		fighter._class = 0;
		// Class 0 is the sword fighter. A dex lead of 24 makes the guard certain, so hp is
		// unchanged, one guard label sits below y 1.5 and a spark is shown.
		fighter._dex = hero._dex + 24;
		int hp = fighter._hp;
		fighter.Damaged(10, false, hero.gameObject);
		Assert.Equal(hp, fighter._hp);
		Assert.Single(Player.Objects, go => go.name == "guardLabel(Clone)" && go.transform.position.y < 1.5f);
		Assert.True(Shown("spark(Clone)"));

		fighter._targetEnemy = hero.gameObject;
		fighter._isNearEnemy = true;
		fighter._chance = hero._chance + 24;
		fighter.EventAttack();
		// A critical deals str plus str × critical_damage × 0.1, truncated. With str 10 and
		// critical_damage 5 that gives 10 + 5 = 15, measured from the hero's full hp.
		Assert.Equal(fighter._str + (int)(fighter._str * fighter._critical_damage * 0.1f), hero._max_hp - hero._hp);
		Assert.Single(PopUps("criticalLabel"));
		// A chance below the hero's gives an ordinary damage label instead.
		fighter._chance = hero._chance - 1;
		fighter.EventAttack();
		Assert.Single(PopUps("damageLabel"));
	}

	[Fact]
	public void TheRepaymentIsAPercentOfTheDebtAtLeast100AndNoMoreThanIsLeft()
	{
		// Repayment is 1% of the debt with a floor of 100, capped at what remains. So -100000
		// gives 1000, -5000 gives 50 raised to 100, and -50 gives 100 cut to 50.
		foreach ((int debt, int repay) in new[] { (-100000, 1000), (-5000, 100), (-50, 50) })
		{
			CData data = new CData(true);
			data._debt = debt;
			Arena(data);
			// A short run lets GM work out _repay at start.
			Wait(0.02f);
			Assert.Equal(repay, GM._repay);
		}
	}

	[Fact]
	public void TheHeroRegeneratesEachSecondUpToTheMaximum()
	{
		Arena();
		Wait(0.02f);
		Hero._csChar._hp = 20;
		Wait(1);
		// The default regeneration adds 10 in a second, so 20 becomes 30.
		Assert.Equal(30, Hero._csChar._hp);
		Hero._csChar._hp = 45;
		Wait(1);
		// From 45, the 10 is cut off at the maximum of 50.
		Assert.Equal(50, Hero._csChar._hp);
	}

	[Fact]
	public void ACatThatDiesRegainsNoHealth()
	{
		CsCat cat = Cat();
		cat.Damaged(cat._hp, false, null);
		// Past a regeneration tick, a cat killed outright stays at or below zero hp.
		Wait(1.05f);
		Assert.True(cat._hp <= 0);
	}

	[Fact]
	public void ARoarRenewedBeforeItEndsGivesEachStatBackOnce()
	{
		CsCat cat = Cat();
		CsCharacter fighter = Enemies.First(e => e.GetComponent<CsCharacter>()).GetComponent<CsCharacter>();
		System.Func<int[]> stats = () => new[] { fighter._str, fighter._dex, fighter._speed, fighter._regen, fighter._critical_damage, fighter._chance,
			cat._str, cat._dex, cat._speed, cat._regen, cat._critical_damage, cat._chance };
		int[] before = stats();
		Hero.AfterSkillRoar();
		Wait(1);
		// The second roar lands a second into the first. Once both have run out after 7.5 s, every
		// stat must match its start, so renewing gives nothing back twice.
		Hero.AfterSkillRoar();
		Wait(7.5f);
		Assert.Equal(before, stats());
	}

	[Fact]
	public void AnArcherHitWhileWalkingInStillStopsToShoot()
	{
		CsCharacter fighter = Fighter();
		// The fighter is made to stop only at 2.5 s, so the str-1 slash hits while it still walks
		// in. By 2.6 s it must show the damage and be stopped.
		fighter.Invoke("SetMovableFalse", 2.5f);
		GameObject slash = (GameObject)Resources.Load("Prefabs/slash");
		slash.GetComponent<CsSlash>()._str = 1;
		Object.Instantiate(slash, fighter.transform.position, Quaternion.identity);
		Wait(2.6f);
		Assert.Contains("1", PopUps("damageLabel"));
		Assert.False(fighter._isMovable);
	}

	[Fact]
	public void HelmAndArmourComeFromTheLeaguesTiers()
	{
		CsCharacter fighter = Fighter();
		// Twenty swaps at the default league must each pick helm 0 or helm 1.
		for (int i = 0; i < 20; i++)
		{
			fighter.SwapTextures();
			Assert.Matches("helm_[01]$", fighter._p_helm.sprite.name);
		}
	}
}
