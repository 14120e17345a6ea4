/// <summary>
/// Additively loads the scene named in m_strScene when this object wakes.
/// </summary>
public class LoadSceneAdditive : UnityEngine.MonoBehaviour
{
    public string m_strScene;

	void Awake ()
    {
        UnityEngine.Application.LoadLevelAdditive(m_strScene);
	}
}
