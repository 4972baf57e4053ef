/*
 * Checks CsSaveLoad over PlayerPrefs. Unset options read as true, and play time and skill flags go
 * through the legacy save. A CData save survives a relaunch. A recording started just before a
 * scene must be stopped 0.1 s into it.
 */
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest
{
	[Fact]
	public void OptionsPlayTimeSkillFlagsAndTheSaveRoundTrip()
	{
		Launch("MainScene");
		CsSaveLoad saveLoad = Get<CsSaveLoad>("csSaveLoad");
		// An option never written reads as true.
		Assert.True(saveLoad.LoadOption("never set"));
		saveLoad.SaveOption("music", false);
		Assert.False(saveLoad.LoadOption("music"));

		CsDefines._play_time = 90;
		CsDefines._isPurchasedSkill[3] = true;
		saveLoad.SaveLegacyData();
		CData data = new CData(true);
		data._gold = 777;
		data._league = 4;
		data._isRepay = true;
		CsDefines.data = data;
		saveLoad.SaveData();

		// The statics are cleared before relaunching, so the asserted values can only come from
		// the stored keys.
		CsDefines._play_time = 0;
		CsDefines._isPurchasedSkill[3] = false;
		CsDefines.data = new CData(true);
		Launch("MainScene");
		saveLoad = Get<CsSaveLoad>("csSaveLoad");
		saveLoad.LoadLegacyData();
		Assert.Equal(90, CsDefines._play_time);
		Assert.True(CsDefines._isPurchasedSkill[3]);
		Assert.Equal(777, CsDefines.data._gold);
		Assert.Equal(4, CsDefines.data._league);
		Assert.True(CsDefines.data._isRepay);
	}

	[Fact]
	public void WithoutASaveLoadingWritesTheDefaultsAndLegacyLoadResetsOnlyThePlayTime()
	{
		Launch("SplashScene");
		CsSaveLoad saveLoad = new GameObject("save").AddComponent<CsSaveLoad>();
		CsDefines.data._gold = 1;
		CsDefines._play_time = 50;
		CsDefines._isPurchasedSkill[1] = true;
		// GameTest's DeleteAll leaves no data key. LoadData therefore writes the defaults and
		// stores one, and LoadLegacyData zeroes the play time but keeps skill flag 1.
		saveLoad.LoadData();
		saveLoad.LoadLegacyData();
		Assert.Equal(CsDefines.init_gold, CsDefines.data._gold);
		Assert.True(PlayerPrefs.HasKey("data"));
		Assert.Equal(0, CsDefines._play_time);
		Assert.True(CsDefines._isPurchasedSkill[1]);
	}

	[Fact]
	public void ARecordingStillRunningIsStoppedAtEachScreensStart()
	{
		foreach (string scene in new[] { "MainScene", "GameScene", "EndingScene" })
		{
			Everyplay.StartRecording();
			Launch(scene);
			Wait(0.1f);
			Assert.False(Everyplay.IsRecording(), scene);
		}
	}
}
