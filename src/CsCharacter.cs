/*
 * Drives one fighter on a horizontal line, either the hero or an enemy. Start finds the manager
 * and the owning root script, then starts two self-restarting coroutines: Regen heals on a fixed
 * delay, and Action fires attack triggers every _spd_action seconds. Each frame, Update steers
 * toward _targetEnemy along x and sets _isNearEnemy, which Action reads. EventAttack spawns slash
 * or arrow prefabs, or calls Damaged on the target directly. Every hit ends in UpdateHp, which
 * redraws the bar, strips enemy gear at hp bands and hands death to the owning script once.
 */
using UnityEngine;
using System.Collections;

public class CsCharacter : MonoBehaviour
{
	/// <summary>
	/// Cleared on death, and for archers 2.5 s after SwapTextures; while false, CheckEnemyDistance
	/// still turns toward the target but never moves.
	/// </summary>
	public bool					_isMovable = true;
	/// <summary>
	/// Gates the hits in OnTriggerEnter2D; each slash, smite or charge hit clears it for 0.15 s.
	/// </summary>
	public bool					_isDamagedable = true;
	public int					_hp;
	public int					_max_hp;
	public int					_str;
	public int					_dex;
	public int					_regen;
	public int					_chance;
	public int					_critical_damage;
	public int					_speed;
	public int					_charisma;
	/// <summary>
	/// Set once the helm or armor has been stripped, so each loss of gear pays PrizeUnarmed only
	/// once.
	/// </summary>
	private bool				_isUnHelm;
	private bool				_isUnArmored;
	public int					_class; // 0: sword, 1: spear, 2: archer
	public GameObject			_debuff;
	/// <summary>
	/// Amounts taken away by the current debuff, kept so that exactly these can be added back
	/// later.
	/// </summary>
	private int					_debuff_str;
	private int					_debuff_dex;
	private int					_debuff_regen;
	private int					_debuff_chance;
	private int					_debuff_critical_damage;
	private int					_debuff_speed;
	/// <summary>
	/// Derived from _speed by UpdateSpeed and stale until UpdateSpeed runs again.
	/// </summary>
	private float				_spd_move;
	private float				_spd_action;
	public float				_spd_ani;
	public GameObject			_hp_bar;
	public GameObject			_sprite;
	public CsGM					_gm;
	public Animator				_anim;
	public GameObject			_targetEnemy;
	public bool					_isNearEnemy;
	public bool					_isHero;
	public bool					_isCat;
	public bool					_isDead;
	public GameObject			_hero;
	public CsHero				_csHero;
	private CsEnemy				_csEnemy;
	public int					_count_enemy; // # of character(ex. 3 when there are 3 characters)
	public SpriteRenderer		_p_l_leg;
	public SpriteRenderer		_p_l_foot;
	public SpriteRenderer		_p_r_leg;
	public SpriteRenderer		_p_r_foot;
	public SpriteRenderer		_p_body;
	public SpriteRenderer		_p_head;
	public SpriteRenderer		_p_helm;
	public SpriteRenderer		_p_armor;
	public SpriteRenderer		_p_l_arm;
	public SpriteRenderer		_p_l_hand;
	public SpriteRenderer		_p_weapon;
	public SpriteRenderer		_p_r_arm;
	public SpriteRenderer		_p_r_hand;
	public SpriteRenderer		_p_shield;

	/// <summary>
	/// Seconds since the last whirlwind hit; Update grows it and OnTriggerStay2D resets it to
	/// throttle that damage.
	/// </summary>
	public float				_tick;
	
	private void Start()
	{
		_gm = GameObject.Find("GM").GetComponent<CsGM>();
		if(_isHero)
		{
			_csHero = transform.root.GetComponent<CsHero>();
		}
		else
		{
			_csEnemy = transform.root.GetComponent<CsEnemy>();
		}

		// Heroes keep the _hp they were given; enemies start at full health.
		if(_isHero == false)
		{
			_hp = _max_hp;
		}

		UpdateHp();

		// Started by name so that UpdateHp can stop it with StopCoroutine("Regen").
		StartCoroutine("Regen", _gm._delay_for_recuperative);

		// Must run before Action starts, because Action's waits read _spd_action.
		UpdateSpeed();
		StartCoroutine(Action(_spd_action));
		TargettingEnemy();

		if(_isHero == false)
		{
			// The "enemy" tag is what hero targeting searches for, and CsEnemy clears it when the
			// enemy dies.
			SetTagEnemy();
		}

	}

