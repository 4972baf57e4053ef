using UnityEngine;

public class CsEveryPlay : MonoBehaviour
{
	/// <summary>
	/// A recording still running from the previous screen is stopped.
	/// </summary>
	public void CheckRecording ()
	{
		if(Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}
	}
}
