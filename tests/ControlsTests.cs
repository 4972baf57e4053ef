/*
 * Checks the arena controls: league changes and their gold cost, the enemy count limits, stat
 * purchases with rising prices and caps, the eight skills and their cooldown, items dropped by
 * GM.Acclamation, and the pause panel with its return to the title. Most tests start through
 * RichArena, so gold never limits them unless a test sets it lower. The stat tests use 900 gold
 * and int.MaxValue, so exact prices can be read off the remaining gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests : GameTest
{
	/// <summary>
	/// Starts the arena with the given gold and waits one short step, so the labels are set before
	/// the first tap.
	/// </summary>
	static void RichArena(int gold = 100000)
	{
		CData data = new CData(true);
		data._gold = gold;
		Arena(data);
		Wait(0.02f);
	}

	[Fact]
	public void LeaguesCostGoldToChangeAndPastTheLastOneChampionTiersRise()
	{
		RichArena();
		Tap("btn_league_up");
		Assert.Equal("CITY league", Text("label_league"));
		Assert.Equal(100000 - 30, Hero._gold);
		Assert.False(Shown("prohibit_leagueDown"));
		// These seven taps plus the one above make eight steps up from the starting league. That
		// is expected to pass the last named league into a numbered champion tier.
		for (int league = 2; league <= 8; league++) Tap("btn_league_up");
		Assert.Equal("CHAMPIONS 1 league", Text("label_league"));
		int gold = Hero._gold;
		Tap("btn_league_down");
		Assert.Equal("CHAMPIONS league", Text("label_league"));
		// Stepping down from CHAMPIONS 1 is expected to cost 7 * 30 * 7 = 1470 gold, against 30
		// for the first step up.
		Assert.Equal(gold - 7 * 30 * 7, Hero._gold);
		Tap("btn_league_down");
		Assert.Equal("DIAMOND league", Text("label_league"));
	}

	[Fact]
	public void TheLeagueStopsAtVillageAndAChangeClearsTheField()
	{
		RichArena();
		Tap("btn_league_down");
		Assert.Equal("VILLAGE league", Text("label_league"));
		Assert.True(Shown("prohibit_leagueDown"));
		while (Enemies.Length == 0) Wait(0.1f);
		Tap("btn_league_up");
		// A league change is expected to clear every enemy at once.
		Assert.Empty(Enemies);
	}

	[Fact]
	public void TheEnemyCountGoesFromOneToTen()
	{
		Arena();
		// Nine taps take the count from 1 to 10, the cap. The twelve decrease taps below try to
		// pass 1 and are expected to stop there.
		for (int i = 0; i < 9; i++) Tap("btn_increaseenemy");
		Assert.Equal("vs 10", Text("label_enemies"));
		Assert.True(Shown("prohibit_increase"));
		for (int i = 0; i < 12; i++) Tap("btn_decreaseenemy");
		Assert.Equal("vs 1", Text("label_enemies"));
		Assert.True(Shown("prohibit_decrease") && !Shown("prohibit_increase"));
	}

	[Fact]
	public void EachStatButtonRaisesItsStatAndItsPriceByATenthWhileAffordablePricesShowGreen()
	{
		// With 900 gold, seven stats at 100 each leave 200, so the max hp price shows green.
		// Buying max hp leaves 100, which is below the new 110 strength price. That strength tap
		// is therefore refused and its price turns grey.
		RichArena(900);
		foreach (string stat in new[] { "regen", "str", "dex", "chance", "critical_damage", "speed", "charisma" })
		{
			Tap("btn_" + stat);
			Assert.Equal("11", Text("hud_" + stat));
			Assert.Equal("+ 110", Text("btn_" + stat));
		}
		Assert.Equal(200, Hero._gold);
		Assert.Equal(Color.green, Get<UILabel>("btn_maxhp").color);
		Tap("btn_maxhp");
		// One max hp purchase is expected to add 10, from 50 to 60.
		Assert.Equal("60", Text("hud_maxhp"));
		Tap("btn_str");
		Assert.Equal("11", Text("hud_str"));
		Assert.Equal(Color.grey, Get<UILabel>("btn_str").color);
		Assert.Equal(100, Hero._gold);
	}

	[Fact]
	public void PricesGrowByATenthTruncatedAndStatsStopAtTheirCaps()
	{
		CData data = new CData(true);
		data._gold = int.MaxValue;
		data._str = 179;
		data._max_hp = 1800;
		Arena(data);
		Wait(0.02f);
		// A stat already at its cap shows "max" in place of a price.
		Assert.Equal("max", Text("btn_maxhp"));
		int price = Hero._str_price;
		Tap("btn_str");
		Assert.Equal("max", Text("btn_str"));
		// Only the tap that reaches the cap of 180 is expected to take gold; the taps after it are
		// free no-ops.
		Assert.Equal(int.MaxValue - price, Hero._gold);
		Tap("btn_str");
		Tap("btn_maxhp");
		Assert.Equal(int.MaxValue - price, Hero._gold);
		Assert.Equal(180, Hero._csChar._str);
		Tap("btn_dex");
		Tap("btn_dex");
		Tap("btn_dex");
		// Three dex purchases raise the price 100, 110, 121 and then 133, since 133.1 is
		// truncated.
		Assert.Equal("+ 133", Text("btn_dex"));
	}

	[Fact]
	public void EachSkillButtonBuysItsSkillThenCastsIt()
	{
		RichArena();
		for (int i = 0; i < 8; i++) Tap("btn_skill" + i);
		// Buying all eight skills is expected to cost 36000 in total and hide every price label.
		Assert.Equal(100000 - 36000, Hero._gold);
		Assert.All(Hero._skill_price_label, label => Assert.False(label.enabled));
		Assert.Equal("icon_smite", Get<UISprite>("btn_skill7").spriteName);
		while (Enemies.Length < 2) Wait(0.5f);
		CsCharacter hero = Hero._csChar;

		hero._hp = 20;
		Tap("btn_skill0");
		// The heal skill is expected to add 10 hp, from 20 to 30.
		Assert.Equal(30, hero._hp);
		Assert.True(Shown("heal(Clone)"));

		Tap("btn_skill1");
		Wait(0.35f);
		Assert.True(Shown("spear(Clone)"));

		Tap("btn_skill2");
		Assert.True(Hero._isCharging);
		Wait(1.05f);
		Assert.True(Shown("charge(Clone)"));
		Assert.False(Hero._isCharging);

		Tap("btn_skill3");
		Wait(0.35f);
		Assert.True(Shown("thunderbolt(Clone)"));

		Tap("btn_skill4");
		Wait(0.35f);
		GameObject[] debuffs = Player.Objects.Where(go => go.name == "debuff(Clone)").ToArray();
		Assert.Equal(Enemies.Length, debuffs.Length);
		Assert.All(debuffs, debuff => Assert.Contains(debuff.transform.parent.gameObject, Enemies));

		Tap("btn_skill5");
		Assert.True(Shown("hero/whirlwind(Clone)"));
		// Whirlwind is expected to turn the hero's animator off.
		Assert.False(hero._anim.enabled);

		int str = hero._str;
		Tap("btn_skill6");
		Assert.False(Shown("hero/whirlwind(Clone)"));
		// The buff is expected to add half the strength, truncated, so 11 becomes 16. It is
		// expected to wear off within 9.1 seconds.
		Assert.Equal(str + (int)(str * 0.5f), hero._str);
		Wait(9.1f);
		Assert.Equal(str, hero._str);

		Tap("btn_skill7");
		Wait(0.35f);
		Assert.True(Shown("smite(Clone)"));
	}

	[Fact]
	public void ACoolingSkillRefusesUntilItsCooltimeHasPassed()
	{
		RichArena();
		Tap("btn_skill1");
		Tap("btn_skill1");
		Wait(0.3f);
		Tap("btn_skill1");
		Wait(0.4f);
		// The second tap and the tap 0.3 seconds later are both expected to be refused, leaving a
		// single spear. About 5.1 seconds after the first cast the button is expected to be
		// enabled again.
		Assert.Single(Player.Objects, go => go.name == "spear(Clone)");
		Assert.False(Get<UIButton>("btn_skill1").enabled);
		Wait(4.4f);
		Assert.True(Get<UIButton>("btn_skill1").enabled);
		Tap("btn_skill1");
		Wait(0.35f);
		Assert.True(Shown("spear(Clone)"));
	}

	[Fact]
	public void AcclamationDropsItemsThatPayCoolDownRaiseAStatOrHealWhenPickedUp()
	{
		RichArena();
		CsCharacter hero = Hero._csChar;
		foreach (string kind in new[] { "diamond", "rose", "potion", "mushroom" })
		{
			while (!Shown("item_" + kind + "(Clone)")) GM.Acclamation();
			Assert.True(Shown("shadow(Clone)") && Shown("bravo(Clone)"));
			// Max hp counts a tenth in this sum, so a potion that adds 10 max hp counts as one
			// point, like any other stat.
			int gold = Hero._gold, stats = hero._max_hp / 10 + hero._str + hero._dex + hero._chance + hero._critical_damage + hero._regen + hero._speed + hero._charisma;
			hero._hp = 20;
			GameObject item = GameObject.Find("item_" + kind + "(Clone)");
			// Moving the hero onto the item is expected to pick it up within 0.05 seconds.
			hero.transform.position = item.transform.position;
			Wait(0.05f);
			Assert.False(item);
			if (kind == "diamond") Assert.Equal(gold + GM._repay, Hero._gold);
			if (kind == "rose") Assert.Equal(Hero._skill_cooltime, Hero._skill_time_later);
			if (kind == "potion") Assert.Equal(stats + 1, hero._max_hp / 10 + hero._str + hero._dex + hero._chance + hero._critical_damage + hero._regen + hero._speed + hero._charisma);
			if (kind == "mushroom") Assert.Equal(hero._max_hp, hero._hp);
		}
	}

	[Fact]
	public void PauseResumeSoundAndBackToTheTitleWithASave()
	{
		Arena();
		Wait(0.02f);
		Tap("btn_pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, GameObject.Find("panel_pause").transform.position.x);
		Tap("panel_pause/btn_musicOn");
		// Turning music off is expected to silence every music source and to save the music
		// setting as 0.
		Assert.All(GM._am._musics, source => Assert.Equal(0, source.volume));
		Tap("btn_resume");
		Assert.Equal(1, Time.timeScale);
		// Resuming is expected to move the pause panel to x 2.
		Assert.Equal(2, GameObject.Find("panel_pause").transform.position.x);
		Hero._gold = 4321;
		Tap("btn_gomain");
		Assert.Equal("MainScene", Player.Scene);
		// Going back to the title is expected to save the current gold into CsDefines.data.
		Assert.Equal(4321, CsDefines.data._gold);
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.True(Shown("load_label"));
	}
}
