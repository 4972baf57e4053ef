/*
 * Splash scene: fixes the resolution, keeps the screen awake and loads MainScene after two
 * seconds.
 */
using UnityEngine;

public class CsSplash : MonoBehaviour
{
	void Start ()
	{
		Screen.SetResolution(640, 1136, false, 60);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Invoke("GoToMainScene",2f);
	}

	void GoToMainScene ()
	{
		Application.LoadLevel("MainScene");
	}
}
