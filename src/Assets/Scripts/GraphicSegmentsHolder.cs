using UnityEngine;

// holds the graphic segment prefabs of the graphic_scene, which is loaded once and kept through the scene loads
public class GraphicSegmentsHolder : MiSingleton<GraphicSegmentsHolder>
{
	/// <summary>
	/// the background object of the graphic scene, held with the segment prefabs
	/// </summary>
	public GameObject m_gobjBackground;
}
