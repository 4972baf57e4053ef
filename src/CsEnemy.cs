/*
 * Sets up one enemy. It copies league and tier from the manager, has its CsCat or CsCharacter roll
 * looks (and, for characters, class), and then scales its stats from league and tier. SwapTextures
 * runs before InitStat because the character stats depend on the rolled class. Die and Disappear
 * both fade the enemy out and clear its tag, but only Die pays a prize. The fade callback lowers
 * the manager's enemy count and destroys the object.
 */
using UnityEngine;

public class CsEnemy : MonoBehaviour
{
	public int			_league,
						_tier;
	public GameObject	_hero;
	public CsHero		_csHero;
	public CsGM			_gm;
	public CsCharacter	_csChar;
	public CsCat		_csCat;
	public bool			_isCat;
	public GameObject	_sprite;

	public bool			_isSkilledLastAttack;

	private void Start()
	{
		_csChar = transform.GetComponent<CsCharacter>();
		_csCat = transform.GetComponent<CsCat>();

		// These are set before SwapTextures, which reads _league to pick the gear tier.
		_league = _gm._league;
		_tier = _gm._tier_champ;

		if(_isCat)
		{
			// swap texture to cat
			_csCat.SwapTextures();
		}
		else
		{
			// swap texture to character
			_csChar.SwapTextures();
		}

		InitStat();
	}

	private void InitStat()
	{
		// If stats_by_league were 10, league 2 with tier 1 would give a seed of 40, so a sword
		// fighter would get 140 hp and 16 str.
		int seed = CsDefines.stats_by_league * (_gm._league + _gm._tier_champ + 1);

		if(_isCat)
		{
			_csCat._hp = (int)(seed * 3f);
			_csCat._max_hp = (int)(seed * (3f));
			_csCat._str = (int)(seed * 0.75f);
			_csCat._dex = seed;
			_csCat._chance = (int)(seed * 1.5f);
			_csCat._critical_damage = (int)(seed * 0.75f);
			_csCat._speed = (int)(seed * 0.9f);
			_csCat._regen = (int)(seed * 0.8f);
		}
		else
		{
			if(_csChar._class == 0)
			{
				// sword
				_csChar._hp = (int)(seed * (3.5f));
				_csChar._max_hp = (int)(seed * (3.5f));
				_csChar._str = (int)(seed * 0.4f);
				_csChar._dex = seed;
				_csChar._chance = seed;
				_csChar._critical_damage = (int)(seed * 0.5f);
				_csChar._speed = (int)(seed * 0.35f);
				_csChar._regen = (int)(seed * 0.35f);
			}
			else if(_csChar._class == 1)
			{
				// spear
				_csChar._hp = (int)(seed * (2f));
				_csChar._max_hp = (int)(seed * (2f));
				_csChar._str = (int)(seed * 0.35f);
				_csChar._dex = seed;
				_csChar._chance = (int)(seed * 2f);
				_csChar._critical_damage = (int)(seed * 0.75f);
				_csChar._speed = (int)(seed * 0.45f);
				_csChar._regen = (int)(seed * 0.3f);
			}
			else if(_csChar._class == 2)
			{
				// bow
				_csChar._hp = seed;
				_csChar._max_hp = seed;
				_csChar._str = seed;
				_csChar._dex = seed;
				_csChar._chance = seed;
				_csChar._critical_damage = seed;
				_csChar._speed = (int)(seed * 0.15f);
				_csChar._regen = (int)(seed * 0.5f);
			}

		}
			
			

	}

	public void Die()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "delay", 0.6f, "time", 0.5f, "oncomplete", "OnCompleteDie"));
		// Clearing the tag removes the enemy from "enemy" searches while it fades.
		transform.gameObject.tag = string.Empty;

		// League 1 with tier 1 gives ((1 + 4) * 2 + 1) = 11, times the base prize and the hero's
		// charisma; a cat or a skill kill multiplies it further.
		int prize = CsDefines.prize * ((_league + _tier * 4) * 2 + 1) * _hero.GetComponent<CsCharacter>()._charisma;
		if(_isCat)
		{
			prize *= Mathf.CeilToInt(CsDefines.prize * CsDefines.prize_by_cat_percent);
		}

		// 적 처치기술로 처치
		if(_isSkilledLastAttack == true)
		{
			prize *= Mathf.CeilToInt(CsDefines.prize * CsDefines.prize_by_skill_percent);
			_gm.Acclamation();
		}

		_csHero.Slain();
		_gm.Prize(prize, gameObject);
	}

	public void Disappear()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "delay", 0.6f, "time", 0.5f, "oncomplete", "OnCompleteDie"));
		transform.gameObject.tag = string.Empty;
	}

	private void OnCompleteDie()
	{
		// Runs when the fade completes, for both Die and Disappear.
		_gm._count_enemies--;
		Destroy(gameObject);
	}
}