	private void SetTagEnemy()
	{
		transform.tag = "enemy";
	}

	public void UpdateSpeed()
	{
		// With _speed 0 this gives a 2.5 s action interval, a move speed of 0.065 units per second
		// and an animation rate of 1. Higher speed shortens the interval and raises the other two
		// linearly.
		_spd_action = (250 - _speed * CsDefines.spd_coef_action) * 0.01f;
		_spd_move = (0.065f) + (_speed * CsDefines.spd_coef_move);
		_spd_ani = (1f) + (_speed * CsDefines.spd_coef_ani);
	}

	public void SwapTextures()
	{
		// Integer Random.Range excludes its upper bound, so num is 0..3 and picks one of four body
		// sets.
		int num = Random.Range(0, 4);

		_p_l_leg.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_l_leg");
		_p_l_foot.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_l_foot");
		_p_r_leg.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_r_leg");
		_p_r_foot.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_r_foot");
		_p_body.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_body");
		_p_head.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_head");
		_p_l_arm.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_l_arm");
		_p_l_hand.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_l_hand");
		_p_r_arm.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_r_arm");
		_p_r_hand.sprite = Resources.Load<Sprite>("Textures/Characters/" + num + "_r_hand");

		// All parts of one fighter share the sorting layer "base"+_count_enemy, and its hp bar
		// sits at order 100+_count_enemy.
		_p_l_leg.sortingLayerName = "base" + _count_enemy;
		_p_l_foot.sortingLayerName = "base" + _count_enemy;
		_p_r_leg.sortingLayerName = "base" + _count_enemy;
		_p_r_foot.sortingLayerName = "base" + _count_enemy;
		_p_body.sortingLayerName = "base" + _count_enemy;
		_p_head.sortingLayerName = "base" + _count_enemy;
		_p_l_arm.sortingLayerName = "base" + _count_enemy;
		_p_l_hand.sortingLayerName = "base" + _count_enemy;
		_p_r_arm.sortingLayerName = "base" + _count_enemy;
		_p_r_hand.sortingLayerName = "base" + _count_enemy;

		_p_armor.sortingLayerName = "base" + _count_enemy;
		_p_helm.sortingLayerName = "base" + _count_enemy;
		_p_shield.sortingLayerName = "base" + _count_enemy;
		_p_weapon.sortingLayerName = "base" + _count_enemy;
		_hp_bar.GetComponent<SpriteRenderer>().sortingOrder = 100 + _count_enemy;

		// The roll gives 0..16, and 16 is clamped to 15. So 0..11 is sword (12 of 17), 12..14 is
		// spear (3 of 17) and 15 is archer (2 of 17). Melee classes then reuse num as
		// weapon_0..weapon_14.
		num = Random.Range(0, 17);
		if(num > 15)
		{
			num = 15;
		}

		if(num <= 11)
		{
			_class = 0;
		}
		else if(num <= 14)
		{
			_class = 1;
		}
		else
		{
			_class = 2;
		}
			
			
		if(_class == 2)
		{
			// archer
			_p_weapon.sprite = null;
			// The bow is drawn on the shield renderer with the weapon slot empty, and after 2.5 s
			// the archer stops moving and shoots from where it stands.
			_p_shield.sprite = Resources.Load<Sprite>("Textures/Arms/weapon_15");

			Invoke("SetMovableFalse", 2.5f);
		}
		else
		{
			// 0: sword, 1: spear
			_p_weapon.sprite = Resources.Load<Sprite>("Textures/Arms/weapon_" + num);
		}

		int startRand, endRand;
		if(_csEnemy._league == 0)
		{
			// League 0 starts at 0 instead of -1, so it draws Range(0, 2): gear 0 or 1.
			startRand = 0;
		}
		else
		{
			startRand = _csEnemy._league - 1;
		}

		// League 7 and up always draws from 5..7. Below that it draws from league - 1 to league + 1,
		// e.g. league 3 gives Range(2, 5).
		if(_csEnemy._league >= 7)
		{
			endRand = 8;
			startRand = 5;
		}
		else
		{
			endRand = _csEnemy._league + 2;
		}

		// One roll indexes the helm, the armor and, for swords, the shield, so a fighter's gear
		// matches in tier.
		num = Random.Range(startRand, endRand);
		_p_helm.sprite = Resources.Load<Sprite>("Textures/Arms/helm_" + num);
		_p_armor.sprite = Resources.Load<Sprite>("Textures/Arms/armor_" + num);


		if(_class == 0)
		{
			// sword
			_p_shield.sprite = Resources.Load<Sprite>("Textures/Arms/shield_" + num);
		}
		else if(_class == 1)
		{
			// spear
			_p_shield.sprite = null;
		}
	}

