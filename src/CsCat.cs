/*
 * Drives one cat fighter that walks toward _targetEnemy along the x axis, attacks on a timer and
 * can be hit by other characters and by tagged skill colliders. Start fills HP and starts two
 * self-restarting coroutines: Regen heals and redraws the HP bar, and Action fires the attack
 * animation, while EventAttack applies the actual damage. Every HP change goes through UpdateHp,
 * which on the first drop to zero or below plays the death trigger, stops Regen and hands off to
 * CsEnemy on the root object. Debuff lowers stats for a set time and TerminateDebuff restores
 * them, and _isDamagedable blocks repeated skill hits for 0.15 seconds.
 */
using UnityEngine;
using System.Collections;

public class CsCat : MonoBehaviour
{
    public int _hp;
    public int _max_hp;
    public int _str; // 공격력
    public int _dex; // 방무
    public int _regen;

    public int _chance;
    public int _critical_damage;
    public int _speed; // 공격 속도
    public int _charisma; // 매력

    public int _count_enemy;

    public GameObject _debuff;

    int _debuff_str;
    int _debuff_dex;
    int _debuff_regen;
    int _debuff_chance;
    int _debuff_critical_damage;
    int _debuff_speed;

    float _spd_move;
    float _spd_action;
    public float _spd_ani;

    public GameObject _hp_bar;
    public GameObject _hp_frame;
    public GameObject _sprite;

    public CsGM _gm;

    public Animator _anim;

    public GameObject _targetEnemy;
    public bool _isNearEnemy;

    public bool _isDead;

    public GameObject _hero;
    public CsHero _csHero;
    CsEnemy _csEnemy;
    bool _isMovable = true;
    public bool _isDamagedable = true; // 스킬 강타/차지로 인해 2회 데미지 방지용

    //-----

    public SpriteRenderer _p_shoulder;
    public SpriteRenderer _p_head;
    public SpriteRenderer _p_in_frontthigh;
    public SpriteRenderer _p_in_frontfoot;

    public SpriteRenderer _p_out_frontthigh;
    public SpriteRenderer _p_out_frontfoot;

    public SpriteRenderer _p_waist;
    public SpriteRenderer _p_hip;
    public SpriteRenderer _p_tail0;

    public SpriteRenderer _p_tail1;
    public SpriteRenderer _p_tail2;

    public SpriteRenderer _p_in_rearthigh;
    public SpriteRenderer _p_in_rearfoot;

    public SpriteRenderer _p_out_rearthigh;
    public SpriteRenderer _p_out_rearfoot;

    //---

    public float _tick;

    public CircleCollider2D _collider;

    void Start()
    {
        // Looked up on the root object, not on this one; DieCharacter and the skill handlers
        // depend on it being found.
        _csEnemy = gameObject.transform.root.GetComponent<CsEnemy>();

        _hp = _max_hp;

        UpdateHp();

        // Regen loops until death, by name so that UpdateHp can stop it, and Action for the
        // object's lifetime. Action skips attacking only while HP is at or below zero.
        StartCoroutine("Regen", _gm._delay_for_recuperative);

        UpdateSpeed();

        StartCoroutine(Action(_spd_action));
        SetTagEnemy();
    }

    public void UpdateSpeed()
    {
        // Seconds between attacks. For example, if _speed times spd_coef_action is 50, the delay
        // is (250 - 50) * 0.01 = 2.0 seconds. Action reads this field on every cycle, so a change
        // made here takes effect after the current wait.
        _spd_action = (250f - (_speed * CsDefines.spd_coef_action)) * 0.01f;

        _spd_move = 0.15f + (_speed * CsDefines.spd_coef_move);

        //. 24:1.24 | 10:1.1
        _spd_ani = 1f + (_speed * CsDefines.spd_coef_ani);
    }

    void SetTagEnemy()
    {
        transform.tag = "enemy";
    }

