/// <summary>
/// The player's layer number; 8 is Unity's first user layer.
/// </summary>
public static class MiLayerMask
{
	public const int iPlayer = 8;
}
