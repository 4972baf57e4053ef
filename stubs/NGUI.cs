// Stand-in for the NGUI widget plug-in: UILabel, UISprite, UIButton, UIButtonMessage and TweenAlpha.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int depth;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public int depth;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

/// <summary>Sends functionName to target (or to its own object) on the touch its trigger names.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }
	void Send() { (target ? target : gameObject).SendMessage(functionName); }
}

/// <summary>Fades its value from 1 to 0 over a second of game time once played.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float value = 1;
	bool _playing;

	public void ResetToBeginning() { value = 1; }
	public void PlayForward() { _playing = true; }

	void Update()
	{
		if (!_playing) return;
		value = System.Math.Max(0, value - Time.deltaTime);
		_playing = value > 0;
	}
}
