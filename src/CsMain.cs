/*
 * Runs the main menu scene. Awake restores saved data and the music and sound options, and Start
 * plays the menu music, drops the Load and New labels in after 0.6 seconds, picks the display
 * language and shows an ad. The Load and New handlers disable both labels' colliders, pan and zoom
 * the cameras through CameraWork, and change scene 2.1 seconds later. Reset deletes every
 * PlayerPrefs key and hides the Load label and reset button. The music and sound handlers keep the
 * on/off buttons, the CsDefines flags and the saved options in step.
 */
using UnityEngine;
using System.Text;

public class CsMain : MonoBehaviour
{
	public GameObject _upper_panel;
	public GameObject _ads_panel;
	public UILabel _lbl_lang;
	public GameObject _load_label;
	public GameObject _new_label;

	public GameObject _btn_reset;

	public Camera _camera;
	public Camera _uiCamera;

	float _ortho;

	public CsAudioManager _am;
	public CsSaveLoad _csSaveLoad;

	public GameObject _btn_musicOn;
	public GameObject _btn_sfxOn;

	public GameObject _btn_musicOff;
	public GameObject _btn_sfxOff;

	public CsAdmob _admob;
	public CsDirectTap _directTap;

	void Awake ()
	{
		// Fixed 640x1136 windowed at 60 Hz, the same call CsSplash makes before loading this
		// scene.
		Screen.SetResolution(640, 1136, false, 60);
		// The check runs before LoadData, whose SetDefault branch saves a "data" entry when none
		// is found.
		CheckSave();
		_csSaveLoad.LoadData();

		// LoadOption returns true for a key never saved, so music and sound both start on for a
		// new player.
		CsDefines._isMusic = _csSaveLoad.LoadOption("music");
		CsDefines._isSfx = _csSaveLoad.LoadOption("sfx");

		// These handlers also write the option back, and the On branches play the button sound.
		if(CsDefines._isMusic) MusicOn();
		else MusicOff();

		if(CsDefines._isSfx) SfxOn();
		else SfxOff();
	}

	// Use this for initialization
	void Start ()
	{
		_am.PlayMusic(CsDefines.MusicList.MAIN);
		Invoke("TweenPlay",0.6f);

		// Needs an active object named EveryPlayManager carrying CsEveryPlay, or GetComponent is
		// called on null.
		GameObject.Find("EveryPlayManager").GetComponent<CsEveryPlay>().CheckRecording();

		// First launch: only Korean and Japanese get their own language, and every other system
		// language stores "English" and hides the language button.
		if(!PlayerPrefs.HasKey("lang"))
		{
			if(Application.systemLanguage == SystemLanguage.Korean) {
				PlayerPrefs.SetString("lang","Korean");
				CsDefines.language = CsDefines.LANGUAGE.Korean;
			} else if(Application.systemLanguage == SystemLanguage.Japanese) {
				PlayerPrefs.SetString("lang","Japanese");
				CsDefines.language = CsDefines.LANGUAGE.Japanese;
			} else {
				PlayerPrefs.SetString("lang","English");
				CsDefines.language = CsDefines.LANGUAGE.Englsih;
				_lbl_lang.gameObject.SetActive(false);
			}
		}
		else
		{
			// A stored value other than "Korean" or "Japanese" leaves CsDefines.language as it
			// already is until the check below.
			if(PlayerPrefs.GetString ("lang") == "Korean") {
				CsDefines.language = CsDefines.LANGUAGE.Korean;
			} else if(PlayerPrefs.GetString("lang") == "Japanese") {
				CsDefines.language = CsDefines.LANGUAGE.Japanese;
			}

			// A system language other than Korean or Japanese sets English on every launch and hides
			// the language button, as on the first launch.
			if(Application.systemLanguage != SystemLanguage.Korean && Application.systemLanguage != SystemLanguage.Japanese) {
				CsDefines.language = CsDefines.LANGUAGE.Englsih;
				_lbl_lang.gameObject.SetActive(false);
			}
		}
		// The label shows the enum member name, for example Korean.
		UpdateBtnLanguageText();
		AdsStart();
	}

	/// <summary>
	/// Toggles between the system language and English. Enum.Parse throws ArgumentException when
	/// the system language name has no LANGUAGE member, so the button is hidden on such systems.
	/// </summary>
	void BtnLanguage ()
	{
		// On a Korean system a press while Korean switches to Englsih and saves that name, and the
		// next press parses "Korean" back and saves it.
		if((int)CsDefines.language == (int)System.Enum.Parse(typeof(CsDefines.LANGUAGE),Application.systemLanguage.ToString())) {
			CsDefines.language = CsDefines.LANGUAGE.Englsih;
			PlayerPrefs.SetString("lang",CsDefines.LANGUAGE.Englsih.ToString());
		} else {
			CsDefines.language = (CsDefines.LANGUAGE)(int)System.Enum.Parse(typeof(CsDefines.LANGUAGE),Application.systemLanguage.ToString());
			PlayerPrefs.SetString("lang",Application.systemLanguage.ToString());
		}
		UpdateBtnLanguageText();
	}

