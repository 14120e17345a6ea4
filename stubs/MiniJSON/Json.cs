// Stand-in for MiniJSON (the `MiniJSON` namespace of the free MiniJSON script the options menu imports):
// the options menu only imports the namespace and calls nothing of it.

namespace MiniJSON
{
	/// <summary>
	/// This is empty here, whereas MiniJSON's Json has Serialize and Deserialize.
	/// </summary>
	public static class Json
	{
	}
}