	private void Update()
	{
		CheckEnemyDistance();

		_tick += Time.deltaTime;
	}

	IEnumerator Regen(float delay)
	{
		// For example, hp 95 with max 100 and regen 10 becomes 100 after the cap; at full hp
		// nothing changes.
		if(_hp < _max_hp)
		{
			_hp += _regen;

			if(_hp > _max_hp) _hp = _max_hp;
		}
		UpdateHp();
		yield return new WaitForSeconds(delay);
		// Each pass starts a fresh coroutine by name instead of looping, so the chain stays
		// stoppable by name.
		StartCoroutine("Regen", delay);
	}

	IEnumerator Action(float delay)
	{
		// A dead fighter skips the attack but the loop goes on. Archers attack every cycle at any
		// distance, while melee fighters attack only when near.
		if(_hp > 0)
		{
			if(_class != 2)
			{ 
				// not archer
				if(_isNearEnemy)
				{
					Attack();
				}
			}
			else
			{ 
				// archer
				Attack();
			}
		}

		// The wait reads the field rather than the parameter, so a speed change made by
		// UpdateSpeed applies from the next cycle.
		yield return new WaitForSeconds(_spd_action);
		StartCoroutine(Action(_spd_action));
	}



	private void Attack()
	{
		// The hero always swings. An enemy swings only while its target has hp left, and uses the
		// trigger that matches its class.
		if(_isHero)
		{
			// hero
			_anim.SetTrigger("tAttack");
		}
		else
		{ 
			// 적군
			if(_targetEnemy.GetComponent<CsCharacter>()._hp > 0)
			{
				switch(_class)
				{
				case 0:
					_anim.SetTrigger("tAttack");
					break;
				case 1:
					_anim.SetTrigger("tAttackSpear");
					break;
				case 2:
					_anim.SetTrigger("tAttackBow");
					break;
				}
			}
		}
	}

	private void SetMovableFalse()
	{
		_isMovable = false;
	}

	public void Guard()
	{
		_anim.SetTrigger("tGuard");
		_gm.GuardLabel(gameObject);
		Instantiate(Resources.Load("FX/spark") as GameObject, transform.position, Quaternion.identity);
	}

	public void UpdateHp()
	{
		// The _isDead check makes the die trigger, the Regen stop and DieCharacter run once, even
		// though UpdateHp keeps being called at 0 hp.
		if(_hp <= 0 && _isDead == false)
		{
			_anim.SetTrigger("tDie");
			StopCoroutine("Regen");
			DieCharacter();
		}



		// update unarmed state(no helm and no armor) in case of enemy character

		if(_isHero == false)
		{
			// With max 100, the helm falls while hp is 30..40 and the armor while hp is 10..20. A
			// single hit that carries hp past a band skips that strip. The fade repeats on each
			// call inside a band, but the prize pays once.
			if(_hp <= _max_hp * (0.4f) && _hp >= _max_hp * (0.3f))
			{
				// helm
				iTween.FadeTo(_p_helm.gameObject, iTween.Hash("alpha", 0, "time", 0.5f));
				iTween.MoveBy(_p_helm.gameObject, iTween.Hash("y", 0.02f, "time", 0.5f));
				if(_isUnHelm == false)
				{
					PrizeUnarmed();
				}
				_isUnHelm = true;
			}
			
			if(_hp <= _max_hp * (0.2f)  && _hp >= _max_hp * (0.1f))
			{ 
				// armor
				iTween.FadeTo(_p_armor.gameObject, iTween.Hash("alpha", 0, "time", 0.5f));
				iTween.MoveBy(_p_armor.gameObject, iTween.Hash("y", 0.02f, "time", 0.5f));
				if(_isUnArmored == false)
				{
					PrizeUnarmed();
					_gm.Acclamation();
				}
				_isUnArmored = true;
			}
		}





		// Full hp is green, zero is red, and in between the colours blend. The width is ratio*0.5
		// floored at 0, so 50/100 gives 0.25 and negative hp gives 0.
		_hp_bar.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.green, Color.red, 1 - (float)_hp / (float)_max_hp);
		float size;
		size = ((float)_hp / (float)_max_hp) * (0.5f) <= 0 ? 0 : ((float)_hp / (float)_max_hp) * (0.5f);
		iTween.ScaleTo(_hp_bar, iTween.Hash("x", size, "time", 0.5f));
		// If the scale is already at or below zero, it is snapped to (0, 0.5).
		if(_hp_bar.transform.localScale.x <= 0)
		{
			_hp_bar.transform.localScale = new Vector2(0f, 0.5f);
		}

