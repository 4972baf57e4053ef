/*
 * Runs one play session. Awake loads saved progress into the hero and this controller, rebuilds
 * upgrade prices from stat levels and applies the sound options. Start then launches coroutines
 * that restart themselves: MakeEnemy spawns enemies up to a chosen count, TicToc advances a
 * per-second clock, and MakeInterest charges the debt each period. The debt is kept as a negative
 * number that Repay moves toward zero by spending gold; once it reaches zero the player becomes
 * retireable and the clock stops. GameOver saves through AutoSaveStatic and then loads the ending
 * scene, and floating damage, critical, guard and prize labels come from pools of 20 reused in
 * turn.
 */
#define NDEBUG

using System;
using UnityEngine;
using System.Collections;

public class CsGM : MonoBehaviour {
    /// <summary>
    /// Ad providers: AdsStart always uses this one on Android, and on iPhone it picks between the
    /// two at random.
    /// </summary>
    public CsAdmob _admob;
    public CsDirectTap _directTap;

    /// <summary>
    /// When set in the inspector, Awake wipes every PlayerPrefs key and resets defaults instead of
    /// loading the save.
    /// </summary>
    public bool _deletePrefs;

    /// <summary>
    /// Rises from 0 to 7 through LeagueUp; LeagueUp raises _tier_champ instead once the league is
    /// at 7.
    /// </summary>
    public int _league;             //current league
    /// <summary>
    /// Counts LeagueUp presses past league 7, and LeagueDown removes these before it lowers
    /// _league.
    /// </summary>
    public int _tier_champ;

    public UILabel _label_league;   //게임 내에서 노출될 리그 라벨

    /// <summary>
    /// Base wait between spawn attempts; MakeEnemy adds a random extra of up to
    /// CsDefines.randomTime_make_enemy.
    /// </summary>
    public float _delay_for_make_enemy;
    public float _delay_for_recuperative;

    public GameObject _prohibit_leagueDown;

    /// <summary>
    /// Negative while money is owed, so -1000 means 1000 is owed, and Repay adds payments to it.
    /// Zero or above means the debt is cleared.
    /// </summary>
    public int _debt;
    public bool _isRetireable;      //휴양의 여부
    public int _delay_for_interest;//이자가 붙는 주기
    /// <summary>
    /// After each period MakeInterest multiplies the debt by (1 + rate), so -1000 at 0.1 becomes
    /// -1100.
    /// </summary>
    public float _rate_of_interest;
    /// <summary>
    /// Fraction of the debt, taken as a positive amount, that MakeInterest sets as the minimum
    /// payment for the period.
    /// </summary>
    public float _rate_of_repay;
    public int _repay;              //이자를 갚는 최저 비용
    public bool _isRepay;           //이자를 갚았는지

    public GameObject _clock;
    /// <summary>
    /// Seconds of the current period already passed. It is saved so that Start can resume
    /// MakeInterest with only the time that remains.
    /// </summary>
    public int _time_elapse;

    public GameObject _btn_repay;   //상환 버튼.
    public UILabel _debt_label;     //빚을 노출하는 라벨

    /// <summary>
    /// Upper bound for IncreaseEnemy; _cur_enemies is the target the player picks, and MakeEnemy
    /// spawns only while _count_enemies is below it.
    /// </summary>
    public int _max_enemies;        //최대 출현 몬스터 수
    public int _cur_enemies;
    public int _count_enemies;      //현재 출현되어있는 몬스터 수
    /// <summary>
    /// Cycles 0 to 9; each spawned enemy gets it and is placed slightly lower on screen by it.
    /// </summary>
    public int _cnt_layer;          //몬스터가 출현할 때 어느 레이어에서 출현하고 있는지

    public UILabel _label_enemies;  //몬스터 수 조절할 때 텍스트

    public GameObject _prohibit_increase;   //몬스터 증가 버튼 클릭 불가 
    public GameObject _prohibit_decrease;   //감소 버튼 클릭 불가

    /// <summary>
    /// Must match the length of the four pool arrays below, because the round-robin indexes wrap
    /// when they reach it.
    /// </summary>
    private int _max_labels = 20;
    private GameObject[] _prizeLabels = new GameObject[20];
    private GameObject[] _damageLabels = new GameObject[20];
    private GameObject[] _criticalLabels = new GameObject[20];
    private GameObject[] _guardLabels = new GameObject[20];
    /// <summary>
    /// Index of the next pooled label to reuse, one per pool.
    /// </summary>
    private int count_prizeLabel;
    private int count_damageLabel;
    private int count_criticalLabel;
    private int count_guardLabel;

    public CsSaveLoad _csSaveLoad;

    public GameObject _btn_musicOn;
    public GameObject _btn_sfxOn;
    public GameObject _btn_musicOff;
    public GameObject _btn_sfxOff;

    
    public GameObject _hero;
    public CsHero _csHero;
    public CsCharacter _csHeroCharacter;
    
    public GameObject _panel_pause;

    /// <summary>
    /// Seconds since the last repeat payment while the repay button is held.
    /// </summary>
    private float _cool_repay;
    private bool _isPressedBtnRepay;

    public Camera _camera;
    public Camera _uiCamera;

    public CsAudioManager _am;

    public GameObject _lbl_gameover;