    public void SwapTextures()
    {
        // 텍스쳐 변경
        int rnd = Random.Range(0, 3);

        _p_shoulder.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_shoulder");
        _p_head.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_head");
        _p_in_frontthigh.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_in_frontthigh");
        _p_in_frontfoot.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_in_frontfoot");
        _p_out_frontthigh.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_out_frontthigh");
        _p_out_frontfoot.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_out_frontfoot");
        _p_waist.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_waist");
        _p_hip.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_hip");
        _p_tail0.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_tail_0");
        _p_tail1.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_tail_1");
        _p_tail2.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_tail_2");
        _p_in_rearthigh.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_in_rearthigh");
        _p_in_rearfoot.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_in_rearfoot");
        _p_out_rearthigh.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_out_rearthigh");
        _p_out_rearfoot.sprite = Resources.Load<Sprite>("Textures/Characters/Cats/" + rnd + "_cat_out_rearfoot");

        // Each cat draws on its own sorting layer chosen by _count_enemy, for example "base2" when
        // _count_enemy is 2, which keeps the body parts of different cats from mixing.
        _p_shoulder.sortingLayerName = "base" + _count_enemy;
        _p_head.sortingLayerName = "base" + _count_enemy;
        _p_in_frontthigh.sortingLayerName = "base" + _count_enemy;
        _p_in_frontfoot.sortingLayerName = "base" + _count_enemy;
        _p_out_frontthigh.sortingLayerName = "base" + _count_enemy;
        _p_out_frontfoot.sortingLayerName = "base" + _count_enemy;
        _p_waist.sortingLayerName = "base" + _count_enemy;
        _p_hip.sortingLayerName = "base" + _count_enemy;
        _p_tail0.sortingLayerName = "base" + _count_enemy;
        _p_tail1.sortingLayerName = "base" + _count_enemy;
        _p_tail2.sortingLayerName = "base" + _count_enemy;
        _p_in_rearthigh.sortingLayerName = "base" + _count_enemy;
        _p_in_rearfoot.sortingLayerName = "base" + _count_enemy;
        _p_out_rearthigh.sortingLayerName = "base" + _count_enemy;
        _p_out_rearfoot.sortingLayerName = "base" + _count_enemy;

        // The HP bar draws above the body at order 100 + _count_enemy, for example 102.
        _hp_bar.GetComponent<SpriteRenderer>().sortingOrder = 100 + _count_enemy;
    }

    void Update()
    {
        CheckEnemyDistance();
        // Accumulates time since the last whirlwind hit. OnTriggerStay2D resets it to zero after
        // each hit.
        _tick += Time.deltaTime;
    }

    IEnumerator Regen(float delay)
    {
        // Heals only below max, then clamps. For example, with _hp 95, _max_hp 100 and _regen 10,
        // the sum 105 is cut back to 100.
        if (_hp < _max_hp)
        {
            _hp += _regen;
            if (_hp > _max_hp) _hp = _max_hp;
        }
        UpdateHp();

        yield return (new WaitForSeconds(delay));
        // Restarted by name rather than looped, so StopCoroutine("Regen") in UpdateHp can end the
        // chain.
        StartCoroutine("Regen", delay);
    }

    IEnumerator Action(float delay)
    {
        if (_hp > 0)
        {
            Attack();
        }

        // Waits on the current _spd_action field rather than the delay argument, so a speed change
        // from Debuff or TerminateDebuff shortens or lengthens the next gap.
        yield return (new WaitForSeconds(_spd_action));
        StartCoroutine(Action(_spd_action));
    }

    void Attack()
    {
        // Only starts the animation; damage is dealt later in EventAttack.
        _anim.SetTrigger("tAttack");
    }

    public void UpdateHp()
    {
        // _isDead is set inside DieCharacter, so later hits below zero do not trigger death a
        // second time.
        if (_hp <= 0 && !_isDead)
        {
            _anim.SetTrigger("tDie");
            StopCoroutine("Regen");
            DieCharacter();
        }
        // The ratio of missing HP moves the colour from green toward red. At 50 of 100 HP it is
        // halfway between the two.
        _hp_bar.GetComponent<SpriteRenderer>().color =
            Color.Lerp(Color.green, Color.red, 1 - (float)_hp / (float)_max_hp);

        // The bar's target x scale is half the HP ratio, with a floor of zero. For example, 50 of
        // 100 HP gives 0.25, and a negative HP gives 0.
        float localHpPos = ((float)_hp / (float)_max_hp) * .5f <= 0f ? 0f : ((float)_hp / (float)_max_hp) * .5f;

        iTween.ScaleTo(_hp_bar, iTween.Hash("x", localHpPos, "time", .5f));

        // The tween runs over 0.5 seconds, so this reads the scale at this moment. If the scale
        // has already reached zero or below, it is set directly to zero.
        if (_hp_bar.transform.localScale.x <= 0f)
        {
            _hp_bar.transform.localScale = new Vector2(0f, .5f);
        }
    }

    void DieCharacter()
    {
        // Clearing _isMovable makes CheckEnemyDistance return early, so a dead cat stops moving
        // and turning.
        _isDead = true;
        _isMovable = false;
        _csEnemy.Die();
    }

