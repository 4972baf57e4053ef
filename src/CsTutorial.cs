/*
 * Steps through a tutorial overlay one click at a time. Start spawns a background whose button
 * message calls Next on the object named TutorialManager, plus a label. Each Next restores the
 * objects highlighted in the previous step, shows the text for the current _phase in the selected
 * language, raises that step's named objects with FindAndHighLight, and advances _phase. The UI
 * phase removes the overlay, the label and this component, freezes scaled time and opens the info
 * panel through CsGM.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsTutorial : MonoBehaviour
{
	enum E_PHASE
	{
		START,
		SAVE_MONEY,
		THIRTY_SECONDS,
		REPAY_AUTO,
		REPAY_EXTRA,
		INCREASE_POWER,
		HIGHER_LEAGUE,
		MORE_MONEY,
		END,
		UI,
		COUNT
	}
	/// <summary>
	/// The phase is held as an int and compared with E_PHASE members cast to int. Being public, it
	/// is serialized and can be set in the Inspector.
	/// </summary>
	public int _phase;

	GameObject _bg;
	GameObject _go_lbl;
	UILabel _lbl_tuto;

	/// <summary>
	/// Objects raised by FindAndHighLight, and below them the depth or sorting order values taken
	/// from them; Restore puts them back and clears both lists.
	/// </summary>
	List<GameObject> _list_go = new List<GameObject>();
	List<int> _list_depth = new List<int>();

	// Use this for initialization
	void Start ()
	{
		_bg = Instantiate(Resources.Load("Prefabs/bg_tutorial")) as GameObject;
		_bg.GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialManager").gameObject;
		_bg.GetComponent<UIButtonMessage>().functionName = "Next";
		
		_go_lbl = Instantiate(Resources.Load("Prefabs/lbl_tutorial")) as GameObject;
		_lbl_tuto = _go_lbl.GetComponent<UILabel>();

		// Shows the START text right away and moves _phase to SAVE_MONEY for the first click.
		Next ();
	}

	void FindAndHighLight(string s)
	{
		// Every name passed must match an active object in the scene, since Find returns null
		// otherwise.
		GameObject go = GameObject.Find (s).gameObject;

		_list_go.Add(go);

		if(go.GetComponent<UISprite>()!=null)
		{
			_list_depth.Add(go.GetComponent<UISprite>().depth);
			go.GetComponent<UISprite>().depth = 10000;
		}

		if(go.GetComponent<UILabel>()!=null)
		{
			_list_depth.Add(go.GetComponent<UILabel>().depth);
			// A label gets one more than a sprite, so an object's text stays above its own sprite.
			go.GetComponent<UILabel>().depth = 10001;
		}

		if(go.GetComponent<SpriteRenderer>()!=null)
		{
			_list_depth.Add(go.GetComponent<SpriteRenderer>().sortingOrder);
			go.GetComponent<SpriteRenderer>().sortingOrder = 10000;
			// Layer 5 is Unity's built-in UI layer; Restore returns the object to Default.
			go.layer = 5;
		}
	}

	void Restore ()
	{
		int i = 0;
		foreach(GameObject go in _list_go)
		{
			if(go.GetComponent<UISprite>()!=null)
			{
				go.GetComponent<UISprite>().depth = _list_depth[i];
			}
			if(go.GetComponent<UILabel>()!=null)
			{
				go.GetComponent<UILabel>().depth = ++_list_depth[i];
			}
			if(go.GetComponent<SpriteRenderer>()!=null)
			{
				go.GetComponent<SpriteRenderer>().sortingOrder = _list_depth[i];
				go.layer = LayerMask.NameToLayer("Default");
			}
			i++;
		}
		_list_go.Clear();
		_list_depth.Clear();
	}

	void Next ()
	{
		// Restore runs before each step, so objects raised again, such as hud_gold or btn_debt,
		// start from their own values.
		Restore();
		switch(_phase)
		{
		case (int)E_PHASE.START:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "게임 방법";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "チュートリアル";
			}
			else
			{
				_lbl_tuto.text = "how to";
			}
			break;
		case (int)E_PHASE.SAVE_MONEY:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "돈을 모아서\n빚을 갚아라.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "お金を貯めて\n借金を返しなさい。";
			}
			else
			{
				_lbl_tuto.text = "Accumulate money\nto pay off your debts.";
			}
			FindAndHighLight("hud_gold");
			break;
		case (int)E_PHASE.THIRTY_SECONDS:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "30초 마다\n일정비율의 빚을\n상환해야만 한다.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "30 秒毎に\n一定の割合の借金を返済しなければならない。";
			}
			else
			{
				_lbl_tuto.text = "You must repay\na certain amount of debt\nevery thirty seconds.";
			}
			FindAndHighLight("bar_frame");
			FindAndHighLight("bar");
			FindAndHighLight("clock");
			FindAndHighLight("btn_debt");
			break;
		case (int)E_PHASE.REPAY_AUTO:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "상환은 돈이\n남아 있다면\n자동으로\n이루어지지만";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese){
				_lbl_tuto.text = "返済はお金が残ってあれば、自動に行われるが";
			}
			else{
				_lbl_tuto.text = "Repayment will proceed automatically\nif you have enough money.";
			}
			FindAndHighLight("lbl_debt");
			FindAndHighLight("hud_debt");
			FindAndHighLight("sprite_gold");
			FindAndHighLight("hud_gold");
			break;
		case (int)E_PHASE.REPAY_EXTRA:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "버튼을 눌러서 빚을\n추가로 더 갚을 수 있다.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "ボタンを押して借金をもっと返すことができる。";
			}
			else
			{
				_lbl_tuto.text = "But you can further pay off the debts\nby pressing\nthe button.";
			}
			FindAndHighLight("btn_debt");
			break;
		case (int)E_PHASE.INCREASE_POWER:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "남은 돈은 힘을\n기르는 데에\n사용해라.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "残ったお金は力を\n養うことに使え。";
			}
			else
			{
				_lbl_tuto.text = "Use the money left\nto increase power.\nskills will hand down to son";
			}
			
			// Highlights btn_skill0 through btn_skill7, the eight skill slots.
			for(int i=0; i<8; i++)
			{
				FindAndHighLight("btn_skill"+i);
			}
			
			FindAndHighLight("btn_maxhp");
			FindAndHighLight("hud_maxhp");
			FindAndHighLight("label_maxhp");
			
			FindAndHighLight("btn_regen");
			FindAndHighLight("hud_regen");
			FindAndHighLight("label_regen");
			
			FindAndHighLight("btn_str");
			FindAndHighLight("hud_str");
			FindAndHighLight("label_str");
			
			FindAndHighLight("btn_dex");
			FindAndHighLight("hud_dex");
			FindAndHighLight("label_dex");
			
			FindAndHighLight("btn_chance");
			FindAndHighLight("hud_chance");
			FindAndHighLight("label_chance");
			
			FindAndHighLight("btn_critical_damage");
			FindAndHighLight("hud_critical_damage");
			FindAndHighLight("label_critical_damage");
			
			FindAndHighLight("btn_speed");
			FindAndHighLight("hud_speed");
			FindAndHighLight("label_speed");
			
			FindAndHighLight("btn_charisma");
			FindAndHighLight("hud_charisma");
			FindAndHighLight("label_charisma");
			break;
		case (int)E_PHASE.HIGHER_LEAGUE:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "강한 힘은\n높은 리그에서\n싸을 수 있게\n해줄 것이고";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "強い力は高い\nレベルのリーグで戦えるようにしてくれるし";
			}
			else
			{
				_lbl_tuto.text = "Strong power will let you fight\nat a higher league.";
			}
			FindAndHighLight("label_league");
			FindAndHighLight("btn_league_up");
			FindAndHighLight("btn_league_down");
			break;
		case (int)E_PHASE.MORE_MONEY:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "더 많은 돈을\n얻는 데\n도움이 될 것이다.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "お金をもっと\nたくさん稼げるはずだ。";
			}
			else
			{
				_lbl_tuto.text = "It will help you earn more money.";
			}
			FindAndHighLight("label_league");
			FindAndHighLight("btn_league_up");
			FindAndHighLight("btn_league_down");
			FindAndHighLight("sprite_gold");
			FindAndHighLight("hud_gold");
			break;
		case (int)E_PHASE.END:
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_lbl_tuto.text = "빚을 청산하고\n자유인이 되어라!";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_lbl_tuto.text = "借金をすべて\n返済して自由な身となれ！";
			}
			else
			{
				_lbl_tuto.text = "Repay all your debts\nand\nbecome a free man!";
			}
			break;
		case (int)E_PHASE.UI:
			Destroy(_bg);
			Destroy(_go_lbl);
			// Destroy takes effect at the end of the frame, so the _phase increment below still
			// runs and no later Next reaches this component.
			Destroy(gameObject.GetComponent<CsTutorial>());
			// A time scale of 0 stops time-scaled updates while the info panel is open.
			Time.timeScale = 0;

			GameObject.Find("GM").GetComponent<CsGM>().OpenInfo();
			break;
		}
		// Incremented after every step, so on each click the switch sees the phase after the one
		// just shown.
		_phase ++;
	}
}