    private void Awake() {
        // Fixed portrait resolution and frame rate, set before any loading.
        Screen.SetResolution(640, 1136, false, 60);
        Application.targetFrameRate = 60;
        // Runs only on first launch, while the "isAlready" key is missing. Setting the key keeps
        // the tutorial from showing again, and the coroutine freezes time 1.2 seconds later.
        if (!PlayerPrefs.HasKey("isAlready")) {
            StartCoroutine(CoroutinePause(1.2f));

            PlayerPrefs.SetInt("isAlready", 1);
            Tutorial();
        }
        // Legacy data is loaded before the branch below and loaded again inside Load.
        _csSaveLoad.LoadLegacyData();           //Load 더라도 값이 재설정되는 정보 때문에 데이터 성형 필요

        if (_deletePrefs) {
            // DeleteAll also removes the "isAlready" key set above, so the tutorial shows again on
            // the next launch.
            PlayerPrefs.DeleteAll();            //기존 데이터 모두 삭제
            _csSaveLoad.SetDefault();           //모두 초기화
        }
        else {
            _csSaveLoad.LoadData();             //데이터 Load
        }

        // Calling the On or Off method also syncs the toggle buttons and writes the option back
        // through SaveOption.
        if (CsDefines._isMusic) {
            MusicOn();
        } else {
            MusicOff();
        }
        if (CsDefines._isSfx) {
            SfxOn();
        } else {
            SfxOff();
        }
        // Needs an object named EveryPlayManager carrying CsEveryPlay in the scene.
        GameObject.Find("EveryPlayManager").GetComponent<CsEveryPlay>().CheckRecording();
        
        Load();

    }

