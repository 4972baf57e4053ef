/*
 * Runs the ending scene. Awake picks one of five endings from the finished run held in CsDefines,
 * then fills the picture, the localized story and the stat and debt labels. Start applies the
 * saved music and sound toggles, plays the ending track and shows ads. GoToGameScene resets and
 * saves run data before loading GameScene, and ShareMedia captures the screen for sharing.
 */
using UnityEngine;
using System.Collections;
using System;

public class CsEnding : MonoBehaviour {
	public CsAudioManager _am;
	private enum _enum_ending {
		DEATH,
		SLAVE,
		CRIMINAL,
		POVERTY,
		HAPPY
	};
	public bool _reset;
	public UILabel _ending_label;
	public SpriteRenderer _ending_sprite;
	public UILabel _stat_label;
	public UILabel _gold_label;
	public GameObject _btn_record;

	private _enum_ending _type_ending;

	/// <summary>
	/// Conditions are tested in priority order and the first match wins. For example, a living hero
	/// who repaid, with _play_time 4000 (not under 3600) and 5,000,000 gold (under 10,000,000),
	/// gets POVERTY.
	/// </summary>
	void Awake () {
		Screen.SetResolution(640,1136,false,60);

		if(CsDefines.data._isDead) _type_ending = _enum_ending.DEATH;
		else if(!CsDefines.data._isRepay) _type_ending = _enum_ending.SLAVE;
		else if(CsDefines._play_time < CsDefines._criteria_time) _type_ending = _enum_ending.CRIMINAL;
		else if(CsDefines.data._gold < CsDefines._criteria_gold) _type_ending = _enum_ending.POVERTY;
		else _type_ending = _enum_ending.HAPPY;

		Ending();
	}

	void Start () {
		// Finds the object named EveryPlayManager by name, so the scene must contain it with a
		// CsEveryPlay component.
		GameObject.Find("EveryPlayManager").GetComponent<CsEveryPlay>().CheckRecording();
		if(CsDefines._isMusic)
			_am.MusicOn();
		else
			_am.MusicOff();
		if(CsDefines._isSfx)
			_am.SFXOn();
		else
			_am.SFXOff();
		
		// Volumes are set before playing, so a muted track starts silent.
		_am.PlayMusic(CsDefines.MusicList.ENDING);

		AdsStart();
	}
	
	public CsAdmob _admob;
	public CBUIManager _cb;
	public CsDirectTap _directTap;
	
	/// <summary>
	/// The AdMob banner shows on every platform. iPhone also shows the _cb ad, and Android opens a
	/// DirectTap full-screen ad one second later through DirectTapWait.
	/// </summary>
	void AdsStart () {
		_admob.Show();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			_cb.Show();
		else if(Application.platform == RuntimePlatform.Android)
			Invoke ("DirectTapWait", 1.0f);
	}
	
	void DirectTapWait()
	{
		new DirectTapPluginAndroid.FullScreen().SetUseListener(false).SetNoWait(false).Show();
	}
	
