// Stand-in for the UniRate plug-in (asks the player to rate the app in the store). No store page is opened:
// the prompt is logged.

using UnityEngine;

public class UniRate
{
	private static UniRate s_instance;

	public static UniRate Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new UniRate();
			}
			return s_instance;
		}
	}

	public void PromptIfNetworkAvailable()
	{
		Debug.Log("UniRate: rating prompt asked");
	}
}