    private void Load() {       //추후 데이터를 초기화하고자 한다면 이 함수 내에서 초기화
        // Fills CsDefines.data, which the assignments below copy into the hero and into this
        // controller.
        _csSaveLoad.LoadData();             //데이터 Load
        _csSaveLoad.LoadLegacyData();       //유전

        _csHeroCharacter._max_hp    = CsDefines.data._max_hp;
        _csHeroCharacter._hp        = CsDefines.data._hp;
        _csHeroCharacter._str       = CsDefines.data._str;
        _csHeroCharacter._dex       = CsDefines.data._dex;
        _csHeroCharacter._regen     = CsDefines.data._regen;
        _csHeroCharacter._chance    = CsDefines.data._chance;
        _csHeroCharacter._critical_damage = CsDefines.data._critical_damage;
        _csHeroCharacter._speed     = CsDefines.data._speed;
        _csHeroCharacter._charisma  = CsDefines.data._charisma;
        // The hero always starts alive, whatever the save recorded in _isDead.
        _csHeroCharacter._isDead    = false;
        _isRetireable               = CsDefines.data._isRetireable;
        _csHero._gold               = CsDefines.data._gold;
        _debt                       = CsDefines.data._debt;
        _league                     = CsDefines.data._league;
        _tier_champ                 = CsDefines.data._tier_champ;
        _cur_enemies                = CsDefines.data._cur_enemies;
        _time_elapse                = CsDefines.data._elapse;
        _isRepay                    = CsDefines.data._isRepay;
        Debug.Log("PlayTime : " + CsDefines._play_time);
        //가격 맞추기
        for (int stat = CsDefines.init_max_hp; stat < _csHeroCharacter._max_hp; stat += _csHero._max_hp_add) {
            // Prices are rebuilt by compounding from the current hero price: every step above the
            // starting level multiplies the price by CsDefines.addition_add_stat and truncates it
            // to int. Max HP steps by _max_hp_add, so with a start of 100, a step of 10 and a max
            // HP of 130, the loop runs three times.
            _csHero._max_hp_price = (int)(_csHero._max_hp_price * CsDefines.addition_add_stat);
        }
        
        // Other stats step by 1: starting from a price of 100 with a factor of 1.5, two levels
        // above the start give 100 → 150 → 225. Running Load twice on the same hero would compound
        // the prices again.
        for (int stat = CsDefines.init_str; stat < _csHeroCharacter._str; stat ++) {
            _csHero._str_price = (int)(_csHero._str_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_dex; stat < _csHeroCharacter._dex; stat ++) {
            _csHero._dex_price = (int)(_csHero._dex_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_regen; stat < _csHeroCharacter._regen; stat++) {
            _csHero._regen_price = (int)(_csHero._regen_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_chance; stat < _csHeroCharacter._chance; stat++) {
            _csHero._chance_price = (int)(_csHero._chance_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_critical_damage; stat < _csHeroCharacter._critical_damage; stat++) {
            _csHero._critical_damage_price = (int)(_csHero._critical_damage_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_speed; stat < _csHeroCharacter._speed; stat++) {
            _csHero._speed_price = (int)(_csHero._speed_price * CsDefines.addition_add_stat);
        }
        for (int stat = CsDefines.init_charisma; stat < _csHeroCharacter._charisma; stat++) {
            _csHero._charisma_price = (int)(_csHero._charisma_price * CsDefines.addition_add_stat);
        }
        //스킬 구매 여부 불러오기
        for (int i = 0; i < 8; i++) {
            // Eight skill slots. Purchased skills get their button refreshed and begin in the
            // cooling state.
            _csHero._isPurchaseSkill[i] = CsDefines._isPurchasedSkill[i];
            _csHero._isCoolingSkill[i] = false;
            if (_csHero._isPurchaseSkill[i]) {
                _csHero.UpdateSkillButton(i);
                _csHero._isCoolingSkill[i] = true;
            }
        }

    }

    private void Start() {
        // Interest runs only while the debt is still owed. The first wait is what remains of the
        // saved period: a period of 60 with 45 elapsed waits 15 seconds.
        if (!_isRetireable) {
            StartCoroutine("MakeInterest", _delay_for_interest - _time_elapse);
        }

        // Coroutines are started by string name, so the StopCoroutine calls by name in
        // MakeInterest and Repay can end them.
        StartCoroutine("MakeEnemy",_delay_for_make_enemy);
        StartCoroutine("TicToc", 1);
        UpdateLeague(false);
        UpdateDebtLabel();
        UpdateEnemiesLabel();
        UpdateRepay();             //repay의 비용을 라벨에 노출

        _csHero.UpdateGoldLabel();
        _csHero.UpdateEnergyBar();
        _csHero.UpdateStatLabel();

        // Each pool is instantiated once here and then reused by Prize and the label methods.
        GameObject _damageLabelPrefab = Resources.Load("Prefabs/damageLabel") as GameObject;
        GameObject _criticalLabelPrefab = Resources.Load("Prefabs/criticalLabel") as GameObject;
        GameObject _guardLabelPrefab = Resources.Load("Prefabs/guardLabel") as GameObject;
        GameObject _prizeLabelPrefab = Resources.Load("Prefabs/prizeLabel") as GameObject;

        for (int i = 0; i < _max_labels; ++i) {
            _damageLabels[i] = Instantiate(_damageLabelPrefab) as GameObject;
            _criticalLabels[i] = Instantiate(_criticalLabelPrefab) as GameObject;
            _guardLabels[i] = Instantiate(_guardLabelPrefab) as GameObject;
            _prizeLabels[i] = Instantiate(_prizeLabelPrefab) as GameObject;
        }
        _am.PlayMusic(CsDefines.MusicList.GAME);

        AdsStart();
    }

    private void AdsStart() {
        // On Android the first provider is always used; on iPhone Random.Range(0, 2) returns 0 or
        // 1, giving each provider half the launches.
        if (Application.platform == RuntimePlatform.Android) {
            _admob.Show();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            if (UnityEngine.Random.Range(0, 2) == 0) _admob.Show();
            else _directTap.Show();
        }
    }

    IEnumerator CoroutinePause(float delay) {
        yield return new WaitForSeconds(delay);
        // WaitForSeconds counts scaled time, so the freeze comes after 1.2 seconds of play.
        // CloseInfo sets the scale back to 1.
        Time.timeScale = 0;
    }

    public void Tutorial() {
        // On iPhone the large banner is dismissed before the tutorial starts.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            DirectTapPluginAndroid.LargeBanner.Dismiss();
        }
        // Adding CsTutorial to the scene's TutorialManager object starts the tutorial, and the
        // pause panel is hidden.
        GameObject tutorialMgrPrefab = GameObject.Find("TutorialManager").gameObject;
        tutorialMgrPrefab.AddComponent<CsTutorial>();
        _panel_pause.SetActive(false);
    }

    public void OpenInfo() {
        // The info panel is shown by moving it to the origin; CloseInfo moves it off screen again.
        GameObject.Find("info").gameObject.transform.position = Vector2.zero;

        // Texts are replaced only for Korean and Japanese; any other language keeps the label
        // texts the panel already has.
        if(CsDefines.language == CsDefines.LANGUAGE.Korean) {
            GameObject.Find("info/hp").GetComponent<UILabel>().text = "최대 체력 증가";
            GameObject.Find("info/recovery").GetComponent<UILabel>().text = "체력 회복량 증가";
            GameObject.Find("info/str").GetComponent<UILabel>().text = "공격력 증가";
            GameObject.Find("info/dex").GetComponent<UILabel>().text = "방어확률";
            GameObject.Find("info/chance").GetComponent<UILabel>().text = "치명타공격 확률";
            GameObject.Find("info/cri-damage").GetComponent<UILabel>().text = "치명타공격력";
            GameObject.Find("info/speed").GetComponent<UILabel>().text = "이동,공격속도";
            GameObject.Find("info/charisma").GetComponent<UILabel>().text = "파이트머니 증가";
            GameObject.Find("info/time").GetComponent<UILabel>().text = "빚 상환의 기한";
            GameObject.Find("info/everyplay").GetComponent<UILabel>().text = "플레이 영상 녹화";
            GameObject.Find("info/league").GetComponent<UILabel>().text = "리그 조절. 리그가 높아질수록 파이트머니 증가";
            GameObject.Find("info/skill").GetComponent<UILabel>().text = "스킬 구매, 사용";
            GameObject.Find("info/enemy count").GetComponent<UILabel>().text = "최대 적 숫자 조절.";
            GameObject.Find("info/repay").GetComponent<UILabel>().text = "빚 추가 상환";
            GameObject.Find("info/gold").GetComponent<UILabel>().text = "빚을 갚거나 능력치를 올리는데 사용할 수 있는 돈.";
            GameObject.Find("info/left").GetComponent<UILabel>().text = "좌로 이동";
            GameObject.Find("info/right").GetComponent<UILabel>().text = "우로 이동";
            GameObject.Find("info/debt").GetComponent<UILabel>().text = "최종적으로 갚아야 할 빚의 금액";
        } else if(CsDefines.language == CsDefines.LANGUAGE.Japanese) {
            GameObject.Find("info/hp").GetComponent<UILabel>().text = "最大の体力が増加";
            GameObject.Find("info/recovery").GetComponent<UILabel>().text = "体力の回復量が増加";
            GameObject.Find("info/str").GetComponent<UILabel>().text = "攻撃力が増加";
            GameObject.Find("info/dex").GetComponent<UILabel>().text = "防御確率が増加し、敵の防御確率を減少";
            GameObject.Find("info/chance").GetComponent<UILabel>().text = "クリティカル攻撃確率が増加し、クリティカル攻撃を打たれない確率が増加";
            GameObject.Find("info/cri-damage").GetComponent<UILabel>().text = "クリティカル・ダメージが増加";
            GameObject.Find("info/speed").GetComponent<UILabel>().text = "移動速度と攻撃速度が増加";
            GameObject.Find("info/charisma").GetComponent<UILabel>().text = "ファイト・マネーが増加";
            GameObject.Find("info/time").GetComponent<UILabel>().text = "借金の返済の期限を表す";
            GameObject.Find("info/everyplay").GetComponent<UILabel>().text = "プレイ動画を録画";
            GameObject.Find("info/league").GetComponent<UILabel>().text = "リーグを調節。リーグのレベルが高くなればなるほどファイトマネーが増加";
            GameObject.Find("info/skill").GetComponent<UILabel>().text = "スキルを買って使用";
            GameObject.Find("info/enemy count").GetComponent<UILabel>().text = "最大の敵の数を調節する";
            GameObject.Find("info/repay").GetComponent<UILabel>().text = "借金を追加で返済";
            GameObject.Find("info/gold").GetComponent<UILabel>().text = "借金を返済したり、能力値をアップするのに使用できるお金";
            GameObject.Find("info/left").GetComponent<UILabel>().text = "左に移動";
            GameObject.Find("info/right").GetComponent<UILabel>().text = "右に移動";
            GameObject.Find("info/debt").GetComponent<UILabel>().text = "最終的に返済する借金の金額を表す";
        }
    }
    public void CloseInfo() {
        Time.timeScale = 1;
        // Parks the panel at (-10, -10), out of view, and restarts time.
        GameObject.Find("info").gameObject.transform.position = new Vector2(-10, -10);
    }


    /// <summary>
    /// Shows the pause panel by activating it and moving it to the origin, then stops time at 0.
    /// </summary>
    public void Pause() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            new DirectTapPluginAndroid.LargeBanner().SetBannerPosition("'bottom'").Show();
        }
        _panel_pause.SetActive(true);
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        System.GC.Collect();
        _panel_pause.transform.position = new Vector2(0, 0);
        Time.timeScale = 0;
    }
    public void Resume() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            DirectTapPluginAndroid.LargeBanner.Dismiss();
        }
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        // Resume hides the panel by moving it to (2, 0) and leaves it active.
        _panel_pause.transform.position = new Vector2(2, 0);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Saves before leaving. AutoSaveStatic already calls SaveData, and both saves are then called
    /// again.
    /// </summary>
    public void GoMain() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            DirectTapPluginAndroid.LargeBanner.Dismiss();
        }
        _admob.Hide();
        _directTap.Hide();
        AutoSaveStatic();
        _csSaveLoad.SaveData();
        _csSaveLoad.SaveLegacyData();
        // Time.timeScale carries across scene loads, so it is reset before loading the main scene.
        Time.timeScale = 1;
        Application.LoadLevel("MainScene");
    }

    #region Sounds
    /// <summary>
    /// The click sound plays after sound is switched on so that it can be heard; the Off methods
    /// play none.
    /// </summary>
    public void SfxOn() {
        _am.SFXOn();
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        _btn_sfxOn.SetActive(true);
        _btn_sfxOff.SetActive(false);
        CsDefines._isSfx = true;

        _csSaveLoad.SaveOption("sfx", true);
    }
    public void SfxOff() {
        _am.SFXOff();
        _btn_sfxOn.SetActive(false);
        _btn_sfxOff.SetActive(true);
        CsDefines._isSfx = false;

        _csSaveLoad.SaveOption("sfx", false);
    }
    public void MusicOn() {
        _am.MusicOn();
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        _btn_musicOn.SetActive(true);
        _btn_musicOff.SetActive(false);
        CsDefines._isMusic = true;

        _csSaveLoad.SaveOption("music", true);
    }
    public void MusicOff() {
        _am.MusicOff();
        _btn_musicOn.SetActive(false);
        _btn_musicOff.SetActive(true);
        CsDefines._isMusic = false;

        _csSaveLoad.SaveOption("music", false);
    }
