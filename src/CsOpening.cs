/*
 * Shows a two-page story intro in the selected language and then moves on to the game. Each click
 * on the object calls OnMouseDown, which fills the label for the current _page and then increments
 * it. The third call fades out and loads GameScene after 1.7 seconds. Ads are chosen as in the
 * main menu.
 */
using UnityEngine;

public class CsOpening : MonoBehaviour
{
	public CsAdmob _admob;
	public CsDirectTap _directTap;

	public UILabel _label;
	/// <summary>
	/// 0 and 1 are text pages, and 2 starts the exit. Calls after that match no branch, so the
	/// scene load is scheduled only once.
	/// </summary>
	int _page = 0;

	// Use this for initialization
	void Start ()
	{
		// Calling the click handler directly shows page 0 and sets _page to 1, so the first real
		// tap shows page 1.
		OnMouseDown();
		AdsStart();
	}

	void AdsStart()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_admob.Show();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			// Random.Range with int bounds excludes the upper bound, giving an even choice between
			// the two networks.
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

	void OnMouseDown ()
	{
		if(_page==0)
		{
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_label.text = "당신은 대대로 내려온\n집안의 가난을\n해결하기 위해\n검투사의 길을 걷게 되었다.";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_label.text = "あなたは先祖代々次いできた家の貧困を解決するため、剣闘士の道を歩むことになった。";
			}
			else
			{
				_label.text = "for solve\nyour poverty\nfrom\nage to age.\n\nYou\nbecame\ngladiator.";
			}
		}
		else if(_page==1)
		{
			if(CsDefines.language == CsDefines.LANGUAGE.Korean)
			{
				_label.text = "번 돈으로 빚을 갚고\n남은 돈으로 힘을 기른다면\n가난에서 벗어날 수 \n있을지도 모르니까...\n\n힘든 길이 되겠지만";
			}
			else if(CsDefines.language == CsDefines.LANGUAGE.Japanese)
			{
				_label.text = "稼いだお金で借金を返して、残ったお金で力を養えば\n貧困から抜け出せるかも知れないから・・・辛い道程になるだろうが";
			}
			else
			{
				_label.text = "Fighting as a Gladiator\nwill earn you some money,\nwhich will be spent to\npay off the debt\nand\ninvest on your skills\nand strengths…\n\nbut\nit will be difficult.";
			}
		}
		else if(_page==2)
		{
			// The fadeIn prefab covers the 1.7 seconds before the scene change.
			Invoke("GoToGameScene",1.7f);
			Instantiate(Resources.Load("Prefabs/fadeIn") as GameObject);
		}
		_page++;
	}

	void GoToGameScene ()
	{
		_admob.Hide();
		_directTap.Hide();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel("GameScene");
	}
}
