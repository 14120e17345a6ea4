using UnityEngine;

// holds the graphic segment prefabs of the graphic_scene, which is loaded once and kept through the scene loads
public class GraphicSegmentsHolder : MiBehaviour
{
	private static GraphicSegmentsHolder m_Instance;
	public GameObject m_gobjBackground;

	public static GraphicSegmentsHolder instance
	{
		get
		{
			return m_Instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_Instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
