/*
 * Plays whole scenes and checks the results: continuing a saved hero, the Korean first-run
 * tutorial, enemy entry, targeting and prizes, steering, periodic debt repayment, retiring, and
 * the two ways a game can end. Each test builds a starting CData if it needs one and starts play
 * through Launch or Arena. It then mixes Tap, Player.Touch and Wait calls with assertions on label
 * text, object positions and the static state in Hero, GM and CsDefines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : GameTest
{
	[Fact]
	public void ContinueLoadsTheSavedHeroGoldDebtAndLeague()
	{
		CData data = new CData(true);
		data._max_hp = 80;
		data._str = 12;
		data._gold = 1234;
		data._debt = -500;
		data._league = 2;
		Save(data);
		PlayerPrefs.SetInt("isAlready", 1);
		Launch("MainScene");
		Tap("load_label");
		Wait(2.2f);
		Assert.Equal("GameScene", Player.Scene);
		Assert.Equal("80", Text("hud_maxhp"));
		Assert.Equal("12", Text("hud_str"));
		// The expected price follows ControlsTests, where stat 10 costs 100 and each level costs a
		// tenth more. Level 11 costs 110 and level 12 costs 121, so strength 12 shows "+ 121".
		Assert.Equal("+ 121", Text("btn_str"));
		// The debt is kept as a negative number and shown with its sign.
		Assert.Equal("-500", Text("hud_debt"));
		Assert.Equal("BRONZE league", Text("label_league"));
		Assert.Equal("1234", Text("hud_gold"));
	}

	[Fact]
	public void TheFirstRunTutorialPausesWalksNinePagesThenOpensTheInfoPanel()
	{
		// The language is set before Launch, so the tutorial and info texts below are expected in
		// Korean.
		CsDefines.language = CsDefines.LANGUAGE.Korean;
		Launch("GameScene");
		Wait(1.3f);
		// Time is expected to stop for the tutorial even though panel_pause stays hidden.
		Assert.Equal(0, Time.timeScale);
		Assert.False(Shown("panel_pause"));
		Assert.Equal("게임 방법", Text("lbl_tutorial(Clone)"));
		Tap("bg_tutorial(Clone)");
		// On page two only hud_gold is expected at depth 10001. On page three the clock is
		// expected at sorting order 10000 on layer 5, which is Unity's built-in UI layer, and
		// hud_gold is expected off 10001 again.
		Assert.Equal(10001, Get<UILabel>("hud_gold").depth);
		Tap("bg_tutorial(Clone)");
		Assert.Equal(10000, Get<SpriteRenderer>("clock").sortingOrder);
		Assert.Equal(5, GameObject.Find("clock").layer);
		Assert.NotEqual(10001, Get<UILabel>("hud_gold").depth);
		// Two taps have already been made, so these six bring the count to eight and leave page
		// nine showing. The next tap closes the tutorial.
		for (int page = 3; page < 9; page++) Tap("bg_tutorial(Clone)");
		Assert.StartsWith("빚을 청산하고", Text("lbl_tutorial(Clone)"));
		Tap("bg_tutorial(Clone)");
		Assert.False(Shown("bg_tutorial(Clone)") || Shown("lbl_tutorial(Clone)"));
		// The info panel is expected at x 0 while open and at x -10 once closed, with time running
		// again.
		Assert.Equal(0, GameObject.Find("info").transform.position.x);
		Assert.Equal("최대 체력 증가", Text("info/hp"));
		Tap("info/btn_closeinfo");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-10, GameObject.Find("info").transform.position.x);
	}

	[Fact]
	public void EnemiesEnterFromTheSidesUpToTheChosenCountWithLeagueScaledStats()
	{
		CData data = new CData(true);
		data._league = 1;
		data._cur_enemies = 2;
		Arena(data);
		Hero._csChar._anim.enabled = false;
		while (Enemies.Length == 0) Wait(0.02f);
		// xUnit rounds both values to one decimal here, so any |x| from about 0.55 to 0.65 passes.
		// The absolute value lets the enemy enter from either side.
		Assert.Equal(0.6f, Mathf.Abs(Enemies[0].transform.position.x), 1);
		Wait(20);
		Assert.Equal(2, Enemies.Length);
		foreach (GameObject enemy in Enemies)
		{
			Assert.Equal(1, enemy.GetComponent<CsEnemy>()._league);
			CsCharacter fighter = enemy.GetComponent<CsCharacter>();
			// Unity's Object bool test is false when the component is missing. The expected max hp
			// is indexed by _class: class 0 gets 42, class 1 gets 24 and class 2 gets 12. Any
			// enemy without a CsCharacter is expected to be a CsCat with 36.
			if (fighter) Assert.Equal(new[] { 42, 24, 12 }[fighter._class], fighter._max_hp);
			else Assert.Equal(36, enemy.GetComponent<CsCat>()._max_hp);
		}
	}

	[Fact]
	public void TheHeroTargetsTheNearestEnemyWalksInSlashesAndWinsPrizes()
	{
		Arena();
		while (Enemies.Length < 2) Wait(0.5f);
		CsCharacter hero = Hero._csChar;
		Wait(0.02f);
		// The nearest enemy is measured by horizontal distance only.
		Assert.Equal(Enemies.OrderBy(e => Mathf.Abs(e.transform.position.x - hero.transform.position.x)).First(), hero._targetEnemy);
		Wait(15);
		Assert.NotEmpty(PopUps("damageLabel"));
		Assert.NotEmpty(PopUps("prizeLabel"));
		Assert.True(Hero._gold > CsDefines.init_gold);
	}

	[Fact]
	public void LeftAndRightSteerTheHeroWhileHeld()
	{
		Arena();
		// While btn_left is held, auto play is expected off and the hero is expected to move left.
		// Releasing it turns auto play back on.
		Assert.True(Player.Touch("btn_left", true));
		Assert.False(Hero._isAuto);
		Wait(1);
		Assert.True(Hero.transform.position.x < -0.05f);
		Assert.True(Player.Touch("btn_left", false));
		Assert.True(Hero._isAuto);
		Player.Touch("btn_right", true);
		float x = Hero.transform.position.x;
		Wait(0.5f);
		Assert.True(Hero.transform.position.x > x);
	}

	[Fact]
	public void DebtIsRepaidEachPeriodWithInterestTheClockCountsDownAndHoldingRepayPaysMore()
	{
		Arena();
		Wait(0.02f);
		Assert.Equal("repay\n1000", Text("btn_debt"));
		Wait(10.05f);
		// The clock is expected to shrink with the time left in a 30-second period. After about 10
		// seconds, 20 are left, and 20 / 30 * 0.8 is about 0.533, checked to three decimals.
		Assert.Equal(20f / 30 * 0.8f, GameObject.Find("clock").transform.localScale.x, 3);
		Wait(20);
		Assert.Equal("-99099", Text("hud_debt"));
		Assert.Equal(1000, CsDefines.data._total_repayment);
		// After the first period the next repayment is expected to drop from 1000 to 990.
		Assert.Equal("repay\n990", Text("btn_debt"));
		Player.Touch("btn_debt", true);
		Wait(0.4f);
		Player.Touch("btn_debt", false);
		// Holding repay for 0.4 seconds is expected to pay three times. That gives -99099 + 2970 =
		// -96129.
		Assert.Equal(-99099 + 3 * 990, GM._debt);
	}

	[Fact]
	public void AClearedDebtTurnsTheButtonIntoRetireWhichEndsTheGameHappily()
	{
		CData data = new CData(true);
		data._debt = -150;
		Arena(data);
		// Holding repay for 0.6 seconds with only 150 owed is expected to stop the debt at 0, not
		// carry it above 0, and it must not end the game.
		Player.Touch("btn_debt", true);
		Wait(0.6f);
		Assert.False(Shown("lbl_gameover"));
		Player.Touch("btn_debt", false);
		Assert.Equal(0, GM._debt);
		Assert.Equal("retire", Text("btn_debt"));
		Player.Touch("btn_debt", true);
		Wait(1);
		Assert.Equal("Congratulations!", Text("lbl_gameover"));
		Assert.Equal(30, CsDefines._play_time);
		// A happy ending leaves the grayscale effect off, unlike a death.
		Assert.False(Get<Camera>("camera").GetComponent<GrayscaleEffect>().enabled);
	}

	[Fact]
	public void DeathEndsTheGameWithCaptionEffectsAndZoomThenTheEnding()
	{
		CData data = new CData(true);
		data._max_hp = 1;
		data._hp = 1;
		Arena(data);
		while (!Shown("lbl_gameover")) Wait(0.02f);
		Assert.Equal("You Died...", Text("lbl_gameover"));
		Assert.True(Get<GrayscaleEffect>("camera").enabled && Get<GrayscaleEffect>("uiCamera").enabled);
		Assert.True(Get<MotionBlur>("camera").enabled);
		// Time is expected to run at 0.65 while the death effects play.
		Assert.Equal(0.65f, Time.timeScale);
		Assert.True(CsDefines.data._isDead);
		// 2.5 / 0.65 is about 3.85, which at the 0.65 time scale amounts to 2.5 scaled seconds. By
		// then the camera is expected to be zoomed between 0.01 and 0.99, and half a second later
		// the ending scene follows.
		Wait(2.5f / 0.65f);
		Assert.InRange(Camera.main.orthographicSize, 0.01f, 0.99f);
		Wait(0.5f);
		Assert.Equal("EndingScene", Player.Scene);
		Assert.StartsWith("You died.", Text("ending_label"));
	}

	[Fact]
	public void AnUnpaidRepaymentEndsTheGame()
	{
		CData data = new CData(true);
		data._gold = 0;
		Arena(data);
		Hero._csChar._anim.enabled = false;
		// With no gold and the hero's animator off, the first repayment at the end of a 30-second
		// period is expected to fail.
		Wait(30.05f);
		Assert.Equal("Delayed paying a debt.", Text("lbl_gameover"));
		Assert.Equal(29, CsDefines.data._elapse);
	}
}
