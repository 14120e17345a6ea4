// Stand-in for Unity 4's ScriptableObject: the base of the game's data assets (made by the host, loaded by path).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Has no CreateInstance, unlike Unity's ScriptableObject.
	/// </summary>
	public class ScriptableObject : Object
	{
	}
}
