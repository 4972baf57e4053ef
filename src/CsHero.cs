/*
 * Runs the hero's shop, skills and HUD: gold buys stat upgrades and eight skills, skill cooldowns
 * advance every frame, and the labels, price colours and HP bar are kept in step. Awake caches the
 * CsCharacter, the game manager it holds and the UILabel behind every stat and price object, so
 * the Update methods depend on it having run first. Each upgrade or skill button spends _gold,
 * changes a stat on CsCharacter, then refreshes the HUD through UpdateStatLabel and
 * UpdateGoldLabel. The skill arrays are index-aligned in the order heal, spear, charge,
 * thunderbolt, roar, whirlwind, berserk, smite. Using a skill resets its timer for Cooltime to
 * advance, and several skills finish in an After method called once their animation has played.
 * The live whirlwind object and the berserk buff amounts are kept between calls and undone by
 * TerminateSkillWhirlwind and by the end of the Berserk coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public class CsHero : MonoBehaviour
{
	/// <summary>
	/// Gold available for purchases; each purchase path calls UpdateGoldLabel after changing it so
	/// the price colours and clock colour follow.
	/// </summary>
	public int _gold;
	public bool _isDead;
	public bool _isAuto;
	/// <summary>
	/// Set when a charge starts and cleared only in AfterSkillCharge.
	/// </summary>
	public bool _isCharging;
	/// <summary>
	/// The two direction flags are exclusive: each press handler sets its own flag and clears the
	/// other, and releasing leaves them as they are.
	/// </summary>
	public bool _willGoLeft;
	public bool _willGoRight;

	// price add
	public int _max_hp_add; // 고정(consts)
	/// <summary>
	/// Current price of the next max HP step; after each purchase it is multiplied by
	/// CsDefines.addition_add_stat and truncated to int, like every other stat price below.
	/// </summary>
	public int _max_hp_price; // 증감
	public int _speed_price;
	public int _regen_price;
	public int _str_price;
	public int _dex_price;
	public int _chance_price;
	public int _critical_damage_price;
	public int _charisma_price;

	// skill
	public float[] _skill_cooltime = new float[8];
	/// <summary>
	/// Seconds since each skill was last used, clamped to the matching _skill_cooltime; reset to 0
	/// on use and advanced by Cooltime and both Cooldown overloads.
	/// </summary>
	public float[] _skill_time_later = new float[8];
	/// <summary>
	/// True from a skill's use until its elapsed time reaches its cooltime; while true the skill's
	/// Skill method ignores presses.
	/// </summary>
	public bool[] _isCoolingSkill = new bool[8];
	public bool[] _isPurchaseSkill = new bool[8];
	public int[] _skill_price = new int[8];
	/// <summary>
	/// True while the Berserk coroutine's buff is applied; SkillBerserk will not start a second one
	/// meanwhile.
	/// </summary>
	public bool _isBerserk;
	/// <summary>
	/// The exact amounts berserk added to str, dex and speed, kept so the same amounts can be taken
	/// off when the buff ends.
	/// </summary>
	public int _buffed_str;
	public int _buffed_dex;
	public int _buffed_speed;
	/// <summary>
	/// The running whirlwind instance, parented to the hero, or null when none is active.
	/// </summary>
	private GameObject _whirlwind;

	// component
	public CsGM _gm;
	public CsCharacter _csChar;

	// UI
	public GameObject _hp_bar;
	public UILabel _hud_hp;

	// Stat add
	public GameObject _object_gold;
	private UILabel _hud_gold;

	public GameObject _object_max_hp_add;
	private UILabel _hud_max_hp_price;
    public GameObject _object_max_hp;
    private UILabel _hud_max_hp;

	public GameObject _object_speed_add;
    private UILabel _hud_speed_price;
    public GameObject _object_speed;
    private UILabel _hud_speed;

	public GameObject _obejct_regen_add;
    private UILabel _hud_regen_price;
    public GameObject _object_regen;
    private UILabel _hud_regen;

	public GameObject _object_str_add;
    private UILabel _hud_str_price;
    public GameObject _object_str;
    private UILabel _hud_str;

	public GameObject _object_dex_add;
    private UILabel _hud_dex_price;
    public GameObject _object_dex;
    private UILabel _hud_dex;

	public GameObject _object_chance_add;
    private UILabel _hud_chance_price;
    public GameObject _object_chance;
    private UILabel _hud_chance;

	public GameObject _object_critical_damage_add;
    private UILabel _hud_critical_damage_price;
    public GameObject _object_critical_damage;
    private UILabel _hud_critical_damage;

	public GameObject _object_charisma_add;
    private UILabel _hud_charisma_price;
    public GameObject _object_charisma;
    private UILabel _hud_charisma;

    public GameObject[] _skill_cover = new GameObject[8]; // 쿨타임 캐버
    public UISprite[] _cool_frame = new UISprite[8]; // 쿨타임 액티브 판단 프레임
    public UIButton[] _skill = new UIButton[8]; // 스킬 버튼
    public UILabel[] _skill_price_label = new UILabel[8]; // 스킬 가격 라벨

	void Awake()
	{
		// get component
		_csChar = transform.GetComponent<CsCharacter>();
		// The game manager comes from the CsCharacter on the same object, so it is whatever that
		// component holds when this Awake runs.
		_gm = _csChar._gm;
		
		// connect object to label
		_hud_max_hp = _object_max_hp.GetComponent<UILabel>();
		_hud_speed = _object_speed.GetComponent<UILabel>();
		_hud_regen = _object_regen.GetComponent<UILabel>();
		_hud_str = _object_str.GetComponent<UILabel>();
		_hud_dex = _object_dex.GetComponent<UILabel>();
		_hud_chance = _object_chance.GetComponent<UILabel>();
		_hud_critical_damage = _object_critical_damage.GetComponent<UILabel>();
		_hud_charisma = _object_charisma.GetComponent<UILabel>();

		_hud_max_hp_price = _object_max_hp_add.GetComponent<UILabel>();
		_hud_speed_price = _object_speed_add.GetComponent<UILabel>();
		_hud_regen_price = _obejct_regen_add.GetComponent<UILabel>();
		_hud_str_price = _object_str_add.GetComponent<UILabel>();
		_hud_dex_price = _object_dex_add.GetComponent<UILabel>();
		_hud_chance_price = _object_chance_add.GetComponent<UILabel>();
		_hud_critical_damage_price = _object_critical_damage_add.GetComponent<UILabel>();
		_hud_charisma_price = _object_charisma_add.GetComponent<UILabel>();
		_hud_gold = _object_gold.GetComponent<UILabel>();
	}

	void Start()
	{
		// Runs after Awake has cached all labels and draws the starting stats, gold, HP and skill
		// prices.
		UpdateStatLabel();
		UpdateGoldLabel();
		UpdateEnergyBar();
		UpdateSkillButton();
	}

	private void UpdateSkillButton()
	{
		for(int i = 0; i < 8; i++)
		{
			// Prices are shown in thousands, truncated: 12500 gives 12.5 and shows "12k"; a price
			// below 1000 shows "0k".
			_skill_price_label[i].text = Math.Truncate(_skill_price[i] * 0.001f) + "k";
		}
	}
	
	public void Cooltime()
	{
		// Called every frame from Update; only purchased skills that are cooling are advanced.
		for(int i = 0; i < 8; i++)
		{
			// 구매한 스킬만
			if(_isPurchaseSkill[i])
			{
				if(_isCoolingSkill[i])
				{
					_skill_time_later[i] += Time.deltaTime;

					// Clamping before the scale is computed keeps the cover height from going
					// negative: with cooltime 10 and 4 seconds elapsed the cover's y scale is 0.6,
					// and at 10 or more it is exactly 0.
					if(_skill_time_later[i] >= _skill_cooltime[i])
						_skill_time_later[i] = _skill_cooltime[i];
					_skill_cover[i].transform.localScale = new Vector2(1f, 1f - _skill_time_later[i] / _skill_cooltime[i]);
					// The test comes after the clamp, so reaching the cooltime exactly also ends
					// cooling, re-enables the button and turns the frame green.
					if(_skill_time_later[i] >= _skill_cooltime[i])
					{
						_isCoolingSkill[i] = false;
						_skill[i].enabled = true; // enable button
						_cool_frame[i].color = new Color(0.05f, 0.95f, 0.5f);
					}
					else
					{
						_cool_frame[i].color = Color.grey;
					}
				}
			}
			else
			{
				// Skills not yet bought keep their cooldown cover collapsed to zero height.
				_skill_cover[i].transform.localScale = new Vector2(1f, 0f);
			}
		}
	}

	/// <summary>
	/// Adds CsDefines.smite_cooldown to every skill's elapsed time, cooling or not, clamped to each
	/// cooltime; Cooltime then finishes any skill that this pushed to its limit on the next frame.
	/// </summary>
	public void Cooldown()
	{
		for(int i = 0; i < 8; i++)
		{
			_skill_time_later[i] += CsDefines.smite_cooldown;
			if(_skill_time_later[i] > _skill_cooltime[i])
				_skill_time_later[i] = _skill_cooltime[i];
		}
	}

	/// <summary>
	/// Same as the overload above but advances every skill by n whole seconds.
	/// </summary>
	public void Cooldown(int n)
	{
		for(int i = 0; i < 8; i++)
		{
			_skill_time_later[i] += n;
			if(_skill_time_later[i] > _skill_cooltime[i])
				_skill_time_later[i] = _skill_cooltime[i];
		}
	}

	// for 좌우버튼
	public void OnPressLeft()
	{	
		// Taking manual control turns off auto mode and drops the current target and near-enemy
		// flag on CsCharacter.
		_isAuto = false;
		_csChar._targetEnemy = null;
		_csChar._isNearEnemy = false;
		_willGoRight = false;
		_willGoLeft = true;
	}

	public void OnReleaseLeft()
	{
		// Releasing only returns to auto mode; the direction flags keep their last values.
		_isAuto = true;
	}

	public void OnPressRight()
	{		
		_isAuto = false;
		_csChar._targetEnemy = null;
		_csChar._isNearEnemy = false;
		_willGoLeft = false;
		_willGoRight = true;
	}

	public void OnReleaseRight()
	{
		_isAuto = true;
	}

	void Update()
	{
		// update cooltime
		Cooltime();
	}

	// update HP bar
	public void UpdateEnergyBar()
	{
		// Uses string concatenation, so the label reads like "450 / 1000".
		_hud_hp.text = "" + _csChar._hp + " / " + _csChar._max_hp;
		
		// color transition
		_hp_bar.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.green, Color.red, 1f - _csChar._hp * 1f / _csChar._max_hp);
		// HP over 0
		float inc = ((float)_csChar._hp / (float)_csChar._max_hp <= 0f) ? 0f : (float)_csChar._hp / (float)_csChar._max_hp * 1.133f;
		// Progressive Bar Increase
		iTween.ScaleTo(_hp_bar, iTween.Hash("x", inc, "time", 0.5f));

		// if HP 0, then set the energy to 0
		if(_hp_bar.transform.localScale.x <= 0f)
		{
			_hp_bar.transform.localScale = new Vector2(0f, 1f);
		}
	}

	/// <summary>
	/// For each stat, a value at or above its cap shows "max" and is written back as the cap on
	/// CsCharacter; otherwise the button shows the current price. The cap is 1800 for max HP and
	/// 180 for every other stat.
	/// </summary>
	public void UpdateStatLabel()
	{
		// 増減ボタンテキスト: cap / cost
		if(_csChar._max_hp >= 1800)
		{
			_hud_max_hp_price.text = "max";
			// A purchase that overshoots is trimmed here: 1750 plus a step of 100 gives 1850,
			// which is stored back as 1800.
			_csChar._max_hp = 1800;
		}
		else
		{
			_hud_max_hp_price.text = "+ " + _max_hp_price;
		}
		// update stat label
		_hud_max_hp.text = _csChar._max_hp.ToString();

		if(_csChar._regen >= 180)
		{
			_hud_regen_price.text = "max";
			_csChar._regen = 180;
		}
		else
		{
			_hud_regen_price.text = "+ " + _regen_price;
		}
		_hud_regen.text = _csChar._regen.ToString();

		if(_csChar._str >= 180)
		{
			_hud_str_price.text = "max";
			_csChar._str = 180;
		}
		else
		{
			_hud_str_price.text = "+ " + _str_price;
		}
		_hud_str.text = _csChar._str.ToString();

		if(_csChar._dex >= 180)
		{
			_hud_dex_price.text = "max";
			_csChar._dex = 180;
		}
		else
		{
			_hud_dex_price.text = "+ " + _dex_price;
		}
		_hud_dex.text = _csChar._dex.ToString();

		if(_csChar._chance >= 180)
		{
			_hud_chance_price.text = "max";
			_csChar._chance = 180;
		}
		else
		{
			_hud_chance_price.text = "+ " + _chance_price;
		}
		_hud_chance.text = _csChar._chance.ToString();

		if(_csChar._critical_damage >= 180)
		{
			_hud_critical_damage_price.text = "max";
			_csChar._critical_damage = 180;
		}
		else
		{
			_hud_critical_damage_price.text = "+ " + _critical_damage_price;
		}
		_hud_critical_damage.text = _csChar._critical_damage.ToString();

		if(_csChar._speed >= 180)
		{
			_hud_speed_price.text = "max";
			_csChar._speed = 180;
		}
		else
		{
			_hud_speed_price.text = "+ " + _speed_price;
		}
		_hud_speed.text = _csChar._speed.ToString();

		if(_csChar._charisma >= 180)
		{
			_hud_charisma_price.text = "max";
			_csChar._charisma = 180;
		}
		else
		{
			_hud_charisma_price.text = "+ " + _charisma_price;
		}
		_hud_charisma.text = _csChar._charisma.ToString();

		// Refreshing the tick here keeps the whirlwind timing in step with any speed change made
		// above.
		UpdateTick();
	}

	/// <summary>
	/// Only str, dex and speed are recoloured, since those are the stats berserk raises.
	/// </summary>
	private void ColorizeStatLabelByBerserk(bool isBerserk)
	{
		if(isBerserk)
		{
			_hud_str.color = Color.red;
			_hud_dex.color = Color.red;
			_hud_speed.color = Color.red;
		}
		else
		{
			_hud_str.color = Color.white;
			_hud_dex.color = Color.white;
			_hud_speed.color = Color.white;
		}
	}

	public void UpdateGoldLabel()
	{
		// gold cap
		if(_gold > int.MaxValue)
			_gold = int.MaxValue;

		// update gold label
		_hud_gold.text = "" + _gold;

		// price color
		CheckAddButtonGreen();
		// Both colour passes compare against _gold, so they must run after any change to it.
		UpdateSkillPrice();
		
		// clock leaving color
		if(_gold >= _gm._repay || _gm._isRepay)
		{
			_gm._clock.GetComponent<SpriteRenderer>().color = Color.green;
		}
		else
		{
			_gm._clock.GetComponent<SpriteRenderer>().color = new Color(1f, 0.7f, 0f);
		}
	}

	/// <summary>
	/// Colours every skill price label by affordability, including skills already bought whose
	/// label UpdateSkillButton(n) has disabled.
	/// </summary>
	private void UpdateSkillPrice()
	{
		for(int i = 0; i < 8; i++)
		{
			if(_gold >= _skill_price[i])
			{
				_skill_price_label[i].color = Color.green;
			}
			else
			{
				_skill_price_label[i].color = Color.white;
			}
		}
	}

	public void UpdateTick()
	{
		// 勇者が攻撃する時間apply
		CsDefines.tick_whirlwind = CsDefines.origin_tick_whirlwind - _csChar._speed * 0.001f;
	}

	/// <summary>
	/// Only compares gold with each price; it does not look at the stat caps, so a button showing
	/// "max" can still be coloured green.
	/// </summary>
	public void CheckAddButtonGreen() // gold >= _price ? color.green : color.gray가 되는 함수
	{
		if(_gold >= _max_hp_price)
		{
			_hud_max_hp_price.color = Color.green;
		}
		else
		{
			_hud_max_hp_price.color = Color.gray;
		}
		if(_gold >= _speed_price)
		{
			_hud_speed_price.color = Color.green;
		}
		else
		{
			_hud_speed_price.color = Color.gray;
		}
		if(_gold >= _regen_price)
		{
			_hud_regen_price.color = Color.green;
		}
		else
		{
			_hud_regen_price.color = Color.gray;
		}
		if(_gold >= _str_price)
		{
			_hud_str_price.color = Color.green;
		}
		else
		{
			_hud_str_price.color = Color.grey;
		}
		if(_gold >= _dex_price)
		{
			_hud_dex_price.color = Color.green;
		}
		else
		{
			_hud_dex_price.color = Color.grey;
		}
		if(_gold >= _chance_price)
		{
			_hud_chance_price.color = Color.green;
		}
		else
		{
			_hud_chance_price.color = Color.grey;
		}
		if(_gold >= _critical_damage_price)
		{
			_hud_critical_damage_price.color = Color.green;
		}
		else
		{
			_hud_critical_damage_price.color = Color.grey;
		}
		if(_gold >= _charisma_price)
		{
			_hud_charisma_price.color = Color.green;
		}
		else
		{
			_hud_charisma_price.color = Color.grey;
		}
	}

	/// <summary>
	/// Marks death both on this component and in CsDefines.data before handing control to the game
	/// manager's GameOver.
	/// </summary>
	public void Die()
	{
		_gm._am.PlaySFX(CsDefines.SFXList.SLASH);
		_isDead = true;
		CsDefines.data._isDead = true;
		Debug.Log("died");
		_gm.GameOver();
	}

	// HP 増減
	public void HpUp()
	{
		// 180 * 10 is 1800, the same max HP cap UpdateStatLabel applies; returning before the
		// sound keeps a capped button silent.
		if(_csChar._max_hp >= (180 * 10))
		{
			return;
		}
		// The button sound plays whether or not the purchase is affordable.
		_gm._am.PlaySFX(CsDefines.SFXList.BUTTON);
		// gold >= price
		if(_gold >= _max_hp_price)
		{
			_gold -= _max_hp_price;
			// Only the maximum grows, not current HP, so the bar drops in ratio: 500/1000 becomes
			// 500/1100.
			_csChar._max_hp += _max_hp_add;
			// With a factor of 1.5, a price of 100 becomes 150, then 225, truncating any fraction
			// each time.
			_max_hp_price = (int)(_max_hp_price * CsDefines.addition_add_stat);

			// update
			UpdateStatLabel();
			UpdateEnergyBar();
			UpdateGoldLabel();

			iTween.PunchPosition(_object_max_hp, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void SpeedUp()
	{
		if(_csChar._speed >= 180)
		{
			return;
		}

		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _speed_price)
		{
			_gold -= _speed_price;
			// Every other stat rises by exactly one point per purchase.
			_csChar._speed += 1;
			_speed_price = (int)(_speed_price * CsDefines.addition_add_stat);
			
			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_speed, iTween.Hash("y", 0.05f, "time", 1f));
			// Called after the stat change so CsCharacter picks up the new speed.
			_csChar.UpdateSpeed();
		}
	}

	public void RegenUp()
	{
		if(_csChar._regen >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _regen_price)
		{
			_gold -= _regen_price;
			_csChar._regen += 1;
			_regen_price = (int)(_regen_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_regen, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void StrUp()
	{
		if(_csChar._str >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _str_price)
		{
			_gold -= _str_price;
			_csChar._str += 1;
			_str_price = (int)(_str_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_str, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void DexUp()
	{
		if(_csChar._dex >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _dex_price)
		{
			_gold -= _dex_price;
			_csChar._dex += 1;
			_dex_price = (int)(_dex_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_dex, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void ChanceUp()
	{
		if(_csChar._chance >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _chance_price)
		{
			_gold -= _chance_price;
			_csChar._chance += 1;
			_chance_price = (int)(_chance_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_chance, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void CriticalDamageUp()
	{
		if(_csChar._critical_damage >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _critical_damage_price)
		{
			_gold -= _critical_damage_price;
			_csChar._critical_damage += 1;
			_critical_damage_price = (int)(_critical_damage_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_critical_damage, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	public void CharUp()
	{
		if(_csChar._charisma >= 180)
		{
			return;
		}
		_gm._am.PlaySFX (CsDefines.SFXList.BUTTON);
		if(_gold >= _charisma_price)
		{
			_gold -= _charisma_price;
			_csChar._charisma += 1;
			_charisma_price = (int)(_charisma_price * CsDefines.addition_add_stat);

			UpdateStatLabel();
			UpdateGoldLabel();
			iTween.PunchPosition(_object_charisma, iTween.Hash("y", 0.05f, "time", 1f));
		}
	}

	/// <summary>
	/// Does not check gold itself; every Skill method calls it only after confirming _gold covers
	/// the price. The frame turns green at once because a bought skill starts ready, not cooling.
	/// </summary>
	public void PurchaseSkill(int n)
	{
		_gm._am.PlaySFX(CsDefines.SFXList.BUTTON);

		_cool_frame[n].color = new Color(0.05f, 0.95f, 0.5f);
		_gold -= _skill_price[n];
		UpdateGoldLabel();
		_isPurchaseSkill[n] = true;
		UpdateSkillButton(n);
	}
	
	/// <summary>
	/// Hides the price label and sets both the sprite and the button's normalSprite, so the button
	/// keeps the skill icon when it returns to its normal state; only indexes 0 to 7 are handled.
	/// </summary>
	public void UpdateSkillButton(int n)
	{
		_skill_price_label[n].enabled = false;
		switch(n)
		{
		case 0:
			_skill[0].gameObject.GetComponent<UISprite>().spriteName = "icon_heal";
			
			_skill[0].normalSprite = "icon_heal";
			break;
		case 1:
			_skill[1].gameObject.GetComponent<UISprite>().spriteName = "icon_spear";
			
			_skill[1].normalSprite = "icon_spear";
			break;
		case 2:
			_skill[2].gameObject.GetComponent<UISprite>().spriteName = "icon_charge";
			
			_skill[2].normalSprite = "icon_charge";
			break;
		case 3:
			_skill[3].gameObject.GetComponent<UISprite>().spriteName = "icon_thunderbolt";
			
			_skill[3].normalSprite = "icon_thunderbolt";
			break;
		case 4:
			_skill[4].gameObject.GetComponent<UISprite>().spriteName = "icon_roar";
			
			_skill[4].normalSprite = "icon_roar";
			break;
		case 5:
			_skill[5].gameObject.GetComponent<UISprite>().spriteName = "icon_whirlwind";
			
			_skill[5].normalSprite = "icon_whirlwind";
			break;
		case 6:
			_skill[6].gameObject.GetComponent<UISprite>().spriteName = "icon_berserk";
			
			_skill[6].normalSprite = "icon_berserk";
			break;
		case 7:
			_skill[7].gameObject.GetComponent<UISprite>().spriteName = "icon_smite";
			
			_skill[7].normalSprite = "icon_smite";
			break;
		}
	}

	/// <summary>
	/// The first affordable press buys the skill; after that a press heals only when it is not
	/// cooling and HP is below the maximum.
	/// </summary>
	public void SkillHeal()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[0])
		{
			if(!_isCoolingSkill[0] && _csChar._hp < _csChar._max_hp)
			{
				// 체력 20% 회복
				// 체력 회복
				_csChar._hp += (int)(_csChar._max_hp * CsDefines.heal_percent);
				// 체력 cap
				if(_csChar._hp > _csChar._max_hp)
					_csChar._hp = _csChar._max_hp;
				// 체력 표시 라벨, 바 업데이트
				_csChar.UpdateHp();
				// 캐시계산 초기화
				_skill_time_later[0] = 0f;
				_isCoolingSkill[0] = true;
				_skill[0].enabled = false;

				// 회복 파티클
				GameObject heal = Resources.Load("Skills/heal") as GameObject;
				heal.GetComponent<CsFX>()._hero = this.gameObject;
				// The effect follows the hero's x but uses a fixed height.
				Vector2 pos = new Vector2(transform.position.x, 0.1832158f);
				Instantiate(heal, pos, Quaternion.identity);
				// 회오리 켄슬
				TerminateSkillWhirlwind();
				// 회복 소리
				_gm._am.PlaySFX(CsDefines.SFXList.HEAL);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[0])
			{
				// 스킬 구매
				PurchaseSkill(0);
			}
		}
	}
	
	public void SkillSpear()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[1])
		{
			// 쿨타임 바뀌었고
			if(!_isCoolingSkill[1])
			{
				// 캐시계산 초기화
				_skill_time_later[1] = 0f;
				// Setting cooling and disabling the button together stops the skill from being
				// triggered again until Cooltime re-enables it.
				_isCoolingSkill[1] = true;
				_skill[1].enabled = false;

				// 모션 변경 (스킬 사용모션이 끝난 후 이벤트 함수에서 미사일 생성)
				_csChar._anim.SetTrigger("tSpear");
				// 희온리 켄슬
				TerminateSkillWhirlwind();
				// 창 찌르는 소리
				_gm._am.PlaySFX(CsDefines.SFXList.SPEAR);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[1])
			{
				// 스킬 구매
				PurchaseSkill(1);
			}
		}
	}

	/// <summary>
	/// Faces the spear the same way as the hero sprite: a positive sprite x scale gives scale 0.2,
	/// anything else mirrors it to -0.2.
	/// </summary>
	public void AfterSkillSpear()
	{
		// 찌르기 애니메이션이 끝난 후 찌르기 파티클 생성
		GameObject spear = Resources.Load("Skills/spear") as GameObject;
		spear.GetComponent<CsSkillSpear>()._csChar = _csChar;
		Vector2 pos = this.transform.position;
		if(_csChar._sprite.transform.localScale.x > 0)
		{
			spear.transform.localScale = new Vector2(0.2f, 0.2f);
		}
		else
		{
			// 페이싱 반대로
			spear.transform.localScale = new Vector2(-0.2f, 0.2f);
		}
		Instantiate(spear, pos, Quaternion.identity);
	}

	/// <summary>
	/// Needs an existing target before it will fire, then retargets to the furthest enemy in the
	/// facing direction and dashes there over one second.
	/// </summary>
	public void SkillCharge()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[2])
		{
			// 쿨타임 바뀌었고
			// 적을 찾아야함(자동공격 할 때와 조건이 유사함, 가장 먼 적을 찾아서 간다)
			if(!_isCoolingSkill[2] && _csChar._targetEnemy)
			{
				// 캐시계산 초기화
				_skill_time_later[2] = 0f;
				_isCoolingSkill[2] = true;
				_skill[2].enabled = false;

				// 모션 변경 (스킬 사용모션이 끝난 후 이벤트 함수에서 모션 적용)
				_csChar._anim.SetTrigger("tCharge");

				// 타겟 지정
				float posx = _csChar._targetEnemy.transform.position.x;
				// 왼쪽으로 달릴 때엔 반대방향으로 차감
				if(_csChar._sprite.transform.localScale.x > 0)
				{
					// The position read before this branch is replaced in both branches with the
					// new target's position.
					_csChar.TargettingFurthemostRight();
					// The hero stops 0.12 short of the target on the side it comes from: facing
					// right with a target at x 1.0, it stops at 0.88.
					posx = _csChar._targetEnemy.transform.position.x - 0.12f;
				}
				else
				{
					_csChar.TargettingFurthemostLeft();
					posx = _csChar._targetEnemy.transform.position.x + 0.12f;
				}
				iTween.MoveTo(this.gameObject, iTween.Hash("x", posx, "time", 1f));
				// 휙휙 켄슬
				TerminateSkillWhirlwind();
				// 돌진 소리
				_gm._am.PlaySFX(CsDefines.SFXList.CHARGE);
				// Stays true through the dash until AfterSkillCharge clears it.
				_isCharging = true;
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[2])
			{
				// 스킬 구매
				PurchaseSkill(2);
			}
		}
	}

	public void AfterSkillCharge()
	{
		// 돌진 후 이펙트 생성, 데미지 계산
		GameObject charge = Resources.Load("Prefabs/charge") as GameObject;
		// The current str, chance and critical damage are copied onto the prefab's CsSlash, so the
		// hit uses the stats at this moment, berserk bonus included.
		charge.GetComponent<CsSlash>()._str = _csChar._str;
		charge.GetComponent<CsSlash>()._chance = _csChar._chance;
		charge.GetComponent<CsSlash>()._critical_damage = _csChar._critical_damage;
		Vector2 pos;
		// 페이싱
		if(_csChar._sprite.gameObject.transform.localScale.x > 0)
		{
			// The hit spawns 0.07 ahead of the sprite at a fixed height, and its x scale is
			// flipped when the hero faces left.
			pos = new Vector2(_csChar._sprite.transform.position.x + 0.07f, 0.25f);
			charge.transform.localScale = new Vector2(1, 0.5f);
		}
		else
		{
			pos = new Vector2(_csChar._sprite.transform.position.x - 0.07f, 0.25f);
			charge.transform.localScale = new Vector2(-1, 0.5f);
		}
		Instantiate(charge, pos, Quaternion.identity);
		
		_isCharging = false;
	}

	public void SkillThunderbolt()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[3])
		{
			if(!_isCoolingSkill[3])
			{
				// 캐시계산 초기화
				_skill_time_later[3] = 0f;
				_isCoolingSkill[3] = true;
				_skill[3].enabled = false;

				// 모션 변경 (스킬 사용모션이 끝난 후 이벤트 함수에서 미사일 생성)
				_csChar._anim.SetTrigger("tThunderbolt");
				// 희온리 켄슬
				TerminateSkillWhirlwind();
				// 번개내려치는 소리
				_gm._am.PlaySFX(CsDefines.SFXList.THUNDER);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[3])
			{
				// 스킬 구매
				PurchaseSkill(3);
			}
		}
	}

	public void AfterSkillThunderbolt()
	{
		// 번개치기 애니메이션이 끝난 후 이펙트 생성
		GameObject thunder = Resources.Load("Skills/thunderbolt") as GameObject;
		// Sets the character on the prefab before spawning, as the other After methods do.
		thunder.GetComponent<CsThunderbolt>()._csChar = _csChar;
		Vector2 pos; // 적 위에 생성
		// 적 찾기
		if(GameObject.FindWithTag("enemy"))
		{
			// 찾은 적 위에 이펙트 생성
			pos = new Vector2(GameObject.FindWithTag("enemy").gameObject.transform.position.x, 0.186f);
		}
		else
		{
			// 범위내 랜덤 위치에 이펙트 생성
			float rand = UnityEngine.Random.Range(-0.5f, 0.5f);
			pos = new Vector2(rand, 0.186f);
		}
		Instantiate(thunder, pos, Quaternion.identity);
	}

	public void SkillRoar()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[4])
		{
			if(!_isCoolingSkill[4])
			{
				// 캐시계산 초기화
				_skill_time_later[4] = 0f;
				_isCoolingSkill[4] = true;
				_skill[4].enabled = false;

				// 모션 변경 (스킬 사용모션이 끝난 후 이벤트 함수에서 적용)
				_csChar._anim.SetTrigger("tRoar");
				// 희온리 켄슬
				TerminateSkillWhirlwind();
				// 소리
				_gm._am.PlaySFX(CsDefines.SFXList.ROAR);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[4])
			{
				// 스킬 구매
				PurchaseSkill(4);
			}
		}
	}

	/// <summary>
	/// Debuffs every object tagged enemy that has a CsCharacter or, failing that, a CsCat; tagged
	/// objects with neither are skipped.
	/// </summary>
	public void AfterSkillRoar()
	{
		// 포효효과는 즉시 모든 적에게 적용
		GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy");
		foreach(GameObject enm in enemy)
		{
			if(enm.GetComponent<CsCharacter>())
			{
				enm.GetComponent<CsCharacter>().Debuff();
			}
			else if(enm.GetComponent<CsCat>())
			{
				enm.GetComponent<CsCat>().Debuff();
			}
		}
	}

	// whirlwind 스킬은 지속 스킬로 소모시간이 있음
	public void SkillWhirlwind()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[5])
		{
			// 쿨타임 바뀌었고
			if(!_isCoolingSkill[5])
			{
				// 희온리가 있다면 강제로 끈다
				if(_whirlwind != null)
				{
					// Ensures at most one whirlwind instance exists before a new one is made.
					TerminateSkillWhirlwind();
				}
				
				// 캐시계산 초기화
				_skill_time_later[5] = 0f;
				_isCoolingSkill[5] = true;
				_skill[5].enabled = false;

				// 회오리 파티클 생성
				Vector2 pos = new Vector2(transform.position.x + 0.03f, 0.28f);
				// Parenting to the hero makes the whirlwind move with it.
				GameObject whirlwind = Instantiate(Resources.Load("Skills/whirlwind") as GameObject, pos, Quaternion.identity) as GameObject;
				whirlwind.transform.parent = transform;
				whirlwind.GetComponent<CsWhirlwind>()._csChar = _csChar;
				_whirlwind = whirlwind;
				
				// 모션 변경
				_csChar._anim.enabled = false;
				// Ends the spin after CsDefines.duration_whirlwind; an earlier termination cancels
				// this pending call.
				Invoke("TerminateSkillWhirlwind", CsDefines.duration_whirlwind); // 곽 설정한 시간 되면 Cancel
				// 회오리 사운드
				_gm._am.PlaySFX(CsDefines.SFXList.WHIRLWIND);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[5])
			{
				// 스킬 구매
				PurchaseSkill(5);
			}
		}
	}

	/// <summary>
	/// Can run when no whirlwind exists: it still stops the sound, cancels the pending end call and
	/// re-enables the animator, and destroys an instance only if one is held. Every other skill
	/// calls it, so using any skill ends a running whirlwind.
	/// </summary>
	private void TerminateSkillWhirlwind()
	{
		_gm._am.StopSFX(CsDefines.SFXList.WHIRLWIND);
		CancelInvoke("TerminateSkillWhirlwind");
		_csChar._anim.enabled = true;
		if(_whirlwind)
		{
			_whirlwind.GetComponent<CsWhirlwind>().DestroyMe();
			_whirlwind = null;
		}
	}

	// 스피드 버프
	public void SkillBerserk()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[6])
		{
			// Blocked while cooling or while a buff is already applied.
			if(!_isCoolingSkill[6] && !_isBerserk)
			{
				StartCoroutine(Berserk());
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[6])
			{
				// 스킬 구매
				PurchaseSkill(6);
			}
		}
	}

	// berserk 코르틴
	private IEnumerator Berserk()
	{
		// 캐시계산 초기화
		_skill_time_later[6] = 0f;
		_isCoolingSkill[6] = true;
		_skill[6].enabled = false;

		// Font Color를 현재값 통제
		ColorizeStatLabelByBerserk(true);

		// 스킬 사용 모션
		_csChar._anim.SetTrigger("tBerserk");

		// 버프 증감 산출
		_buffed_str = (int)(_csChar._str * CsDefines.berserk_status[0]);
		_buffed_dex = (int)(_csChar._dex * CsDefines.berserk_status[1]);
		_buffed_speed = (int)(_csChar._speed * CsDefines.berserk_status[2]);
		// 버프 후 180 넘으면 180까지만 상향
		if(_csChar._str + _buffed_str > 180)
		{
			_buffed_str = 180 - _csChar._str;
		}
		if(_csChar._dex + _buffed_dex > 180)
		{
			_buffed_dex = 180 - _csChar._dex;
		}
		if(_csChar._speed + _buffed_speed > 180)
		{
			_buffed_speed = 180 - _csChar._speed;
		}
		_csChar._str += _buffed_str;
		_csChar._dex += _buffed_dex;
		_csChar._speed += _buffed_speed;
		
		UpdateStatLabel();
		UpdateTick();

		// The hero grows to 1.3 scale after a 0.3 second delay and shrinks back to 1 when the buff
		// ends.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "delay", 0.3f, "time", 0.6f));
		_isBerserk = true;
		// Cancels any whirlwind once the buff is in place.
		TerminateSkillWhirlwind();
		_gm._am.PlaySFX (CsDefines.SFXList.BERSERK);
		_csChar.UpdateSpeed();

		// The buff lasts CsDefines.duration_berserk seconds; the cooldown timer was reset at the
		// start, so it runs during the buff.
		yield return new WaitForSeconds(CsDefines.duration_berserk); // 버서크 (버프) 버틸 시간

		// 버프 초기화
		_csChar._str -= _buffed_str;
		_csChar._dex -= _buffed_dex;
		_csChar._speed -= _buffed_speed;
		_buffed_str = 0;
		_buffed_dex = 0;
		_buffed_speed = 0;

		// Font Color 원래대로
		ColorizeStatLabelByBerserk(false);

		_isBerserk = false;
		// Refreshes labels, tick and speed so the HUD and CsCharacter see the restored values.
		UpdateStatLabel();
		UpdateTick();

		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.6f));
		_csChar.UpdateSpeed();
	}

	public void SkillSmite()
	{
		// 스킬을 구매했다면
		if(_isPurchaseSkill[7])
		{
			// 쿨타임 바뀌었고
			if(!_isCoolingSkill[7])
			{
				// 캐시계산 초기화
				_skill_time_later[7] = 0f;
				_isCoolingSkill[7] = true;
				_skill[7].enabled = false;

				// 모션 변경 (스킬 사용모션이 끝난 후 이벤트 함수에서 모션 적용)
				_csChar._anim.SetTrigger("tSmite");
				// 회오리 켄슬
				TerminateSkillWhirlwind();
				// 소리
				_gm._am.PlaySFX(CsDefines.SFXList.SMITE);
			}
		}
		// 스킬을 구매하지 않았다면
		else
		{
			// gold가 스킬 구매 가격보다 많으면
			if(_gold >= _skill_price[7])
			{
				// 스킬 구매
				PurchaseSkill(7);
			}
		}
	}

	public void AfterSkillSmite()
	{
		// 타격 후 이펙트 생성, 데미지 계산
		GameObject smite = Resources.Load("Prefabs/smite") as GameObject;
		// Like charge, copies the current attack stats onto the prefab, but the smite hit's scale
		// is not flipped with facing.
		smite.GetComponent<CsSlash>()._str = _csChar._str;
		smite.GetComponent<CsSlash>()._chance = _csChar._chance;
		smite.GetComponent<CsSlash>()._critical_damage = _csChar._critical_damage;
		Vector2 pos;
		// 페이싱
		if(_csChar._sprite.gameObject.transform.localScale.x > 0)
		{
			pos = new Vector2(_csChar._sprite.transform.position.x + 0.07f, 0.25f);
		}
		else
		{
			pos = new Vector2(_csChar._sprite.transform.position.x - 0.07f, 0.25f);
		}
		Instantiate(smite, pos, Quaternion.identity);
	}

	// 스킬 도중 킬 했을 시(희온리)
	public void Slain()
	{
		// 새로운 적 타게팅
		_csChar._targetEnemy = null;
		// The old target is cleared first, so TargettingEnemy starts from no target.
		_csChar.TargettingEnemy();
	}
}
