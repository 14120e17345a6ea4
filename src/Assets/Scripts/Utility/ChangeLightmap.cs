using UnityEngine;

public class ChangeLightmap : MonoBehaviour 
{
	public Renderer[] m_arRender;
	public Texture2D m_texLightmap;
	// Use this for initialization
	void Start () 
	{
		// Skipped entirely when the scene has no lightmaps.
		if(LightmapSettings.lightmaps.Length > 0)
		{
			// Add the LightmapData of this lighting to the Scene
			LightmapData[] ligthmaps = new LightmapData[LightmapSettings.lightmaps.Length + 1];
			for(int i =0; i < ligthmaps.Length - 1; i++)
			{
				ligthmaps[i] = LightmapSettings.lightmaps[i];
			}
			ligthmaps[ligthmaps.Length - 1] = new LightmapData();
			ligthmaps[ligthmaps.Length - 1].lightmapFar = m_texLightmap;
			
			// Load New Lightmaps
			LightmapSettings.lightmaps = ligthmaps;
			
			// Set Renderer LightmapIndex to new Lightmap
			for(int i =0; i < m_arRender.Length; i++)
			{
				// The added texture sits in the last slot: with 3 existing lightmaps the array
				// holds 4, so the index is 3.
				m_arRender[i].lightmapIndex = LightmapSettings.lightmaps.Length - 1;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
