// Stand-in for Unity 4's SendMessageOptions and PrimitiveType.
using System;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	/// <summary>
	/// Unity also defines Capsule, Cylinder, Cube, Plane and Quad.
	/// </summary>
	public enum PrimitiveType
	{
		Sphere = 0
	}
}
