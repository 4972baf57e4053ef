using UnityEngine;

/// <summary>
/// Base of the save scripts. playerPrefs reads and writes the same store as PlayerPrefs.
/// </summary>
public class Master : MonoBehaviour
{
	protected class Prefs
	{
		public bool HasKey (string key) { return PlayerPrefs.HasKey(key); }
		public int GetInt (string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
		public void SetInt (string key, int value) { PlayerPrefs.SetInt(key, value); }
		public string GetString (string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
		public void SetString (string key, string value) { PlayerPrefs.SetString(key, value); }
		public void Save () { PlayerPrefs.Save(); }
	}

	protected Prefs playerPrefs = new Prefs();
}
