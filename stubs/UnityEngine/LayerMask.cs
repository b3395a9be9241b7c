// Stand-in for UnityEngine.LayerMask (Unity engine): the layer names of the project's settings.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; the game adds "minmap" for the strategy mini map.
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "minmap" };

		// -1 when no layer has that name.
		public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
	}
}
