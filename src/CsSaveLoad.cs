/*
 * Stores settings and game state through the inherited playerPrefs. Options are kept as 0/1 ints,
 * play time and eight skill flags sit under separate keys, and CsDefines.data is written under
 * "data" as a BinaryFormatter stream encoded in Base64. LoadData falls back to SetDefault, which
 * replaces CsDefines.data with new CData(true) and saves it at once.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class CsSaveLoad : Master
{
	public void SaveOption (string key, bool state)
	{
		playerPrefs.SetInt (key,state?1:0);
	}

	public bool LoadOption (string key)
	{
		if(!playerPrefs.HasKey (key))
		{
			// An option that was never saved reads as on.
			return true;
		}

		// Any stored value other than 1 reads as false.
		return playerPrefs.GetInt (key,0)==1?true:false;
	}

	public void SaveLegacyData ()
	{
		playerPrefs.SetInt("total_time",CsDefines._play_time);
		
		for(int i=0; i<8; i++)
		{
			// Keys take the form "isPurchasedSkill[3]".
			playerPrefs.SetInt("isPurchasedSkill["+i+"]",CsDefines._isPurchasedSkill[i]?1:0);
		}
	}

	public void LoadLegacyData ()
	{
		// Without "total_time", play time becomes 0 and the skill flags are left as they are.
		if(!playerPrefs.HasKey("total_time"))
		{
			CsDefines._play_time = 0;
			return;
		}

		int time = playerPrefs.GetInt("total_time",0);
		CsDefines._play_time = time;
		
		for(int i=0; i<8; i++)
		{
			CsDefines._isPurchasedSkill[i] = playerPrefs.GetInt("isPurchasedSkill["+i+"]",0)==1?true:false;
		}
	}

	public void SetDefault()
	{
		// This environment variable is set before every BinaryFormatter use in this class.
		System.Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
		BinaryFormatter bf = new BinaryFormatter ();
		MemoryStream ms = new MemoryStream ();
		CsDefines.data = new CData (true);

		bf.Serialize (ms, CsDefines.data);
		playerPrefs.SetString ("data", System.Convert.ToBase64String (ms.GetBuffer ()));
		// Save writes the preferences out immediately instead of waiting for the application to
		// quit.
		playerPrefs.Save();
	}

	public void SaveData ()
	{
		System.Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
		BinaryFormatter bf = new BinaryFormatter ();
		MemoryStream ms = new MemoryStream ();
		
		bf.Serialize (ms, CsDefines.data);
		playerPrefs.SetString ("data", System.Convert.ToBase64String (ms.GetBuffer ()));
		playerPrefs.Save();
	}

	public void LoadData ()
	{
		string sz_data = playerPrefs.GetString ("data", string.Empty);
		
		// A missing or empty entry takes the SetDefault branch, so a first run leaves a saved
		// default behind.
		if (!string.IsNullOrEmpty (sz_data)) {
			
			System.Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
			BinaryFormatter bf = new BinaryFormatter ();
			MemoryStream ms = new MemoryStream (System.Convert.FromBase64String (sz_data));
			
			CsDefines.data = (CData)bf.Deserialize (ms);
		}
		else
		{
			SetDefault();
		}
	}
}