		if(_isHero)
		{
			_csHero.UpdateEnergyBar();
		}
	}

	private void PrizeUnarmed()
	{
		// Rounded up, this grows with league plus tier and with the hero's charisma. It reads
		// _csEnemy, and UpdateHp calls it only in the non-hero branch.
		int prize = Mathf.CeilToInt(CsDefines.prize_by_unarmed_percent * (_csEnemy._league + _csEnemy._tier + 1) * _csEnemy._hero.GetComponent<CsCharacter>()._charisma);
		_gm.Prize(prize, gameObject);
	}

	private void DieCharacter()
	{
		// Set first so that later UpdateHp calls skip the death branch; the owning script handles
		// the rest of the death.
		_isDead = true;
		_isMovable = false;

		if(_isHero)
		{
			_csHero.Die();
		}
		else
		{
			_csEnemy.Die();
		}
	}

	public void TargettingEnemy()
	{
		// hero only
		if(_isHero)
		{
			// Only in auto mode, this picks the tagged enemy with the smallest x distance; if none
			// is found, the target stays as it was.
			if(_csHero._isAuto)
			{
				// target : closest opponent
				GameObject[] gos;
				gos = GameObject.FindGameObjectsWithTag("enemy");

				float distance = Mathf.Infinity;
				foreach(GameObject go in gos)
				{
					float dist = Mathf.Abs( go.transform.position.x - transform.position.x );
					if( dist < distance )
					{
						_targetEnemy = go;
						distance = dist;
					}
				}


				// Cleared so that the next CheckEnemyDistance re-measures reach before Action
				// attacks again.
				_isNearEnemy = false;
			}
		}
	}

	public void TargettingEnemyLeft()
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("enemy");
		
		float distance = Mathf.Infinity;
		foreach(GameObject go in gos)
		{
			// Only enemies with strictly smaller x count. If there are none, the old target stays
			// but the fighter still faces left.
			if( go.transform.position.x < transform.position.x )
			{
				float dist = Mathf.Abs( go.transform.position.x - transform.position.x );
				if( dist < distance )
				{
					_targetEnemy = go;
					distance = dist;
				}
			}
		}

		_isNearEnemy = false;

		LookLeft();
	}

	public void TargettingEnemyRight()
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("enemy");
		
		
		float distance = Mathf.Infinity;
		foreach(GameObject go in gos)
		{
			if( go.transform.position.x > transform.position.x )
			{
				float dist = Mathf.Abs( go.transform.position.x - transform.position.x );
				if( dist < distance )
				{
					_targetEnemy = go;
					distance = dist;
				}
			}
		}



		_isNearEnemy = false;

		LookRight();
	}

	public void TargettingFurthemostLeft()
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("enemy");
		
		// Starting from 0 and needing a strictly larger distance, this keeps the farthest enemy on
		// that side.
		float distance = 0;
		foreach(GameObject go in gos)
		{
			if( go.transform.position.x < transform.position.x )
			{
				float dist = Mathf.Abs( go.transform.position.x - transform.position.x );
				if( dist > distance )
				{
					_targetEnemy = go;
					distance = dist;
				}
			}
		}
		
		_isNearEnemy = false;
		
		LookLeft();
	}

	public void TargettingFurthemostRight()
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("enemy");
		
		float distance = 0;
		foreach(GameObject go in gos)
		{
			if( go.transform.position.x > transform.position.x )
			{
				float dist = Mathf.Abs( go.transform.position.x - transform.position.x );
				if( dist > distance )
				{
					_targetEnemy = go;
					distance = dist;
				}
			}
		}
		
		_isNearEnemy = false;
		
		LookRight();
	}

	private void CheckEnemyDistance()
	{
		// A dead fighter or a charging hero neither turns nor moves.
		if(_hp <= 0 || (_isHero == true && _csHero._isCharging == true))
		{
			return;
		}

		if(_targetEnemy != null)
		{
			// Facing is set before the movability check, so a standing archer still turns toward
			// its target.
			if(gameObject.transform.position.x < _targetEnemy.transform.position.x)
			{
				LookRight();
			}
			else
			{
				LookLeft();
			}

			if(_isMovable == false)
			{
				return;
			}

			// Reach grows with _count_enemy; for example, 3 gives 0.089. Inside reach the fighter
			// stops and is marked near.
			if(Mathf.Abs(gameObject.transform.position.x - _targetEnemy.transform.position.x) < 0.08f + _count_enemy * 0.003f)
			{
				_isNearEnemy = true;

			}
			else
			{
				// Outside reach the gap is at least the reach, so only one step applies and it
				// moves toward the target.
				if(gameObject.transform.position.x < _targetEnemy.transform.position.x + 0.01f)
				{
					MoveRight();
				}
				else if(_targetEnemy.transform.position.x < gameObject.transform.position.x + 0.01f)
				{
					MoveLeft();
				}

				_isNearEnemy = false;
			}
		}
		else
		{
			// Hero Targetting
			TargettingEnemy();


			// Move into readjusting attack range
			if(_csHero._willGoLeft == true)
			{
				MoveLeft();
			}
			else if(_csHero._willGoRight == true)
			{
				MoveRight();
			}
		}
	}

	public void MoveLeft()
	{
		// Can not move left if Left fence is too close

		if(transform.position.x < -0.55)
		{
			return;
		}
		
		transform.Translate(Vector3.left * Time.deltaTime * _spd_move);
		_sprite.transform.localScale = new Vector2(-0.5f, 0.5f);
		_anim.SetTrigger("tMove");
	}
	
	public void MoveRight()
	{
		// Can not move right if Right fence is too close
		if(transform.position.x > 0.55)
		{
			return;
		}

		transform.Translate(Vector3.right * Time.deltaTime * _spd_move);
		_sprite.transform.localScale = new Vector2(0.5f, 0.5f);
		_anim.SetTrigger("tMove");
	}

	public void EventAttack()
	{
		if(_isHero)
		{
			// hero
			GameObject slash = Resources.Load("Prefabs/slash") as GameObject;
			// The stats are written onto the loaded prefab before Instantiate, so the spawned
			// slash carries this attacker's stats to OnTriggerEnter2D.
			slash.GetComponent<CsSlash>()._str = _str;
			slash.GetComponent<CsSlash>()._chance = _chance;
			slash.GetComponent<CsSlash>()._critical_damage = _critical_damage;

			Vector2 pos;
			// The slash appears 0.07 ahead on the side the sprite faces, at a fixed height of
			// 0.25, and is mirrored to match.
			if(_sprite.gameObject.transform.localScale.x > 0)
			{
				pos = new Vector2(_sprite.transform.position.x + 0.07f, 0.25f);
				slash.transform.localScale = new Vector2(0.5f, 0.5f);
			}
			else
			{
				pos = new Vector2(_sprite.transform.position.x - 0.07f, 0.25f);
				slash.transform.localScale = new Vector2(-0.5f, 0.5f);
			}
			
			Instantiate(slash, pos, Quaternion.identity);
			
			// Retargets after every swing, so in auto mode the hero keeps following the nearest
			// enemy.
			TargettingEnemy();
		}
		else
		{
			if(_class == 2)
			{ 
				// archer
				GameObject arrow = Resources.Load("Prefabs/arrow") as GameObject;
				_gm._am.PlaySFX(CsDefines.SFXList.ARROW);

				if(_sprite.transform.localScale.x > 0)
				{
					arrow.transform.localScale = new Vector2(0.25f, 0.2f);
				}
				else
				{
					arrow.transform.localScale = new Vector2(-0.25f, 0.2f);
				}
				
				// An arrow carries plain _str, mirrored to the archer's facing and spawned at its
				// position.
				arrow.GetComponent<CsArrow>()._damage = _str;
				Instantiate(arrow, transform.position, Quaternion.identity);
			}
			else
			{	
				// not archer
				if(_targetEnemy != null)
				{
					if(_isNearEnemy == true)
					{
						// Random.Range(0, max) returns 0..max-1. A chance lead of 0 crits only on
						// a roll of 0, and a negative lead never crits. A crit adds
						// _str*_critical_damage*critical_percent, truncated, to _str.
						if((_chance - _targetEnemy.GetComponent<CsCharacter>()._chance) >= Random.Range(0, CsDefines.max_criteria))
						{
							// critical hit
							int dmg = _str + (int)(_str * _critical_damage * CsDefines.critical_percent);
							_targetEnemy.GetComponent<CsCharacter>().Damaged(dmg, true, gameObject);
						}
						else
						{
							_targetEnemy.GetComponent<CsCharacter>().Damaged(_str, false, gameObject);
						}
					}
				}
			}
		}
	}

	public void Damaged(int damage, bool isCritical, GameObject attacker)
	{
		// Only sword-class defenders can guard, and only against a CsCharacter attacker, with the
		// same roll on the dex lead. Whirlwind passes no attacker, so it is never guarded.
		if(attacker && attacker.GetComponent<CsCharacter>() && _class == 0 /*sword attack*/ && _dex - attacker.GetComponent<CsCharacter>()._dex >= Random.Range(0, CsDefines.max_criteria))
		{
			// 회피 성공
			_gm._am.PlaySFX(CsDefines.SFXList.GUARD);
			Guard();
			// The guard also plays the attacker's failed-attack animation.
			attacker.GetComponent<CsCharacter>()._anim.Play("attackFail");
		}
		else
		{
			// 일반 데미지
			_hp -= damage;
			// Damaged runs UpdateHp itself, so the death check and bar update happen on every hit
			// that lands.
			UpdateHp();
			if(isCritical)
			{
				// critical
				_gm.CriticalLabel(damage, gameObject);
			}
			else
			{
				_gm.DamageLabel(damage, gameObject);
			}
			
			_gm._am.PlaySFX(CsDefines.SFXList.SLASH);
			Instantiate(Resources.Load("FX/blood") as GameObject, transform.position, Quaternion.identity);
		}
	}

	public void LookLeft()
	{
		_sprite.transform.localScale = new Vector2(-0.5f, 0.5f);
	}
	
	public void LookRight()
	{
		_sprite.transform.localScale = new Vector2(0.5f, 0.5f);
	}

	public void StopAnimation()
	{
		_anim.StopPlayback();
	}

	public void Debuff()
	{
		// Restarting the coroutine means only the most recent debuff's timer restores stats.
		StopCoroutine("TerminateDebuff");
		StartCoroutine("TerminateDebuff");
	}

	/// <summary>
	/// Running it again while a debuff is active first gives back the old reduction, so reductions
	/// never stack. Debuff stops the earlier coroutine, so only the latest restore runs.
	/// </summary>
	IEnumerator TerminateDebuff()
	{
		if(_debuff != null)
		{
			// case exists(stacking)

			_str += _debuff_str;
			_dex += _debuff_dex;
			_speed += _debuff_speed;
			_regen += _debuff_regen;
			_critical_damage += _debuff_critical_damage;
			_chance += _debuff_chance;

			Destroy(_debuff);
		}

		

		// set the debuff effect
		// debuff_status;		// str, dex, speed, regen, critical, chance
		_debuff_str = (int)(_str * CsDefines.debuff_status[0]);
		_debuff_dex = (int)(_dex * CsDefines.debuff_status[1]);
		_debuff_speed = (int)(_speed * CsDefines.debuff_status[2]);
		_debuff_regen = (int)(_regen * CsDefines.debuff_status[3]);
		_debuff_critical_damage = (int)(_critical_damage * CsDefines.debuff_status[4]);
		_debuff_chance = (int)(_chance * CsDefines.debuff_status[5]);
		
		_str -= _debuff_str;
		_dex -= _debuff_dex;
		_speed -= _debuff_speed;
		_regen -= _debuff_regen;
		_critical_damage -= _debuff_critical_damage;
		_chance -= _debuff_chance;



		// display debuff image
		Vector2 pos;
		pos = new Vector2(transform.position.x, transform.position.y + 0.09f);
		_debuff = Instantiate(Resources.Load("Skills/debuff") as GameObject, pos, Quaternion.identity) as GameObject;
		// Parented so that the icon follows the fighter; UpdateSpeed then refreshes the move and
		// action speeds from the lowered _speed.
		_debuff.transform.parent = gameObject.transform;
		UpdateSpeed();

		// wait for seconds
		yield return new WaitForSeconds(CsDefines.duration_roar);

		// recover to orig status
		// debuff_status;		// str, dex, speed, regen, critical, chance
		_str += _debuff_str;
		_dex += _debuff_dex;
		_speed += _debuff_speed;
		_regen += _debuff_regen;
		_critical_damage += _debuff_critical_damage;
		_chance += _debuff_chance;

		Destroy(_debuff);

		UpdateSpeed();
	}

	void OnTriggerStay2D(Collider2D col)
	{
		if(_isHero == false)
		{
			if(col.CompareTag("whirlwind"))
			{
				// Enemies only: whirlwind damage is based on the target's _str and lands at most
				// once per tick_whirlwind seconds. It marks the last hit as a skill for
				// CsEnemy.Die's bonus.
				if(_tick >= CsDefines.tick_whirlwind)
				{
					int dmg = Mathf.CeilToInt(_targetEnemy.GetComponent<CsCharacter>()._str * CsDefines.whirlwind_damage);
					Damaged(dmg, false, null);

					_tick = 0;
					_csEnemy._isSkilledLastAttack = true;
					UpdateHp();
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(_isHero == false)
		{
			if(_isDamagedable == true)
			{ 
				if(col.gameObject.CompareTag("slash"))
				{

					// A plain slash clears the skill flag, so a kill by a slash earns no skill
					// bonus.
					_csEnemy._isSkilledLastAttack = false;

					int dmg = col.GetComponent<CsSlash>()._str + (int)(col.GetComponent<CsSlash>()._str * col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent);
					// The roll uses the chance carried on the slash, measured against this enemy's
					// _chance.
					if((col.GetComponent<CsSlash>()._chance - _chance) >= Random.Range(0, CsDefines.max_criteria))
					{
						// Critical
						Damaged(dmg, true, _hero);
					}
					else
					{
						Damaged(col.GetComponent<CsSlash>()._str, false, _hero);
					}

					// No further trigger hits land for 0.15 s.
					_isDamagedable = false;
					Invoke("InvokeDamagedAble", 0.15f);
					UpdateHp();

				}
				else if(col.gameObject.CompareTag("smite"))
				{
					_csEnemy._isSkilledLastAttack = true;
					// A smite scales both damage paths by smite_percent, rounded up, and calls
					// Cooldown on the target's CsHero.
					_targetEnemy.GetComponent<CsHero>().Cooldown(); // enemy ChainStrike is arriving to me;

					// critical hit 1.25f---------------
					int dmg = Mathf.CeilToInt((col.GetComponent<CsSlash>()._str +
					                   col.GetComponent<CsSlash>()._str *
					                   col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent) * (CsDefines.smite_percent));
					if((col.GetComponent<CsSlash>()._chance - _chance) >= Random.Range(0, CsDefines.max_criteria))
					{
						// Critical
						Damaged(dmg, true, _hero);
					}
					else
					{
						Damaged(Mathf.CeilToInt(col.GetComponent<CsSlash>()._str * CsDefines.smite_percent), false, _hero);
					}
					// -----------
					_isDamagedable = false;
					Invoke("InvokeDamagedAble", 0.15f);
					UpdateHp();
				}
				else if(col.gameObject.CompareTag("charge"))
				{
					_csEnemy._isSkilledLastAttack = true;

					// critical hit 1.75f---------------
					int dmg = Mathf.CeilToInt((col.GetComponent<CsSlash>()._str +
					                   col.GetComponent<CsSlash>()._str *
					                   col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent) * (CsDefines.charge_percent));

					if(col.GetComponent<CsSlash>()._chance - _chance >= Random.Range(0, CsDefines.max_criteria))
					{
						// Critical
						Damaged(dmg, true, _hero);
					}
					else
					{
						Damaged(Mathf.CeilToInt(col.GetComponent<CsSlash>()._str * CsDefines.charge_percent), false, _hero);
					}
					// -----------
					_isDamagedable = false;
					Invoke("InvokeDamagedAble", 0.15f);
					UpdateHp();
				}
			}
		}
	}

	private void InvokeDamagedAble()
	{
		// Only this method's pending calls are cancelled, so the archer's SetMovableFalse still runs.
		CancelInvoke("InvokeDamagedAble");
		_isDamagedable = true;
	}
}
