/*
 * Holds the game's shared state and tuning. CData bundles a character's stats, money and run
 * flags, and the static CsDefines class keeps starting values, balance constants, enums that size
 * and index arrays, and the live run data. Its static fields keep their values across scene loads.
 * That lets CsEnding read the finished run from data and _play_time and compare it with
 * _criteria_gold and _criteria_time.
 */
using UnityEngine;

[System.Serializable]
public struct CData
{
	public	int				_max_hp;		// hp
	public	int				_hp;			// hp
	public	int				_str;			// decide melee damege
	public	int				_dex;			// decide dash success rate
	public	int				_regen;			// recovery value per second
	public	int				_chance;		// decide items dedrop rate
	public	int 			_critical_damage;// decide critical percent
	public	int				_speed;			// acceleration
	public	int				_charisma;		// acclamation

	public	int				_gold;			// money
	public	int				_debt;			// debt
	public	int				_total_repayment; // prize
	public	int				_league;		// league
	public	int				_tier_champ;	// the rate appears tier - champ
	public	int				_cur_enemies;	// number of enemies generates
	public	int				_elapse;		// elapsed time

	public	bool			_isDead;
	public	bool			_isRepay;
	public	bool			_isRetireable;

	/// <summary>
	/// Fills every stat from the init_ constants, zeroes _total_repayment and _elapse, and clears
	/// the three flags. Call it with an argument, since for a struct new CData() with no argument
	/// zero-fills every field instead.
	/// </summary>
	public CData(bool isNew = true)  
	{
		_max_hp = CsDefines.init_max_hp;
		_hp = CsDefines.init_hp;
		_str = CsDefines.init_str;
		_dex = CsDefines.init_dex;
		_regen = CsDefines.init_regen;
		_chance = CsDefines.init_chance;
		_critical_damage = CsDefines.init_critical_damage;
		_speed = CsDefines.init_speed;
		_charisma = CsDefines.init_charisma;
		_gold = CsDefines.init_gold;
		_debt = CsDefines.init_debt;
		_total_repayment = 0;
		_league = CsDefines.init_league;
		_tier_champ = CsDefines.init_tier_champ;
		_cur_enemies = CsDefines.init_cur_enemies;
		_elapse = 0;
		_isDead = false;
		_isRepay = false;
		_isRetireable = false;
	}
}
	
public static class CsDefines
{
	public const int init_max_hp					= 50;
	public const int init_hp						= 50;
	public const int init_str						= 10;
	public const int init_dex						= 10;
	public const int init_regen						= 10;
	public const int init_chance					= 10;
	public const int init_critical_damage			= 10;
	public const int init_speed						= 10;
	public const int init_charisma					= 10;
	public const int init_gold						= 5000;
	/// <summary>
	/// Debt is kept as a negative number from the start.
	/// </summary>
	public const int init_debt						= -100000;
	public const int init_league					= 0;
	public const int init_tier_champ				= 0;
	public const int init_cur_enemies				= 3;
	public const float addition_add_stat			= 1.1f;

	public const int max_criteria					= 25;
	public const int _criteria_gold					= 10000000;
	public const int _criteria_time					= 3600;
	public const float randomTime_make_enemy		= 2f;
	public const int prize							= 1; // get gold when every attack success
	public const float prize_by_cat_percent			= 1.75f; // get gold when cat killed
	public const float prize_by_skill_percent		= 1.25f; // prize by skill
	public const float prize_by_unarmed_percent		= 0.2f;
	public const float acclamation_percent			= 0.1f;
	public const float spd_coef_move				= 0.004f;
	public const float spd_coef_action				= 1.25f;
	public const float spd_coef_ani					= 0.01f;
	public const int stats_by_league				= 6;
	public const float critical_percent				= 0.1f;

	public const float heal_percent					= 0.2f; // heal (day position) 20%(initial) per kill
	public const float smite_percent				= 1.25f;
	public const float smite_cooldown				= 1.5f;
	public const float spear_percet					= 1.25f;
	public const float charge_percent				= 1.75f;
	public const float thunder_percent				= 2.5f;
	public const float duration_roar				= 7f;
	public const float duration_berserk				= 9.0f;
	
	public const float origin_tick_whirlwind		= 0.25f;

	public enum LANGUAGE {
		Englsih, Korean, Japanese
	};
	public enum CLASS {
		BLADE, SPEAR, BOW, COUNT
	}
	public enum LEAGUES {
		VILLAGE, CITY,
		BRONZE, SILVER, GOLD,
		PLATINUM, DIAMOND, CHAMPIONS, COUNT
	};
	public static LANGUAGE language = LANGUAGE.Englsih;

	public static int 	_play_time = 0;
	/// <summary>
	/// The live run's data; as a static field it survives loading a new scene.
	/// </summary>
	public static CData 	data;

	public static bool[] 	_isPurchasedSkill 	  	= new bool[8];

	/// <summary>
	/// COUNT is a sentinel that sizes CsAudioManager's _musics array, so new tracks go before it.
	/// </summary>
	public enum MusicList {
		MAIN,
		GAME,
		ENDING,
		COUNT
	};
	public static  bool		_isMusic;

	/// <summary>
	/// COUNT sizes CsAudioManager's _sfxs array; each entry's position is the index of its source
	/// there.
	/// </summary>
	public enum SFXList {
		ARROW,
		ATTACK,
		BERSERK,
		BRAVO,
		BUTTON,
		CAT,
		CHARGE,
		GUARD,
		HEAL,
		REPAY,
		ROAR,
		SLASH,
		SMITE,
		SPEAR,
		THUNDER,
		TIME,
		WHIRLWIND,
		COUNT
	};
	public static  bool		_isSfx;

		/// <summary>
		/// Sized LEAGUES.COUNT - 2, that is 8 - 2 = 6, so the initializer must list exactly six
		/// values or compilation fails.
		/// </summary>
		public static float[] debuff_status			= new float[(int)CsDefines.LEAGUES.COUNT-2]{
		0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f };
		public static float[] berserk_status		= new float[]{
		0.5f, 0.25f, 0.5f};

	/// <summary>
	/// Both whirlwind values start from origin_tick_whirlwind (0.25). Being non-const statics they
	/// can change at runtime, while the const keeps the starting value.
	/// </summary>
	public static float whirlwind_damage			= origin_tick_whirlwind;
	public static float duration_whirlwind			= 4;
	public static float tick_whirlwind				= origin_tick_whirlwind;
}
