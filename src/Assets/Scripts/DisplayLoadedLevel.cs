/*
 * Shows the loaded scene's name in the attached GUIText, both at start and after each level load.
 */
using UnityEngine;

public class DisplayLoadedLevel : MonoBehaviour
{	
	void Start ()
	{
		guiText.text = "Level: "+Application.loadedLevelName; 
	}

    public void OnLevelWasLoaded(int _iLevel)
    {
        guiText.text = "Level: " + Application.loadedLevelName; 
    }
}
