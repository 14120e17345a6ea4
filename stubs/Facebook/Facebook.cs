// Stand-in for the Facebook SDK for Unity (the FBResult era): the types of its `Facebook` namespace that the game
// names (the callback delegates and the graph request method). FB and FBResult are in FB.cs / FBResult.cs.

namespace Facebook
{
	// answer of a login, graph query, request or feed dialog
	public delegate void FacebookDelegate(FBResult result);

	// FB.Init is done
	public delegate void InitDelegate();

	// the SDK shows / hides the game behind one of its dialogs
	public delegate void HideUnityDelegate(bool isGameShown);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