	void UpdateBtnLanguageText ()
	{
		_lbl_lang.text = CsDefines.language.ToString();
	}

	/// <summary>
	/// With no saved game there is nothing to load or reset, so both controls are hidden.
	/// </summary>
	void CheckSave ()
	{
		if(!PlayerPrefs.HasKey("data")) {
			_load_label.SetActive(false);
			_btn_reset.SetActive(false); 
		}
	}

	/// <summary>
	/// Only the On handlers play the button sound; the Off handlers switch off silently.
	/// </summary>
	public void SfxOn ()
	{
		_am.SFXOn();
		_am.PlaySFX (CsDefines.SFXList.BUTTON);

		_btn_sfxOn.SetActive (true);
		_btn_sfxOff.SetActive(false);

		CsDefines._isSfx = true;
		_csSaveLoad.SaveOption ("sfx",true);
	}

	public void SfxOff ()
	{
		_am.SFXOff();

		_btn_sfxOn.SetActive (false);
		_btn_sfxOff.SetActive(true);

		CsDefines._isSfx = false;
		_csSaveLoad.SaveOption ("sfx",false);
	}

	public void MusicOn ()
	{
		_am.MusicOn();
		_am.PlaySFX (CsDefines.SFXList.BUTTON);

		_btn_musicOn.SetActive (true);
		_btn_musicOff.SetActive(false);

		CsDefines._isMusic = true;
		_csSaveLoad.SaveOption("music",true);
	}

	public void MusicOff ()
	{
		_am.MusicOff();

		_btn_musicOn.SetActive (false);
		_btn_musicOff.SetActive(true);

		CsDefines._isMusic = false;
		_csSaveLoad.SaveOption("music",false);
	}

	void TweenPlay ()
	{
		// Both labels bounce into place over 2 seconds, with the New label starting 0.1 seconds
		// later.
		iTween.MoveTo(_load_label,iTween.Hash("y",-0.07f,"time",2f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.MoveTo(_new_label,iTween.Hash("delay",0.1f,"y",-0.37f,"time",2f,"easetype",iTween.EaseType.easeOutBounce));
	}

	// Update is called once per frame
	void Update ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// On Android, Escape is the back button; holding it or Home quits.
			if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)) 
			{
				Application.Quit();
			}
		}
	}

	void Load()
	{
		_am.PlaySFX (CsDefines.SFXList.BUTTON);
		// Without colliders the labels take no more taps, so a second transition cannot be queued.
		_new_label.collider.enabled = false;
		_load_label.collider.enabled = false;

		CameraWork();
		Invoke("GoToGameScene",2.1f);
	}

	void New()
	{
		_am.PlaySFX (CsDefines.SFXList.BUTTON);

		// Starting a new game replaces any saved CData with a fresh one before the opening scene.
		_csSaveLoad.SetDefault();

		_new_label.collider.enabled = false;
		_load_label.collider.enabled = false;

		CameraWork();
		Invoke("GoToOpeningScene",2.1f);
	}

	void Reset()
	{
		_am.PlaySFX (CsDefines.SFXList.BUTTON);
		// This also removes "lang" and the sound options, so the next launch detects the language
		// again and LoadOption turns music and sound back on.
		PlayerPrefs.DeleteAll();

		CsDefines._play_time = 0;
		
		// Eight skill slots, matching the loops in CsSaveLoad.
		for(int i=0; i<8; i++)
		{
			CsDefines._isPurchasedSkill[i] = false;
		}

		_btn_reset.SetActive(false);
		_load_label.SetActive(false);
	}

	void CameraWork ()
	{
		// The main camera drops to y -5.3 over 1.2 seconds. After a 1.3-second delay, ValueTo
		// feeds values from 1 down to 0.01 into CameraSizing over 1 second.
		iTween.MoveTo (Camera.main.gameObject,iTween.Hash("y",-5.3f,"time",1.2f));
		iTween.ValueTo(gameObject,iTween.Hash("delay",1.3f,"from",1f,"to",0.01f,"time",1f,"onupdate","CameraSizing","easetype",iTween.EaseType.easeInQuad));
		Instantiate(Resources.Load("Prefabs/fadeIn"));
	}

	void CameraSizing (float ortho)
	{
		// Both cameras get the same size, so the world and the UI shrink together.
		_camera.orthographicSize = ortho;
		_uiCamera.orthographicSize = ortho;
	}

	void GoToGameScene ()
	{
		_admob.Hide();
		_directTap.Hide();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("GameScene");
	}

	void GoToOpeningScene ()
	{
		_admob.Hide();
		_directTap.Hide();
		Application.LoadLevel("OpeningScene");
	}

	void AdsStart ()
	{
		// iPhone always shows AdMob. On Android, Random.Range(0,2) returns 0 or 1, so each network
		// is picked half the time. Other platforms show no ad.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_admob.Show();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			if(Random.Range(0,2)==0)
			{
				_admob.Show();
			}
			else
			{
				_directTap.Show();
			}
		}
	}

	public void Alchemists ()
	{
		_am.PlaySFX (CsDefines.SFXList.BUTTON);
		Application.OpenURL ("https://www.facebook.com/examplestudio");
	}
}