    void LookLeft()
    {
        _sprite.transform.localScale = new Vector2(-0.5f, 0.5f);
        _sprite.transform.localPosition = new Vector2(.1f, _sprite.transform.localPosition.y);
        _hp_bar.transform.localPosition = new Vector2(.02f, _hp_bar.transform.localPosition.y);
        _hp_frame.transform.localPosition = new Vector2(.02f, _hp_frame.transform.localPosition.y);
        _collider.center = new Vector2(0.08f, 0.06f);
    }

    void LookRight()
    {
        _sprite.transform.localScale = new Vector2(0.5f, 0.5f);
        _sprite.transform.localPosition = new Vector2(-.1f, _sprite.transform.localPosition.y);
        _hp_bar.transform.localPosition = new Vector2(-.12f, _hp_bar.transform.localPosition.y);
        _hp_frame.transform.localPosition = new Vector2(-.12f, _hp_frame.transform.localPosition.y);
        _collider.center = new Vector2(-0.08f, 0.06f);
    }

    void CheckEnemyDistance()
    {
        if (_hp <= 0 || !_isMovable) return;

        if (_targetEnemy != null)
        {
            // Counts as in reach when the x gap is below 0.012 + 0.003 per _count_enemy. For
            // example, with _count_enemy 2 the cat must come within 0.018.
            if (Mathf.Abs(gameObject.transform.position.x - _targetEnemy.transform.position.x)
                < (0.012f + (_count_enemy * 0.003f)))
            {
                _isNearEnemy = true;
            }
            else
            {
                // Because the reach threshold is never below 0.012, a cat outside reach and to the
                // right of the target fails this test and goes to the left-move branch. Each frame
                // out of reach therefore moves at most one way. For example, at x 0.1 with the
                // target at 0, it moves left.
                if (gameObject.transform.position.x < _targetEnemy.transform.position.x + 0.011f)
                {
                    MoveRight();
                }
                else if (_targetEnemy.transform.position.x < gameObject.transform.position.x + 0.011f)
                {
                    MoveLeft();
                }
                _isNearEnemy = false;
            }

            //. 바라보는 방향
            if (gameObject.transform.position.x < _targetEnemy.transform.position.x)
            {
                LookRight();
            }
            else
            {
                LookLeft();
            }
        }
    }

    public void MoveLeft()
    {
        // Moves by Time.deltaTime times _spd_move, so the walking speed does not depend on the
        // frame rate.
        transform.Translate(Vector3.left * Time.deltaTime * _spd_move);
        _anim.SetTrigger("tMove");
    }

    public void MoveRight()
    {
        transform.Translate(Vector3.right * Time.deltaTime * _spd_move);
        _anim.SetTrigger("tMove");
    }

    public void EventAttack()
    {
        // Does nothing unless CheckEnemyDistance has marked the target as in reach.
        if (_targetEnemy != null && _isNearEnemy)
        {
            _gm._am.PlaySFX(CsDefines.SFXList.CAT);

            // The attacker's _chance minus the target's _chance is compared with a random roll, so
            // a larger gap gives more critical hits. A gap of zero or less can only succeed on a
            // roll of zero or below.
            if (_chance - _targetEnemy.GetComponent<CsCharacter>()._chance >= UnityEngine.Random.Range(0, CsDefines.max_criteria))
            {
                // Critical damage is _str plus a truncated bonus. For example, with _str 10,
                // _critical_damage 50 and a critical_percent of 0.01, the result is 10 + 5 = 15.
                int critical = _str + ((int)((_str * _critical_damage) * CsDefines.critical_percent));
                _targetEnemy.GetComponent<CsCharacter>().Damaged(critical, true, gameObject);
            }
            else
            {
                _targetEnemy.GetComponent<CsCharacter>().Damaged(_str, false, gameObject);
            }
        }
    }

    public void Damaged(int damage, bool isCritical, GameObject attacker)
    {
        // UpdateHp runs at once, so the death check and the bar tween follow each hit before the
        // label and blood effect appear.
        _hp -= damage;
        UpdateHp();

        if (isCritical) _gm.CriticalLabel(damage, _sprite);
        else _gm.DamageLabel(damage, _sprite);

        Instantiate(Resources.Load("FX/blood") as GameObject, _sprite.transform.position, Quaternion.identity);
    }

    public void StopAnimation()
    {
        _anim.StopPlayback();
    }

