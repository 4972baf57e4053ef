/*
 * Drives the ending screen from prepared saves and checks its text, picture, stat and debt labels,
 * then its share and replay buttons. Each case writes the CsDefines statics before Launch because
 * the scene reads them when it starts. Replay must leave a fresh save with zero play time while
 * keeping the bought skill flags.
 */
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	[Fact]
	public void TheEndingFollowsTheSaveInOrderWithItsStatsAndDebt()
	{
		// The rows follow the precedence the checks imply: death wins even when repaid, then an
		// unpaid debt, then a time under 3600, and only then gold, where 9999999 is poverty and
		// 10000000 is happy.
		var endings = new (bool dead, bool repaid, int time, int gold, string sprite, string text)[] {
			(true, true, 9000, 20000000, "death", "You died."),
			(false, false, 9000, 20000000, "criminal", "You have become a slave"),
			(false, true, 3599, 20000000, "criminal", "You finally paid the debt off,\nbut you became"),
			(false, true, 3600, 9999999, "poverty", "You finally paid the debt off,\nthough"),
			(false, true, 3600, 10000000, "happy", "You have become\na legendary Gladiator") };
		foreach (var ending in endings)
		{
			// A fresh CData each pass keeps one case's fields out of the next.
			CData data = new CData(true);
			data._isDead = ending.dead;
			data._isRepay = ending.repaid;
			data._gold = ending.gold;
			data._max_hp = 80;
			data._debt = -500;
			data._total_repayment = 1200;
			CsDefines.data = data;
			CsDefines._play_time = ending.time;
			Launch("EndingScene");
			Assert.StartsWith(ending.text, Text("ending_label"));
			Assert.Equal("Textures/scenes/ending_" + ending.sprite, Get<SpriteRenderer>("ending_sprite").sprite.name);
			// The two leading line breaks and str 10 come from the CData(true) defaults, since the
			// test sets only max hp.
			Assert.StartsWith("\n\nhp : 80\nstr : 10", Text("stat_label"));
			// Debt is printed exactly as stored, including its minus sign.
			Assert.Equal("debt : -500\nrepayment : 1200", Text("gold_label"));
		}
	}

	[Fact]
	public void ShareHandsTheScreenToTheSharePlugIn()
	{
		Launch("EndingScene");
		Tap("btn_share");
		// The share call reaches the console, which GameTest captures in Output.
		Assert.Contains("share PoorGladiator #PoorGladiator 640x1136", Output.ToString());
	}

	[Fact]
	public void ReplayStartsAFreshSaveWithThePlayTimeResetAndTheSkillsKept()
	{
		CsDefines.data._gold = 99;
		CsDefines._play_time = 5000;
		CsDefines._isPurchasedSkill[2] = true;
		PlayerPrefs.SetInt("isAlready", 1);
		Launch("EndingScene");
		Tap("btn_replay");
		// The move to GameScene is delayed, so the test runs 1.1 s before checking it.
		Wait(1.1f);
		Assert.Equal("GameScene", Player.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("total_time", -1));
		Assert.Equal(0, CsDefines._play_time);
		Assert.Equal(CsDefines.init_gold, Hero._gold);
		Assert.True(Hero._isPurchaseSkill[2]);
	}
}
