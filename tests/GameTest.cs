using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a first launch would: no saved keys, an English system, no phone platform,
/// the game's statics at their start values and sound on, as the title sets it at a first launch.
/// Console output is kept in Output.
/// </summary>
public abstract class GameTest
{
	static readonly string _config = Path.Combine(Path.GetTempPath(), "arena-tests-" + Environment.ProcessId);
	protected readonly StringWriter Output = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		CsDefines._play_time = 0;
		CsDefines._isPurchasedSkill = new bool[8];
		CsDefines.language = CsDefines.LANGUAGE.Englsih;
		CsDefines._isMusic = CsDefines._isSfx = true;
		CsDefines.data = new CData(true);
		Everyplay.StopRecording();
		UnityEngine.Random.seed = 7;
		Console.SetOut(Output);
	}

	/// <summary>Quits (PlayerPrefs saved) and launches again at scene.</summary>
	protected static void Launch(string scene)
	{
		PlayerPrefs.Save();
		Player.Launch(scene);
	}

	/// <summary>The arena past its first-run tutorial, from the given save (the defaults if none).</summary>
	protected static void Arena(CData? save = null)
	{
		PlayerPrefs.SetInt("isAlready", 1);
		if (save != null) Save(save.Value);
		Launch("GameScene");
	}

	protected static void Save(CData data)
	{
		CsDefines.data = data;
		new GameObject("save").AddComponent<CsSaveLoad>().SaveData();
	}

	protected static void Wait(float seconds) { Player.Run(seconds); }
	protected static void Tap(string name) { Assert.True(Player.Touch(name, true) && Player.Touch(name, false), name); }
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static CsHero Hero { get { return Get<CsHero>("hero"); } }
	protected static CsGM GM { get { return Get<CsGM>("GM"); } }
	protected static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("enemy"); } }

	/// <summary>The texts of the pop-up labels of a kind (damageLabel, criticalLabel, prizeLabel…).</summary>
	protected static string[] PopUps(string kind)
	{
		return Player.Objects.Where(go => go.name == kind + "(Clone)").Select(go => go.GetComponent<UILabel>().text).Where(t => t != "").ToArray();
	}
}
