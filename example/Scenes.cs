// The five scenes and the prefabs, built in code as the Unity editor would have saved them: names,
// wiring and inspector values as the scripts expect them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Trigger = UIButtonMessage.Trigger;

/// <summary>
/// Builds in code the objects of each scene and the shared prefabs, with the names, wiring and
/// inspector values the game scripts read. Register builds every prefab once and hands Player one
/// builder per scene, which Player runs on each load of that scene. Small helpers (Go, Label,
/// Sprite, Message, Button) make the objects, and Title, Opening, Game and Ending fill the scripts'
/// public fields. Builders run while Player marks the scene as building, so no script wakes before
/// all of its fields are set. The parallel stat arrays must keep one order, the one the hero fields
/// take in Game.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set by the first Register, so later calls neither rebuild the prefabs nor register the
	/// scenes again.
	/// </summary>
	static bool _registered;

	public static void Register()
	{
		if (_registered) return;
		_registered = true;
		// Prefabs come first, before any scene: Player._building starts true, so none of their
		// scripts wakes now. RegisterPrefab then takes them out of the scene objects, and they
		// wake only when cloned.
		Prefabs();
		// The splash scene is the only one built inline: an object with CsSplash, plus the
		// EveryPlay manager.
		Player.RegisterScene("SplashScene", () => { Go("splash").AddComponent<CsSplash>(); EveryPlay(); });
		Player.RegisterScene("MainScene", Title);
		Player.RegisterScene("OpeningScene", Opening);
		Player.RegisterScene("GameScene", Game);
		Player.RegisterScene("EndingScene", Ending);
	}

	/// <summary>
	/// The parent is set before the position, so x and y are relative to it: Go("a", 1, 0, p) with
	/// p at (2, 0) lands at world (3, 0).
	/// </summary>
	static GameObject Go(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector2(x, y);
		return go;
	}

	static UILabel Label(string name, string text, GameObject parent = null)
	{
		UILabel label = Go(name, parent: parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static SpriteRenderer Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		return Go(name, x, y, parent).AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// One object can carry several of these, as the arrow and repay buttons do to send one method
	/// on press and another on release.
	/// </summary>
	static void Message(GameObject go, GameObject target, string method, Trigger trigger = Trigger.OnClick)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = method;
		message.trigger = trigger;
	}

	/// <summary>A touchable object sending method to target; with a text it carries a label.</summary>
	static GameObject Button(string name, GameObject target, string method, string text = null, GameObject parent = null, float y = 0, Trigger trigger = Trigger.OnClick)
	{
		// The plain Collider is what Player.Touch asks for before it delivers a tap. It is not a
		// Collider2D, so the button never takes part in trigger contacts.
		GameObject go = Go(name, 0, y, parent);
		go.AddComponent<Collider>();
		Message(go, target, method, trigger);
		// Only a null text skips the label. An empty text still adds one, which Title reads back
		// for lbl_lang.
		if (text != null) go.AddComponent<UILabel>().text = text;
		return go;
	}

	/// <summary>Music switches: the "on" button shows while music is on and turns it off.</summary>
	static GameObject[] SoundButtons(GameObject target, GameObject parent = null)
	{
		// Returns four buttons in a fixed order that callers read by index: music on, music off,
		// sfx on, sfx off. Each button sends the opposite state, so btn_musicOn, at index 0, sends
		// MusicOff.
		return new[] { "music", "sfx" }.SelectMany(s => new[] {
			Button("btn_" + s + "On", target, s == "music" ? "MusicOff" : "SfxOff", s + " on", parent),
			Button("btn_" + s + "Off", target, s == "music" ? "MusicOn" : "SfxOn", s + " off", parent) }).ToArray();
	}

	static Camera Cam(string name, bool main)
	{
		GameObject go = Go(name);
		// Tagged so that Camera.main, which looks the tag up, returns this camera.
		if (main) go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	static CsAudioManager Audio()
	{
		CsAudioManager am = Go("am").AddComponent<CsAudioManager>();
		// Fills each slot of the sound arrays CsAudioManager already holds with its own
		// AudioSource on the same object. The slot counts come from the manager's arrays, not from
		// here.
		for (int i = 0; i < am._musics.Length; i++) am._musics[i] = am.gameObject.AddComponent<AudioSource>();
		for (int i = 0; i < am._sfxs.Length; i++) am._sfxs[i] = am.gameObject.AddComponent<AudioSource>();
		return am;
	}

	/// <summary>
	/// Each scene builds its own service objects again, because loading a scene destroys every
	/// object of the scene before.
	/// </summary>
	static void EveryPlay() { Go("EveryPlayManager").AddComponent<CsEveryPlay>(); }
	static CsSaveLoad SaveLoad() { return Go("csSaveLoad").AddComponent<CsSaveLoad>(); }
	static CsAdmob Admob() { return Go("admob").AddComponent<CsAdmob>(); }
	static CsDirectTap DirectTap() { return Go("directTap").AddComponent<CsDirectTap>(); }

	static void Title()
	{
		GameObject go = Go("main");
		CsMain main = go.AddComponent<CsMain>();
		main._camera = Cam("camera", true);
		main._uiCamera = Cam("uiCamera", false);
		main._am = Audio();
		main._csSaveLoad = SaveLoad();
		main._admob = Admob();
		main._directTap = DirectTap();
		EveryPlay();
		main._upper_panel = Go("upper_panel");
		main._ads_panel = Go("ads_panel");
		// The two choices sit at y -1.2 and -1.5; the other buttons stay at the origin.
		main._load_label = Button("load_label", go, "Load", "continue", y: -1.2f);
		main._new_label = Button("new_label", go, "New", "new game", y: -1.5f);
		main._btn_reset = Button("btn_reset", go, "Reset", "reset");
		// The empty text still adds a UILabel, which CsMain gets as its language label.
		main._lbl_lang = Button("lbl_lang", go, "BtnLanguage", "").GetComponent<UILabel>();
		GameObject[] sound = SoundButtons(go);
		main._btn_musicOn = sound[0];
		main._btn_musicOff = sound[1];
		main._btn_sfxOn = sound[2];
		main._btn_sfxOff = sound[3];
		Button("btn_alchemists", go, "Alchemists", "alchemists");
		// Two clouds with speeds 0.05 and 0.08, both given the height range 0.3 to 0.7.
		for (int i = 0; i < 2; i++)
		{
			CsCloud cloud = Sprite("cloud" + i).gameObject.AddComponent<CsCloud>();
			cloud._speed = 0.05f + 0.03f * i;
			cloud._minY = 0.3f;
			cloud._MaxY = 0.7f;
		}
	}

	static void Opening()
	{
		GameObject go = Go("opening");
		// The Collider on the root lets a tap on the object named opening reach CsOpening.
		go.AddComponent<Collider>();
		CsOpening opening = go.AddComponent<CsOpening>();
		opening._label = Label("label", "");
		opening._admob = Admob();
		opening._directTap = DirectTap();
		EveryPlay();
	}

	static void Ending()
	{
		GameObject go = Go("ending");
		CsEnding ending = go.AddComponent<CsEnding>();
		ending._am = Audio();
		ending._ending_label = Label("ending_label", "");
		ending._ending_sprite = Sprite("ending_sprite");
		ending._stat_label = Label("stat_label", "");
		ending._gold_label = Label("gold_label", "");
		// A bare object with no Collider, so a tap command cannot reach it.
		ending._btn_record = Go("btn_record");
		ending._admob = Admob();
		ending._cb = Go("cb").AddComponent<CBUIManager>();
		ending._directTap = DirectTap();
		ending._csSaveLoad = SaveLoad();
		Button("btn_replay", go, "Replay", "replay");
		Button("btn_share", go, "Share", "share");
		EveryPlay();
	}

	/// <summary>
	/// These arrays run in parallel, one entry per stat, in the order the hero fields take below.
	/// For example, index 5 gives btn_critical_damage sending CriticalDamageUp, hud_critical_damage
	/// and the caption cri-damage.
	/// </summary>
	static readonly string[] _stats = { "maxhp", "regen", "str", "dex", "chance", "critical_damage", "speed", "charisma" };
	static readonly string[] _captions = { "hp", "recovery", "str", "dex", "chance", "cri-damage", "speed", "charisma" };
	static readonly string[] _ups = { "HpUp", "RegenUp", "StrUp", "DexUp", "ChanceUp", "CriticalDamageUp", "SpeedUp", "CharUp" };
	/// <summary>
	/// The skill methods, in the order of hero._skill_price and _skill_cooltime: index 1,
	/// SkillSpear, costs 2000 with a cool time of 5.
	/// </summary>
	static readonly string[] _skills = { "SkillHeal", "SkillSpear", "SkillCharge", "SkillThunderbolt", "SkillRoar", "SkillWhirlwind", "SkillBerserk", "SkillSmite" };
	/// <summary>
	/// Pairs of label name and text; each becomes a label under the info panel.
	/// </summary>
	static readonly string[][] _info = {
		new[] { "hp", "max hp up" }, new[] { "recovery", "recovery up" }, new[] { "str", "attack up" },
		new[] { "dex", "guard chance up" }, new[] { "chance", "critical chance up" }, new[] { "cri-damage", "critical damage up" },
		new[] { "speed", "move and attack speed up" }, new[] { "charisma", "fight money up" }, new[] { "time", "time left to repay" },
		new[] { "everyplay", "record the play" }, new[] { "league", "league: a higher league pays more" }, new[] { "skill", "buy and use skills" },
		new[] { "enemy count", "number of enemies" }, new[] { "repay", "repay more of the debt" }, new[] { "gold", "money for the debt and the stats" },
		new[] { "left", "move left" }, new[] { "right", "move right" }, new[] { "debt", "the debt left to repay" } };

	static void Game()
	{
		Camera camera = Cam("camera", true), uiCamera = Cam("uiCamera", false);
		// The camera effects are added switched off.
		camera.gameObject.AddComponent<GrayscaleEffect>().enabled = false;
		camera.gameObject.AddComponent<MotionBlur>().enabled = false;
		uiCamera.gameObject.AddComponent<GrayscaleEffect>().enabled = false;
		EveryPlay();
		// An empty object that exists only so it can be found by its name.
		Go("TutorialManager");

		GameObject go = Go("GM");
		CsGM gm = go.AddComponent<CsGM>();
		gm._camera = camera;
		gm._uiCamera = uiCamera;
		gm._am = Audio();
		gm._csSaveLoad = SaveLoad();
		gm._admob = Admob();
		gm._directTap = DirectTap();
		gm._delay_for_make_enemy = 2;
		gm._delay_for_recuperative = 1;
		gm._delay_for_interest = 30;
		gm._rate_of_interest = 0.001f;
		gm._rate_of_repay = 0.01f;
		gm._max_enemies = 10;

		// The hero stands at y 0.25 and is tagged hero, the tag CsArrow checks before hurting it.
		GameObject heroGo = Go("hero", 0, 0.25f);
		heroGo.tag = "hero";
		CsCharacter character = heroGo.AddComponent<CsCharacter>();
		CsHero hero = heroGo.AddComponent<CsHero>();
		character._isHero = true;
		character._gm = gm;
		character._csHero = hero;
		// Each animation trigger calls the named method on the hero after its delay in game
		// seconds. For example, tCharge calls AfterSkillCharge one second after it is set.
		character._anim = Anim(heroGo, ("tAttack", "EventAttack", 0.2f), ("tSpear", "AfterSkillSpear", 0.3f), ("tCharge", "AfterSkillCharge", 1f),
			("tThunderbolt", "AfterSkillThunderbolt", 0.3f), ("tRoar", "AfterSkillRoar", 0.3f), ("tSmite", "AfterSkillSmite", 0.3f));
		character._sprite = Go("sprite", parent: heroGo);
		character._hp_bar = Sprite("hp_bar", heroGo, 0, 0.12f).gameObject;
		// The hero's trigger box, 0.1 by 0.2, is what the arrow and the enemies' triggers meet.
		heroGo.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.2f);
		gm._hero = heroGo;
		gm._csHero = hero;
		gm._csHeroCharacter = character;

		hero._isAuto = true;
		hero._max_hp_add = 10;
		// Every stat costs 100 to raise.
		hero._max_hp_price = hero._regen_price = hero._str_price = hero._dex_price = 100;
		hero._chance_price = hero._critical_damage_price = hero._speed_price = hero._charisma_price = 100;
		hero._skill_price = new[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 };
		hero._skill_cooltime = new float[] { 20, 5, 10, 8, 15, 20, 30, 5 };
		hero._hp_bar = Sprite("hp_bar").gameObject;
		hero._hud_hp = Label("hud_hp", "");
		hero._object_gold = Label("hud_gold", "").gameObject;
		Sprite("sprite_gold");

		// One add button, one value label and one caption per stat, named from _stats. Index 0
		// gives btn_maxhp sending HpUp, hud_maxhp, and label_maxhp showing hp. The add buttons
		// send to the hero object, where CsHero receives them.
		GameObject[] add = new GameObject[8], stat = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			add[i] = Button("btn_" + _stats[i], heroGo, _ups[i], "");
			stat[i] = Label("hud_" + _stats[i], "").gameObject;
			Label("label_" + _stats[i], _captions[i]);
		}
		// The array order is the order of the field pairs here, so a new stat has to go into all
		// three arrays and into this list.
		hero._object_max_hp_add = add[0]; hero._object_max_hp = stat[0];
		hero._obejct_regen_add = add[1]; hero._object_regen = stat[1];
		hero._object_str_add = add[2]; hero._object_str = stat[2];
		hero._object_dex_add = add[3]; hero._object_dex = stat[3];
		hero._object_chance_add = add[4]; hero._object_chance = stat[4];
		hero._object_critical_damage_add = add[5]; hero._object_critical_damage = stat[5];
		hero._object_speed_add = add[6]; hero._object_speed = stat[6];
		hero._object_charisma_add = add[7]; hero._object_charisma = stat[7];

		for (int i = 0; i < 8; i++)
		{
			// The skill buttons btn_skill0 to btn_skill7 send _skills[i] to the hero. The cover,
			// cool frame and price label are made as children of each button.
			GameObject button = Button("btn_skill" + i, heroGo, _skills[i]);
			button.AddComponent<UISprite>();
			// Writes slots 0 to 7 of the hero's skill arrays, so each of them must already hold
			// eight.
			hero._skill[i] = button.AddComponent<UIButton>();
			hero._skill_cover[i] = Go("skill_cover" + i, parent: button);
			hero._cool_frame[i] = Go("cool_frame" + i, parent: button).AddComponent<UISprite>();
			hero._skill_price_label[i] = Label("skill_price_label" + i, "", button);
		}

		// Each arrow button carries two messages to the hero: the first is sent on press, and the
		// second, added on the same object, on release.
		Message(Button("btn_left", heroGo, "OnPressLeft", trigger: Trigger.OnPress), heroGo, "OnReleaseLeft", Trigger.OnRelease);
		Message(Button("btn_right", heroGo, "OnPressRight", trigger: Trigger.OnPress), heroGo, "OnReleaseRight", Trigger.OnRelease);

		gm._label_league = Label("label_league", "");
		Button("btn_league_up", go, "LeagueUp", "up");
		Button("btn_league_down", go, "LeagueDown", "down");
		gm._prohibit_leagueDown = Go("prohibit_leagueDown");
		gm._label_enemies = Label("label_enemies", "");
		Button("btn_increaseenemy", go, "IncreaseEnemy", "+");
		Button("btn_decreaseenemy", go, "DecreaseEnemy", "-");
		gm._prohibit_increase = Go("prohibit_increase");
		gm._prohibit_decrease = Go("prohibit_decrease");

		gm._clock = Sprite("clock").gameObject;
		Sprite("bar_frame");
		Sprite("bar");
		// The repay button works like the arrows: one message on press and a second on release.
		gm._btn_repay = Button("btn_debt", go, "PressBtnRepay", "", trigger: Trigger.OnPress);
		Message(gm._btn_repay, go, "ReleaseBtnRepay", Trigger.OnRelease);
		gm._debt_label = Label("hud_debt", "");
		Label("lbl_debt", "debt");

		Button("btn_pause", go, "Pause", "pause");
		// The pause panel sits at x 2, and the buttons made under it sit there too.
		gm._panel_pause = Go("panel_pause", 2, 0);
		Button("btn_resume", go, "Resume", "resume", gm._panel_pause);
		Button("btn_gomain", go, "GoMain", "main", gm._panel_pause);
		GameObject[] sound = SoundButtons(go, gm._panel_pause);
		gm._btn_musicOn = sound[0];
		gm._btn_musicOff = sound[1];
		gm._btn_sfxOn = sound[2];
		gm._btn_sfxOff = sound[3];

		Button("btn_info", go, "OpenInfo", "info");
		// The info panel is parked at (-10, -10), and its labels take its position.
		GameObject info = Go("info", -10, -10);
		foreach (string[] text in _info) Label(text[0], text[1], info);
		Button("btn_closeinfo", go, "CloseInfo", "close", info);

		gm._lbl_gameover = Label("lbl_gameover", "").gameObject;
		// Hidden from the start. GameObject.Find and the show command skip inactive objects until
		// it is activated.
		gm._lbl_gameover.SetActive(false);
	}

	/// <summary>
	/// Stores each (trigger, method, delay) in the Animator's event table. A later entry with the
	/// same trigger replaces the earlier one.
	/// </summary>
	static Animator Anim(GameObject go, params (string trigger, string method, float delay)[] events)
	{
		Animator anim = go.AddComponent<Animator>();
		foreach (var e in events) anim.events[e.trigger] = (e.method, e.delay);
		return anim;
	}

	static GameObject Prefab(string path, GameObject go)
	{
		// RegisterPrefab removes the whole tree from the scene objects, so the prefab is neither
		// updated nor found, only cloned through Resources.Load and Instantiate.
		Player.RegisterPrefab(path, go);
		return go;
	}

	/// <summary>A prefab with a blank sprite, a trigger of the given size and the given tag.</summary>
	static GameObject Thing(string name, float width = 0, float height = 0, string tag = "Untagged")
	{
		GameObject go = Go(name);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		// A width of 0 means no collider, and the height counts only with a width. So
		// Thing("shadow") has no collider and Thing("arrow", 0.05f, 0.05f) has a 0.05 square.
		if (width > 0) go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	static void Parts(MonoBehaviour script, GameObject sprite)
	{
		// For each public field whose name starts with _p_, a sprite child named without the
		// prefix is made under sprite and stored in the field. For example, a field _p_x gets a
		// child x.
		foreach (System.Reflection.FieldInfo f in script.GetType().GetFields().Where(f => f.Name.StartsWith("_p_")))
			f.SetValue(script, Sprite(f.Name.Substring(3), sprite));
	}

	static void Prefabs()
	{
		Prefab("Prefabs/fadeIn", Thing("fadeIn")).AddComponent<CsFade>();

		GameObject enemy = Thing("enemy", 0.1f, 0.2f);
		CsCharacter character = enemy.AddComponent<CsCharacter>();
		CsEnemy csEnemy = enemy.AddComponent<CsEnemy>();
		character._anim = Anim(enemy, ("tAttack", "EventAttack", 0.3f), ("tAttackSpear", "EventAttack", 0.3f), ("tAttackBow", "EventAttack", 0.3f));
		character._max_hp = 30;
		// The character and the enemy script share one sprite object; cloning remaps both
		// references to the same copy.
		character._sprite = csEnemy._sprite = Go("sprite", parent: enemy);
		character._hp_bar = Sprite("hp_bar", enemy, 0, 0.12f).gameObject;
		Parts(character, character._sprite);
		Prefab("Prefabs/enemy", enemy);

		// The cat is built with Go, not Thing, so it has no SpriteRenderer of its own and gets a
		// round collider of radius 0.06 instead of a box.
		GameObject cat = Go("cat");
		CsCat csCat = cat.AddComponent<CsCat>();
		cat.AddComponent<CsEnemy>();
		csCat._anim = Anim(cat, ("tAttack", "EventAttack", 0.3f));
		csCat._max_hp = 30;
		csCat._collider = cat.AddComponent<CircleCollider2D>();
		csCat._collider.radius = 0.06f;
		csCat._sprite = Go("sprite", parent: cat);
		csCat._hp_bar = Sprite("hp_bar", cat, 0, 0.12f).gameObject;
		csCat._hp_frame = Sprite("hp_frame", cat, 0, 0.12f).gameObject;
		Parts(csCat, csCat._sprite);
		Prefab("Prefabs/cat", cat);

		Prefab("Prefabs/damageLabel", PopLabel("damageLabel")).AddComponent<CsDamageLabel>();
		Prefab("Prefabs/criticalLabel", PopLabel("criticalLabel")).AddComponent<CsCriticalLabel>();
		Prefab("Prefabs/guardLabel", PopLabel("guardLabel")).AddComponent<CsGuardLabel>();
		GameObject prize = PopLabel("prizeLabel");
		// The coin is a child of the label, so on cloning the reference is remapped to the clone's
		// own coin.
		prize.AddComponent<CsPrizeLabel>()._coin = Go("coin", parent: prize);
		Prefab("Prefabs/prizeLabel", prize).GetComponent<CsPrizeLabel>()._coin.AddComponent<TweenAlpha>();

		foreach (string name in new[] { "slash", "charge", "smite" })
			Prefab("Prefabs/" + name, Thing(name, name == "charge" ? 0.2f : 0.1f, 0.2f, name)).AddComponent<CsSlash>();
		Prefab("Prefabs/arrow", Thing("arrow", 0.05f, 0.05f)).AddComponent<CsArrow>();

		// Components are added after registering. As the object is out of the scene, none of them
		// wakes now.
		GameObject bg = Prefab("Prefabs/bg_tutorial", Go("bg_tutorial"));
		bg.AddComponent<Collider>();
		bg.AddComponent<UISprite>();
		bg.AddComponent<UIButtonMessage>();
		Prefab("Prefabs/lbl_tutorial", Go("lbl_tutorial")).AddComponent<UILabel>();

		Prefab("Prefabs/item_diamond", Thing("item_diamond", 0.1f, 0.1f)).AddComponent<CsItemDiamond>();
		Prefab("Prefabs/item_rose", Thing("item_rose", 0.1f, 0.1f)).AddComponent<CsItemRose>();
		Prefab("Prefabs/item_potion", Thing("item_potion", 0.1f, 0.1f)).AddComponent<CsItemPotion>();
		Prefab("Prefabs/item_mushroom", Thing("item_mushroom", 0.1f, 0.1f)).AddComponent<CsItemMushroom>();
		Prefab("Prefabs/shadow", Thing("shadow")).AddComponent<CsDestroy>();
		Prefab("Prefabs/bravo", Thing("bravo")).AddComponent<CsDestroy>();

		foreach (string path in new[] { "Skills/heal", "Skills/fx_diamond", "Skills/fx_potion", "Skills/fx_rose", "FX/spark", "FX/blood" })
			Prefab(path, Thing(path.Split('/')[1])).AddComponent<CsFX>();
		// The debuff prefab carries only its sprite and no script.
		Prefab("Skills/debuff", Thing("debuff"));
		Prefab("Skills/spear", Thing("spear", 0.1f, 0.1f)).AddComponent<CsSkillSpear>();
		Prefab("Skills/thunderbolt", Thing("thunderbolt", 0.15f, 0.4f)).AddComponent<CsThunderbolt>();
		Prefab("Skills/whirlwind", Thing("whirlwind", 0.3f, 0.2f, "whirlwind")).AddComponent<CsWhirlwind>();
	}

	/// <summary>A pop-up label: a label with its fade.</summary>
	static GameObject PopLabel(string name)
	{
		GameObject go = Go(name);
		go.AddComponent<UILabel>();
		go.AddComponent<TweenAlpha>();
		return go;
	}
}
