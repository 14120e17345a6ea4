// Not Unity API: puts the engine state held by the components' stand-ins (trigger pairs, visible renderers, a queued
// GUI click, listener, audio and quality settings, lightmaps, gravity) back to its start, for
// EngineHost.Reset.
namespace UnityEngine
{
	internal static class ComponentState
	{
		internal static void reset()
		{
			Physics.reset();
			Renderer.reset();
			GUI.reset();
			LightmapSettings.lightmaps = null;
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			AudioSettings.speakerMode = AudioSpeakerMode.Stereo;
			QualitySettings.reset();
		}
	}
}
