// Stand-in for UnityEngine.LayerMask (Unity 4): a bit mask of layers, and the project's layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// the built-in layers and the project's named ones (the project settings are not here): NGUI widgets are drawn
		// on the UI layer (MiLayer.UI = 5, the layer the game moves objects to for its UI camera), "GUI" is 25
		// (NoahPlayer's raycast mask 1 << 25 notes LayerMask.GetMask("GUI"))
		private static readonly Dictionary<string, int> s_dictLayers = new Dictionary<string, int>()
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "NGUI", 5 },
			{ "GUI", 25 }
		};

		private int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>
		/// Reads this fixed table, where Unity reads the project's layer settings.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int iLayer;
			if (layerName != null && s_dictLayers.TryGetValue(layerName, out iLayer))
				return iLayer;
			return -1;
		}
	}
}
