using UnityEngine;

public class CmdLoadScene : MiCommand {

	public string m_strLoadLevelName;
	public bool m_bReload;

	public override void trigger (float _fOffset = 0)
	{
		// Reload ignores m_strLoadLevelName; otherwise the name must be a scene in the build.
		if (m_bReload)
		{	// reload the current level
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{	// load a target level
			Application.LoadLevel(m_strLoadLevelName);
		}
	}
}