    public void Debuff()
    {
        // A debuff still running is ended first, so its amounts and effect are given back before
        // new ones are taken.
        if (_debuff != null)
        {
            CancelInvoke("TerminateDebuff");
            TerminateDebuff();
        }

        // Each amount is truncated and stored, so TerminateDebuff adds back exactly what was
        // taken. For example, _str 15 with a factor of 0.3 loses 4, not 4.5.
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

        Vector2 tPos = new Vector2(transform.position.x, transform.position.y + .09f);
        _debuff = Instantiate(Resources.Load("Skills/debuff") as GameObject, tPos, Quaternion.identity) as GameObject;
        _debuff.transform.parent = gameObject.transform;

        // The restore is scheduled by name; Debuff cancels this same name before reapplying.
        Invoke("TerminateDebuff", CsDefines.duration_roar);
        // Recomputes the attack, move and animation speeds from the lowered _speed.
        UpdateSpeed();
    }

    void TerminateDebuff()
    {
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
        if (col.CompareTag("whirlwind"))
        {
            // Whirlwind damages at most once per tick_whirlwind seconds while the collider stays
            // inside. This path ignores _isDamagedable.
            if (_tick >= CsDefines.tick_whirlwind)
            {
                // The damage is based on _targetEnemy's _str, rounded up, so this requires
                // _targetEnemy to be set.
                int damage = Mathf.CeilToInt(_targetEnemy.GetComponent<CsCharacter>()._str * CsDefines.whirlwind_damage);

                Damaged(damage, false, null);
                _tick = 0;

                _csEnemy._isSkilledLastAttack = true;
                UpdateHp();
            }
        }
    }

    //스킬>치명타
    void OnTriggerEnter2D(Collider2D col)
    {
        // Drops slash, smite and charge hits for 0.15 seconds after any one of them lands.
        if (!_isDamagedable) return;

        if (col.gameObject.CompareTag("slash"))
        {
            // A slash marks the last hit as not coming from a skill, while smite, charge and
            // whirlwind set the flag to true.
            _csEnemy._isSkilledLastAttack = false;

            int damage = col.GetComponent<CsSlash>()._str
                         + ((int)(col.GetComponent<CsSlash>()._str
                * (col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent)));

            // The crit roll uses the CsSlash attacker's _chance minus this cat's _chance, the
            // reverse of EventAttack. A miss deals only the plain _str.
            if (col.GetComponent<CsSlash>()._chance - _chance >= UnityEngine.Random.Range(0, CsDefines.max_criteria))
            {
                Damaged(damage, true, _hero);
            }
            else
            {
                Damaged(col.GetComponent<CsSlash>()._str, false, _hero);
            }

            _isDamagedable = false;
            Invoke("InvokeDamagedAble", 0.15f);
            UpdateHp();
        }
        else if (col.gameObject.CompareTag("smite"))
        {
            _csEnemy._isSkilledLastAttack = true;

            // critical
            int damage = Mathf.CeilToInt((col.GetComponent<CsSlash>()._str
                                          + ((int)(col.GetComponent<CsSlash>()._str
                                                     * (col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent))))
                                         * CsDefines.smite_percent);

            if (col.GetComponent<CsSlash>()._chance - _chance >= UnityEngine.Random.Range(0, CsDefines.max_criteria))
            {
                Damaged(damage, true, _hero);
            }
            else
            {
                Damaged(Mathf.CeilToInt(col.GetComponent<CsSlash>()._str * CsDefines.smite_percent), false, _hero);
            }

            _isDamagedable = false;
            Invoke("InvokeDamagedAble", 0.15f);
            UpdateHp();
        }
        else if (col.gameObject.CompareTag("charge"))
        {
            _csEnemy._isSkilledLastAttack = true;

            // critical
            int damage = UnityEngine.Mathf.CeilToInt((col.GetComponent<CsSlash>()._str
                                                      + ((int)(col.GetComponent<CsSlash>()._str
                                                                 * (col.GetComponent<CsSlash>()._critical_damage * CsDefines.critical_percent))))
                                                     * CsDefines.charge_percent);

            if (col.GetComponent<CsSlash>()._chance - _chance >= UnityEngine.Random.Range(0, CsDefines.max_criteria))
            {
                Damaged(damage, true, _hero);
            }
            else
            {
                Damaged(Mathf.CeilToInt(col.GetComponent<CsSlash>()._str * CsDefines.charge_percent), false, _hero);
            }

            _isDamagedable = false;
            Invoke("InvokeDamagedAble", 0.15f);
            UpdateHp();
        }
    }

    void InvokeDamagedAble()
    {
        // Clears any other pending call of this name, so a later hit's timer cannot re-enable
        // damage early.
        CancelInvoke("InvokeDamagedAble");

        _isDamagedable = true;
    }
}
