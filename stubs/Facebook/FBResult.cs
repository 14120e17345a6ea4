// Stand-in for the Facebook SDK for Unity (the FBResult era): FBResult, the answer handed to a FacebookDelegate.
// Text is the JSON text of the answer, Error is null unless the call failed.

public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
