/// <summary>
/// Names the two kinds of area; createArea always gives inGame areas.
/// </summary>
public class GraphicSegmentsType
{
	public enum AreaType
	{
		background,
		inGame
	}
}
