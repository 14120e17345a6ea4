// Stand-in for Unity 4's QualitySettings (with the BlendWeights and AnisotropicFiltering enums): it holds the values
// the game sets; nothing is drawn, so a quality level changes nothing.
using System;

namespace UnityEngine
{
	public enum BlendWeights
	{
		OneBone = 1,
		TwoBones = 2,
		FourBones = 4
	}

	public enum AnisotropicFiltering
	{
		Disable = 0,
		Enable = 1,
		ForceEnable = 2
	}

	public sealed class QualitySettings
	{
		public static float shadowDistance = 150f;
		public static BlendWeights blendWeights = BlendWeights.FourBones;
		public static int pixelLightCount = 4;
		public static int particleRaycastBudget = 4096;
		public static int maximumLODLevel;
		public static int vSyncCount = 1;
		public static int masterTextureLimit;
		public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		public static float lodBias = 2f;

		internal static void reset()
		{
			shadowDistance = 150f;
			blendWeights = BlendWeights.FourBones;
			pixelLightCount = 4;
			particleRaycastBudget = 4096;
			maximumLODLevel = 0;
			vSyncCount = 1;
			masterTextureLimit = 0;
			anisotropicFiltering = AnisotropicFiltering.ForceEnable;
			lodBias = 2f;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
		}
	}
}