#endregion
    #region Over & Interest & Repay

    /// <summary>
    /// Saves first, then picks the message in this order: dead, then not retireable (a missed
    /// payment), then congratulations for a retireable player. Only the two failure cases turn both
    /// cameras grey.
    /// </summary>
    public void GameOver() {        
        AutoSaveStatic();
        // 검게 전체 화면을 덮는다.
        _lbl_gameover.SetActive(true);
        // 자막
        if (_csHero._isDead) {             //사망하면
            if(CsDefines.language == CsDefines.LANGUAGE.Korean) {
                _lbl_gameover.GetComponent<UILabel>().text = "당신은 죽었습니다.";
            } else if(CsDefines.language == CsDefines.LANGUAGE.Japanese) {
                _lbl_gameover.GetComponent<UILabel>().text = "あなたは死んで\nしまった。";
            } else {
                _lbl_gameover.GetComponent<UILabel>().text = "You Died...";
            }
            _camera.GetComponent<GrayscaleEffect>().enabled = true;
            _uiCamera.GetComponent<GrayscaleEffect>().enabled = true;
        } else if (!_isRetireable) {      //이자를 갚지 못하면
            if (CsDefines.language == CsDefines.LANGUAGE.Korean) {
                _lbl_gameover.GetComponent<UILabel>().text = "빚을 갚지 못하였습니다.";
            } else if (CsDefines.language == CsDefines.LANGUAGE.Japanese) {
                _lbl_gameover.GetComponent<UILabel>().text = "借金を\n返せなかった。";
            } else {
                _lbl_gameover.GetComponent<UILabel>().text = "Delayed paying a debt.";
            }
            _camera.GetComponent<GrayscaleEffect>().enabled = true;
            _uiCamera.GetComponent<GrayscaleEffect>().enabled = true;
        } else {
            if (CsDefines.language == CsDefines.LANGUAGE.Korean) {
                _lbl_gameover.GetComponent<UILabel>().text = "축하합니다!";
            } else if (CsDefines.language == CsDefines.LANGUAGE.Japanese) {
                _lbl_gameover.GetComponent<UILabel>().text = "おめでとうございます";
            } else {
                _lbl_gameover.GetComponent<UILabel>().text = "Congratulations!";
            }
        }
        _camera.GetComponent<MotionBlur>().enabled = true;  // 모션블러
        // Invoke counts scaled time, so at 0.65 the 2.7 second wait below lasts about 4.2 real
        // seconds.
        Time.timeScale = 0.65f;    // 0.65배 느리게
        // After a 2 second delay the tween drives the camera size from 1 to 0.01 over 0.75
        // seconds, calling CameraSizing on each update.
        iTween.ValueTo(this.gameObject,
                            iTween.Hash("delay", 2.0f,
                                        "time", 0.75f,
                                        "from", 1.0f,
                                        "to", 0.01f,
                                        "onupdate","CameraSizing",
                                        "easetype", iTween.EaseType.easeInQuad));
        // Timed so that the scene changes at about the end of the zoom (2.0 + 0.75).
        Invoke("GoToEndingScene", 2.7f);
    }

    void CameraSizing(float ortho) {
        // Both cameras get the same orthographic size so the UI zooms together with the world.
        _camera.orthographicSize = ortho;
        _uiCamera.orthographicSize = ortho;
    }

    //게임이 끝났을 때.
    void GoToEndingScene() {
        // Ads are hidden and the time scale is set back to 1 before the ending scene loads.
        _admob.Hide();
        _directTap.Hide();
        _am.PlaySFX(CsDefines.SFXList.TIME);
        Time.timeScale = 1;
        Application.LoadLevel("EndingScene");
    }

    void AutoSaveStatic() {
        // Copies the live values into CsDefines.data and then writes them with SaveData.
        _csSaveLoad.SaveLegacyData();

        CsDefines.data._max_hp = _csHeroCharacter._max_hp;
        CsDefines.data._hp = _csHeroCharacter._hp;
        // Skill buffs are subtracted from strength, dexterity and speed so that only bought levels
        // are saved: strength 12 with a buff of 3 saves 9.
        CsDefines.data._str = _csHeroCharacter._str - _csHero._buffed_str;
        CsDefines.data._dex = _csHeroCharacter._dex - _csHero._buffed_dex;
        CsDefines.data._regen = _csHeroCharacter._regen;
        CsDefines.data._chance = _csHeroCharacter._chance;
        CsDefines.data._critical_damage = _csHeroCharacter._critical_damage;
        CsDefines.data._speed = _csHeroCharacter._speed - _csHero._buffed_speed;
        CsDefines.data._charisma = _csHeroCharacter._charisma;
        for(int i=0;i<8;i++) {
            CsDefines._isPurchasedSkill[i] = _csHero._isPurchaseSkill[i];
        }

        CsDefines.data._isRetireable = _isRetireable;
        CsDefines.data._gold = _csHero._gold;
        CsDefines.data._isDead = _csHero._isDead;
        CsDefines.data._debt = _debt;
        CsDefines.data._league = _league;
        CsDefines.data._tier_champ = _tier_champ;
        CsDefines.data._cur_enemies = _cur_enemies;
        CsDefines.data._elapse = _time_elapse;
        CsDefines.data._isRepay = _isRepay;
        // Every call adds one full interest period to the play time, including the calls made from
        // GameOver and GoMain.
        CsDefines._play_time += _delay_for_interest;
        _csSaveLoad.SaveData();
    }
    
    //일정 시간이 지나면 이자가 붙음.
    //rate 비율 만큼 이자가 붙고
    //price 만큼 갚지 않으면 게임 오버
    IEnumerator MakeInterest(float delay) {
        // Resets the clock bar to full width at the start of each period.
        _clock.transform.localScale = new Vector2(.8f, 0.5f);
        // Minimum payment for the period. A debt of -5000 at a rate of 0.05 gives 250; -1000 gives
        // 50, which is raised to 100; a debt of -80 gives exactly 80, so the payment never exceeds
        // what is owed.
        _repay = Mathf.Abs((int)(_debt * _rate_of_repay));
        if(_repay <= 100) {
            _repay = 100;   //최소 100은 갚도록
        }
        if(_debt >= -100) {
            _repay = Mathf.Abs(_debt);  //만약 100 보다 안 남았다면 그 값을 그대로
        }
        UpdateRepay();
        yield return new WaitForSeconds(delay);
        // If the player has not paid during the period, the minimum is taken from gold when there
        // is enough. Otherwise the clock stops, the elapsed time is set to one second short of the
        // period, and the run ends.
        if (!_isRepay) {
            if (_csHero._gold >= _repay) {
                Repay();
            }
            else {
                StopCoroutine("TicToc");
                _time_elapse = _delay_for_interest-1;
                GameOver();   //_gold가 _price 보다 작으면 gameOver
            }
        }
        // Interest is charged whether or not a payment was made. The int cast truncates toward
        // zero, so -1050 at 0.1 becomes -1155.
        _debt = (int)(_debt * (1 + _rate_of_interest));
        UpdateDebtLabel();
        iTween.PunchPosition(_debt_label.gameObject, iTween.Hash("y", .05f, "time", 1));
        // A payment made during the period starts the next period from zero; _isRepay is then
        // cleared so the next period needs a new payment.
        if(_isRepay) {  //만약 갚으면 시간차 초기화.
            _time_elapse = 0;
        }
        _isRepay = false;
        AutoSaveStatic();

        // While the debt is owed, the coroutine schedules itself for a full period. Otherwise it
        // is not restarted, and any debt at zero or above is moved into gold.
        if(!_isRetireable) {
            StartCoroutine("MakeInterest", _delay_for_interest);
        } else if(_debt >= 0) {
            _isRepay = true;

            _csHero._gold += _debt;
            UpdateDebtLabel();
            _csHero.UpdateGoldLabel();
        }
        _am.PlaySFX(CsDefines.SFXList.TIME);
    }

    IEnumerator TicToc(float delay) {
        // Once retireable, the clock shows a fixed width and TicToc does not restart.
        if(_isRetireable) {
            _clock.transform.localScale = new Vector2(.8f, 0.5f);
        } else { 
            yield return new WaitForSeconds(delay);
            _time_elapse++;
            // The bar shrinks with the time left: with a period of 60 and 15 seconds elapsed it is
            // 45/60 × 0.8 = 0.6 wide. The end of the period itself is handled by MakeInterest, not
            // here.
            _clock.transform.localScale = new Vector2((float)(_delay_for_interest-_time_elapse)/_delay_for_interest*.8f, 0.5f);
            if((_delay_for_interest-_time_elapse)<=5) {
                // A tick plays in each of the last five seconds.
                _am.PlaySFX(CsDefines.SFXList.BUTTON);
            }
            // Schedules itself by name so that StopCoroutine("TicToc") can end the chain.
            StartCoroutine("TicToc",1);
        }
    }

    void Update() {
        _cool_repay += Time.deltaTime;

        // While the button is held, a payment repeats each time more than 0.15 seconds have
        // passed. _cool_repay keeps growing while the button is up, so the first payment of a hold
        // comes on the next frame.
        if (_isPressedBtnRepay && _cool_repay > 0.15f) {   //상환 버튼을 누르고 있었다면,
            Repay();
            _cool_repay = 0;
        }
    }

    //상환 버튼을 누르고 있는지
    public void PressBtnRepay() {
        // Called on press and on release; Update performs the payments while the hold lasts.
        _isPressedBtnRepay = true;
    }
    public void ReleaseBtnRepay() {
        _isPressedBtnRepay = false;
    }
    

    //repay의 비용만큼 갚음. gold 소모
    public void Repay() {
        // A retireable player's press ends the run, and GameOver shows the congratulation text
        // because _isRetireable is true.
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        if (_isRetireable) {
            _btn_repay.collider.enabled = false;
            // The disabled button gets no release, so the hold ends here.
            _isPressedBtnRepay = false;
            GameOver();
            return;
        }
        // Pays only when gold covers the full minimum: a debt of -300 with a payment of 100
        // becomes -200. Setting _isRepay tells MakeInterest that this period is paid.
        if (_csHero._gold >= _repay) {
            _debt += _repay;
            _csHero._gold -= _repay;
            _isRepay = true;    //이번 주간에 상환을 했다면 갚았다고 판단

            CsDefines.data._total_repayment += _repay;

        }
        // Any payment beyond the remaining debt comes back as gold. Clearing the debt stops the
        // countdown and interest coroutines for good, and ends the hold, so retiring takes a new
        // press.
        if (_debt >= 0 && !_isRetireable) {
            _isPressedBtnRepay = false;
            _am.PlaySFX(CsDefines.SFXList.REPAY);
            _clock.transform.localScale = new Vector2(.87f, 0.5f);
            // A debt of -80 paid with 100 leaves 20, and those 20 are added to gold before the
            // debt is set to zero.
            _csHero._gold += _debt;
            _repay = 0;
            _debt = 0;
            _isRetireable = true;
            StopCoroutine("TicToc");
            StopCoroutine("MakeInterest");
        }
        UpdateRepay();
        _csHero.UpdateGoldLabel();
        UpdateDebtLabel();
    }

    //값을 _repay에 맞추어 업데이트
    public void UpdateRepay() {
        // Once the debt is cleared the button reads "retire"; until then it shows the current
        // minimum payment.
        if(_debt >= 0) {
            _btn_repay.GetComponent<UILabel>().text = "retire";        //문구 상환에서 귀가로 되면서
        }
        else
        {
            _btn_repay.GetComponent<UILabel>().text = "repay\n" + _repay;
        }
    }


    public void UpdateDebtLabel() {
        _debt_label.text = "" + _debt;
    }

    #endregion

    #region Make Enemy

    IEnumerator MakeEnemy(float delay) {
        // Each pass waits the base delay plus a random extra. The argument is not used in this
        // calculation.
        float nextDelay = UnityEngine.Random.Range(0, CsDefines.randomTime_make_enemy)+_delay_for_make_enemy;
        yield return new WaitForSeconds(nextDelay);
        // Spawns only while fewer enemies have been made than the chosen target.
        if (_count_enemies < _cur_enemies) {
            // Random.Range(0, 14) returns 0 to 13, so one spawn in 14 is a cat.
            int r = UnityEngine.Random.Range(0,14);
            GameObject enemy;
            float y;
            if(r==0) {
                enemy = Resources.Load("Prefabs/cat") as GameObject;

                // The references are set on the prefab loaded from Resources before it is
                // instantiated.
                enemy.GetComponent<CsCat>()._gm = this;
                enemy.GetComponent<CsCat>()._count_enemy = _cnt_layer;
                enemy.GetComponent<CsCat>()._hero = _hero;
                enemy.GetComponent<CsCat>()._csHero = _csHero;
                enemy.GetComponent<CsCat>()._targetEnemy = _hero;
                enemy.GetComponent<CsEnemy>()._isCat = true;
                y = .226f;
            } else {
                enemy = Resources.Load("Prefabs/enemy") as GameObject;
                enemy.GetComponent<CsCharacter>()._count_enemy = _cnt_layer;
                enemy.GetComponent<CsCharacter>()._hero = _hero;
                enemy.GetComponent<CsCharacter>()._csHero = _csHero;
                enemy.GetComponent<CsCharacter>()._targetEnemy = _hero;
                y = 0.26f;
            }
            enemy.GetComponent<CsEnemy>()._hero = _hero;
            enemy.GetComponent<CsEnemy>()._csHero = _csHero;
            enemy.GetComponent<CsEnemy>()._gm = this;

            // Enemies enter from the left or the right edge (x = ∓0.6), each side half the time.
            r = UnityEngine.Random.Range(0, 2);
            if (r == 0) {
                Instantiate(enemy, new Vector3(-.6f, y - _cnt_layer * .003f), Quaternion.identity);
            } else {
                Instantiate(enemy, new Vector3(+.6f, y - _cnt_layer * .003f), Quaternion.identity);
            }
            _count_enemies++;
            // The layer wraps after 9, so the downward offset repeats every ten spawns, ranging
            // from 0 to 0.027.
            _cnt_layer++;
            if (_cnt_layer >= 10) _cnt_layer = 0;
        }

        StartCoroutine("MakeEnemy", nextDelay);

    }

    /// <summary>
    /// The label shows the league enum name, plus the champion tier once it is above 0.
    /// </summary>
    void UpdateLeague(bool isCharged = true) {
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        if(_tier_champ>0)
            _label_league.text = (CsDefines.LEAGUES)_league + " " + _tier_champ + " league";
        else {
            _label_league.text = (CsDefines.LEAGUES)_league + " league";
        }

        // Every league change removes all enemies from the field.
        DisappearAllEnemy();
        // Changing league costs gold: league 3 at tier 0 costs 3*30*3 = 270, and league 0 is free.
        // Start shows the league without charging for it.
        if (isCharged) _csHero._gold -= _league * 30 * (_league + _tier_champ);
        _csHero.UpdateGoldLabel();
        // The league-down button is blocked at league 0, matching the guard in LeagueDown.
        if (_league <= 0) {
            _prohibit_leagueDown.SetActive(true);
        } else {
            _prohibit_leagueDown.SetActive(false);
        }
    }

    public void LeagueUp() {
        // There is no upper limit on _tier_champ past league 7.
        if(_league<7)
            _league++;
        else
            _tier_champ++;
        UpdateLeague();
    }
    public void LeagueDown() {
        // Does nothing at league 0. Otherwise tiers come off first: league 7 tier 2 becomes league
        // 7 tier 1. UpdateLeague then charges for the new league, so going down also costs gold.
        if(_league > 0){

            if(_tier_champ>0)
                _tier_champ--;
            else
                _league--;
            UpdateLeague();
        }

    }

    /// 몬스터 조절에 관련된 함수

    public void IncreaseEnemy() {
        // Stops at _max_enemies. The increase blocker in UpdateEnemiesLabel uses a fixed 10
        // instead.
        if (_cur_enemies < _max_enemies) {
            _cur_enemies++;
            UpdateEnemiesLabel();
        }
    }
    public void DecreaseEnemy() {
        // Keeps the target at 1 or more.
        if (_cur_enemies >= 2) {
            _cur_enemies--;
            UpdateEnemiesLabel();
        }
    }
    void UpdateEnemiesLabel() {
        _am.PlaySFX(CsDefines.SFXList.BUTTON);
        _label_enemies.text = "vs " + _cur_enemies;

        // Blockers cover the buttons at the limits 1 and 10.
        if (_cur_enemies <= 1) {
            _prohibit_decrease.SetActive(true);
        } else {
            _prohibit_decrease.SetActive(false);
        }
        if (_cur_enemies >= 10) {
            _prohibit_increase.SetActive(true);
        } else {
            _prohibit_increase.SetActive(false);
        }
    }

    public void DisappearAllEnemy() {       //리그가 바뀌면 맵에 있는 적을 모두 제거
        // Finds every object tagged "enemy"; each one must carry CsEnemy. The hero's Slain is
        // called once afterwards.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject enemy in enemies) {
            enemy.GetComponent<CsEnemy>().Disappear();
        }
        _csHero.Slain();
    }

    
    public void Prize(int prize, GameObject target) {
        // Shows the amount on a pooled label and adds it to gold. The 21st prize reuses the first
        // label.
        _prizeLabels[count_prizeLabel].GetComponent<CsPrizeLabel>().Appear(prize, target);
        _csHero._gold += prize;
        _csHero.UpdateGoldLabel();
        count_prizeLabel++;
        if (count_prizeLabel >= _max_labels) count_prizeLabel = 0;
    }

    #endregion
    #region Notice

    public void Acclamation() {       // 환호
        // With integer arguments Random.Range returns an int from 0 to 149. A threshold of 10.35
        // (league 7 adds 0.35) lets rolls 0 to 10 pass, 11 in 150.
        float randomness = UnityEngine.Random.Range(0, 150);
        if (randomness <=(CsDefines.acclamation_percent + 0.05f * _league)) {
            _am.PlaySFX(CsDefines.SFXList.BRAVO);
            // Picks one of four items, and each gets a shadow at the same random x on the ground
            // line (y 0.19).
            int r = UnityEngine.Random.Range(0, 4);
            GameObject item;
            /* 
             * 0 : diamond
             * 1 : rose
             * 2 : potion
             * 3 : mushroom
             */
            float rX = UnityEngine.Random.Range(-.4f, .4f);
            Vector2 vec = new Vector2(rX, 1);
            switch (r){
            case 0:
                item = Instantiate(Resources.Load("Prefabs/item_diamond") as GameObject, vec, Quaternion.identity) as GameObject;
                GameObject itemShadow = Instantiate(Resources.Load("Prefabs/shadow"), new Vector2(rX, .190f), Quaternion.identity) as GameObject;
                item.GetComponent<CsItemDiamond>()._shadow = itemShadow;
                break;
            case 1:
                item = Instantiate(Resources.Load("Prefabs/item_rose") as GameObject, vec, Quaternion.identity) as GameObject;
                itemShadow = Instantiate(Resources.Load("Prefabs/shadow"), new Vector2(rX, .190f), Quaternion.identity) as GameObject;
                item.GetComponent<CsItemRose>()._shadow = itemShadow;
                break;
            case 2:
                item = Instantiate(Resources.Load("Prefabs/item_potion") as GameObject, vec, Quaternion.identity) as GameObject;
                itemShadow = Instantiate(Resources.Load("Prefabs/shadow"), new Vector2(rX, .190f), Quaternion.identity) as GameObject;
                item.GetComponent<CsItemPotion>()._shadow = itemShadow;
                break;
            case 3:
                item = Instantiate(Resources.Load("Prefabs/item_mushroom") as GameObject, vec, Quaternion.identity) as GameObject;
                itemShadow = Instantiate(Resources.Load("Prefabs/shadow"), new Vector2(rX, .190f), Quaternion.identity) as GameObject;
                item.GetComponent<CsItemMushroom>()._shadow = itemShadow;
                break;
            }

            // Bravo!
            GameObject bravo = Instantiate(Resources.Load("Prefabs/bravo") as GameObject, new Vector2(rX, 0.63f), Quaternion.identity) as GameObject;
            // The bravo sign is destroyed after 1.5 seconds.
            bravo.GetComponent<CsDestroy>().DestroyMe(1.5f);
            bravo.GetComponent<CsDestroy>().ITweenPunchMe();
        }
    }

    /// <summary>
    /// Same round-robin pool as Prize: slots wrap after 20, so a label still showing is reused.
    /// </summary>
    public void DamageLabel(int damage, GameObject target) {
        _damageLabels[count_damageLabel].GetComponent<CsDamageLabel>().Appear(damage, target);
        count_damageLabel++;
        if (count_damageLabel >= _max_labels) count_damageLabel = 0;
    }
    public void CriticalLabel(int damage, GameObject target) {
        _criticalLabels[count_criticalLabel].GetComponent<CsCriticalLabel>().Appear(damage, target);
        count_criticalLabel++;
        if (count_criticalLabel >= _max_labels) count_criticalLabel = 0;
    }
    public void GuardLabel(GameObject target) {
        _guardLabels[count_guardLabel].GetComponent<CsGuardLabel>().Appear(target);
        count_guardLabel++;
        if (count_guardLabel >= _max_labels) count_guardLabel = 0;
    }
    #endregion
}