	void Ending() {
		// Each case loads its picture from Resources and picks text by language, with English as
		// the fallback for any other value.
		switch(_type_ending) {
		case _enum_ending.DEATH:
			_ending_sprite.sprite = Resources.Load<Sprite>("Textures/scenes/ending_death");
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
				_ending_label.text = "당신은 죽었습니다. 당신의 아이들은 계속 가난에 고통 받게 될 것입니다.";
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
				_ending_label.text = "あなたは死んで\nしまいました。\nあなたの子供は\nこれからもずっと貧困に苦しむでしょう。";
			else
				_ending_label.text = "You died.\n\nYour children will continue\nto suffer\nfrom the poverty.";
			break;
		case _enum_ending.SLAVE:
			// SLAVE shares the criminal picture and differs only in text.
			_ending_sprite.sprite = Resources.Load<Sprite>("Textures/scenes/ending_criminal");		
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
				_ending_label.text = "당신은 빚을 갚지 못 해 노예가 되었습니다. 당신의 아이들은 계속 가난에 고통 받게 될 것입니다.";
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
				_ending_label.text = "あなたは借金を返せなくて、奴隷になりました。\nあなたの子供はこれからもずっと貧困に\n苦しむでしょう。";
			else
				_ending_label.text = "You have become a slave,\nfor you were unable to pay the debt.\nYour children will continue\nto suffer\nfrom the poverty.";
			break;
		case _enum_ending.CRIMINAL:
			_ending_sprite.sprite = Resources.Load<Sprite>("Textures/scenes/ending_criminal");
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
				_ending_label.text = "당신은 큰 빚을 갚았지만 그로인해 범죄자로 의심 받아 죄수가 되어 평생을 감옥에서 보냈습니다. 당신의 아이들은 여전히 가난에서 벗어날 수 없었습니다.";
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
				_ending_label.text = "あなたは大きな借金を返済したけど、それによって犯罪者だと疑われ、囚人となり一生を牢屋で過ごしました。あなたの子供は相変わらず貧困から抜け出すことはできませんでした。";
			else
				_ending_label.text = "You finally paid the debt off,\nbut you became\na criminal suspect.\nYour children will continue\nto suffer\nfrom the poverty.";
			
			break;
		case _enum_ending.POVERTY:
			_ending_sprite.sprite = Resources.Load<Sprite>("Textures/scenes/ending_poverty");
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
				_ending_label.text = "당신은 결국 빚을 갚았지만. 여유를 가질 수 있을 만큼은 아니었고 당신의 아이들 때가 되어서는 다시 가난이 찾아왔습니다.";
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
				_ending_label.text = "あなたは結局借金は返せたけど、余裕があるほどではなくて、あなたの子供の代になってはまた貧困になってしまいました。";
			else
				_ending_label.text = "You finally paid the debt off,\nthough it wasn’t enough\nto sustain the family.\nWhen your children became adults,\nthe poverty\ncame back to them.";
			
			break;
		case _enum_ending.HAPPY:
			_ending_sprite.sprite = Resources.Load<Sprite>("Textures/scenes/ending_happy");
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
				_ending_label.text = "당신은 검투사로 이름을 드높였습니다. 빚을 갚았을 뿐 아니라 대대로 풍요로운 삶을 누릴 수 있었습니다.";
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
				_ending_label.text = "あなたは剣闘士としての名を高めました。借金を返しただけでなく、代々に豊かな生活を送ることができました。";
			else
				_ending_label.text = "You have become\na legendary Gladiator.\n\nNot only\nyou paid the debt off completely,\nbut also your descendants\nlived a bountiful life.";
			break;
		}
	
		// The stat list shows _max_hp under "hp", not the current _hp.
		_stat_label.text =
			"\n\nhp : " + 
			CsDefines.data._max_hp + 
			"\nstr : " + 
			CsDefines.data._str +
			"\ndex : " + 
			CsDefines.data._dex +
			"\nrecovery : " + 
			CsDefines.data._regen +
			"\nchance : " + 
			CsDefines.data._chance +
			"\ncri-damage : " + 
			CsDefines.data._critical_damage +
			"\nspeed : " + 
			CsDefines.data._speed +
			"\ncharisma : " +
			CsDefines.data._charisma;
		_gold_label.text = 
				"debt : " +
				CsDefines.data._debt +
				"\nrepayment : " +
				CsDefines.data._total_repayment;
	}

	/// <summary>
	/// CancelInvoke drops a pending DirectTapWait, so the full-screen ad can't open after the
	/// fadeIn prefab appears; GoToGameScene runs one second later.
	/// </summary>
	private void Replay() {
		_am.PlaySFX(CsDefines.SFXList.BUTTON);
		CancelInvoke();
		Instantiate(Resources.Load("Prefabs/fadeIn") as GameObject);
		Invoke("GoToGameScene", 1.0f);
	}

	public CsSaveLoad _csSaveLoad;

	/// <summary>
	/// Ads are dismissed first. Then SetDefault and SaveLegacyData run on _csSaveLoad with
	/// _play_time zeroed between them, and unused assets and garbage are freed before GameScene
	/// loads.
	/// </summary>
	void GoToGameScene() {
		if(Application.platform == RuntimePlatform.Android)
			DirectTapPluginAndroid.FullScreen.Dismiss();
		_admob.Hide();
		_csSaveLoad.SetDefault();
		CsDefines._play_time = 0;
		_csSaveLoad.SaveLegacyData();
		Resources.UnloadUnusedAssets();
		GC.Collect();
		Application.LoadLevel("GameScene");
	}

	private void Share()
	{
		_am.PlaySFX(CsDefines.SFXList.BUTTON);
		StartCoroutine(ShareMedia());
	}
	
	IEnumerator ShareMedia()
	{
		// ReadPixels needs a fully rendered frame, so the coroutine waits for the frame's end
		// before copying the whole screen into an RGB texture.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		SPShareUtility.ShareMedia("PoorGladiator", "#PoorGladiator", tex);
		// The texture is destroyed as soon as the share call returns, since Unity does not free a
		// Texture2D by itself.
		Destroy(tex);
	}
}
