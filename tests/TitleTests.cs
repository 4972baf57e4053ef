/*
 * Covers the title flow: the splash timing, sound switches, the language button, new game, reset,
 * and the studio link. It also checks quitting on Android keys, the ads shown per platform, the
 * two-page story and the drifting clouds. Most checks relaunch a scene so that values must come
 * back from PlayerPrefs or from the environment set in GameTest.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void TheSplashGoesToTheTitleAfterTwoSeconds()
	{
		Launch("SplashScene");
		// The splash switches to the title between 1.9 and 2.1 s.
		Wait(1.9f);
		Assert.Equal("SplashScene", Player.Scene);
		Wait(0.2f);
		Assert.Equal("MainScene", Player.Scene);
	}

	[Fact]
	public void SoundSwitchesAreSavedAndAppliedAtTheNextLaunch()
	{
		Launch("MainScene");
		Tap("btn_musicOn");
		Tap("btn_sfxOn");
		Assert.True(Shown("btn_musicOff") && !Shown("btn_musicOn"));
		Launch("MainScene");
		CsAudioManager am = Get<CsAudioManager>("am");
		// After both switches are off and the game relaunches, every music and sound source is at
		// volume 0. Turning music on again sets only the music sources back to 1, without a
		// relaunch.
		Assert.All(am._musics.Concat(am._sfxs), source => Assert.Equal(0, source.volume));
		Assert.True(Shown("btn_sfxOff") && !Shown("btn_sfxOn"));
		Tap("btn_musicOff");
		Assert.All(am._musics, source => Assert.Equal(1, source.volume));
	}

	[Fact]
	public void TheLanguageFollowsTheSystemAtFirstAndTheButtonTogglesAndIsRemembered()
	{
		// A Korean system locale picks Korean at first launch. The button shows the current
		// language's name, and each tap flips between English and Korean.
		Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
		Launch("MainScene");
		Wait(0.1f);
		Assert.Equal("Korean", Text("lbl_lang"));
		Tap("lbl_lang");
		Assert.Equal(CsDefines.LANGUAGE.Englsih, CsDefines.language);
		Tap("lbl_lang");
		Assert.Equal("Korean", Text("lbl_lang"));
		// English is set only in memory, so getting Korean back after relaunch shows the
		// remembered choice wins.
		CsDefines.language = CsDefines.LANGUAGE.Englsih;
		Launch("MainScene");
		Wait(0.1f);
		Assert.Equal(CsDefines.LANGUAGE.Korean, CsDefines.language);
	}

	[Fact]
	public void OnAnEnglishSystemTheLanguageIsEnglishAndItsButtonHides()
	{
		Launch("MainScene");
		Wait(0.1f);
		Assert.Equal(CsDefines.LANGUAGE.Englsih, CsDefines.language);
		// On an English system there is nothing to switch to, so the button is hidden.
		Assert.False(Shown("lbl_lang"));
	}

	[Fact]
	public void NewGameSavesDefaultsThenMovesZoomsFadesAndTellsTheStory()
	{
		// An old save with gold 1 must be overwritten by the defaults when a new game starts.
		CData old = new CData(true);
		old._gold = 1;
		Save(old);
		Launch("MainScene");
		Tap("new_label");
		Assert.Equal(CsDefines.init_gold, CsDefines.data._gold);
		Assert.True(PlayerPrefs.HasKey("data"));
		Assert.True(Shown("fadeIn(Clone)"));
		// While the transition runs, the continue label takes no touch.
		Assert.False(Player.Touch("load_label", true));
		Wait(1.25f);
		// The camera has moved to y -5.3 by 1.25 s and is zooming by 1.85 s. The story scene
		// follows by 2.15 s.
		Assert.Equal(-5.3f, Camera.main.transform.position.y, 3);
		Wait(0.6f);
		Assert.InRange(Camera.main.orthographicSize, 0.01f, 0.99f);
		Wait(0.3f);
		Assert.Equal("OpeningScene", Player.Scene);
	}

	[Fact]
	public void ContinueAndResetHideWithoutASave()
	{
		Launch("MainScene");
		// Without a data key, continue and reset are both hidden.
		Assert.False(Shown("load_label") || Shown("btn_reset"));
	}

	[Fact]
	public void ResetClearsEveryKeyThePlayTimeAndTheSkillFlags()
	{
		Save(new CData(true));
		PlayerPrefs.SetString("lang", "Korean");
		Launch("MainScene");
		CsDefines._play_time = 300;
		CsDefines._isPurchasedSkill[5] = true;
		Tap("btn_reset");
		// Reset removes every key, including language and options, not only the save.
		Assert.False(PlayerPrefs.HasKey("data") || PlayerPrefs.HasKey("lang") || PlayerPrefs.HasKey("music"));
		Assert.Equal(0, CsDefines._play_time);
		Assert.DoesNotContain(true, CsDefines._isPurchasedSkill);
		Assert.False(Shown("load_label") || Shown("btn_reset"));
	}

	[Fact]
	public void TheStudioLinkOpensItsPage()
	{
		Launch("MainScene");
		Tap("btn_alchemists");
		// The link is opened through a call printed to the console.
		Assert.Contains("open https://www.facebook.com/examplestudio", Output.ToString());
	}

	[Fact]
	public void OnAndroidBackOrHomeQuits()
	{
		Launch("MainScene");
		// Off a phone platform, Escape doesn't quit.
		Player.Key(KeyCode.Escape);
		Assert.False(Player.Quit);
		foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Home })
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
			Launch("MainScene");
			Player.Key(key);
			Assert.True(Player.Quit);
		}
	}

	[Fact]
	public void AdsShowPerPlatformAndHideOnLeaving()
	{
		Launch("MainScene");
		Wait(0.1f);
		Assert.DoesNotContain("ad:", Output.ToString());
		// No ad is shown off a phone platform. On iPhone the banner shows, then hides once new
		// game leaves the title, and the ending shows its own ad.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
		Launch("MainScene");
		Wait(0.1f);
		Assert.Contains("ad: admob banner shown", Output.ToString());
		Tap("new_label");
		Wait(2.2f);
		Assert.Contains("ad: admob banner hidden", Output.ToString());
		Launch("EndingScene");
		Wait(0.1f);
		Assert.Contains("ad: CBUIManager shown", Output.ToString());
		CsAdmob banner = new GameObject("banner").AddComponent<CsAdmob>();
		banner.Show();
		// A second Show destroys the banner made by the first before showing again.
		banner.Show();
		Assert.Contains("ad: admob banner destroyed", Output.ToString());
		new GameObject("interstitial").AddComponent<CsAdmobInst>().Show();
		Assert.Contains("ad: admob interstitial shown", Output.ToString());
	}

	[Fact]
	public void OnAndroidOneOfTheTwoBannersShowsAndTheEndingAddsTheFullScreenAd()
	{
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		Launch("OpeningScene");
		Wait(0.1f);
		// On Android one of the two banners is picked, so either name must match.
		Assert.Matches("ad: (admob|directtap) banner shown", Output.ToString());
		Launch("EndingScene");
		Wait(1.1f);
		Assert.Contains("ad: directtap full screen shown", Output.ToString());
	}

	[Fact]
	public void TheStoryShowsTwoPagesInTheChosenLanguageAndTheThirdTapGoesToTheArena()
	{
		// Japanese is set before the story starts. Two taps show the second page and then start
		// the fade, and the arena loads by 1.8 s.
		CsDefines.language = CsDefines.LANGUAGE.Japanese;
		Launch("OpeningScene");
		Wait(0.1f);
		Assert.StartsWith("あなたは先祖代々", Text("label"));
		Tap("opening");
		Assert.StartsWith("稼いだお金で", Text("label"));
		Tap("opening");
		Assert.True(Shown("fadeIn(Clone)"));
		Wait(1.8f);
		Assert.Equal("GameScene", Player.Scene);
	}

	[Fact]
	public void CloudsDriftLeftAndWrap()
	{
		Launch("MainScene");
		Wait(0.1f);
		Transform cloud = GameObject.Find("cloud1").transform;
		float x = cloud.position.x;
		Wait(1);
		// Clouds drift left at 0.08 a second.
		Assert.Equal(x - 0.08f, cloud.position.x, 2);
		cloud.position = new Vector2(-1.299f, cloud.position.y);
		Wait(0.02f);
		// From -1.299, one frame's drift carries the cloud past the left bound and it wraps to x
		// 1.5.
		Assert.Equal(1.5f, cloud.position.x, 2);
	}
}
