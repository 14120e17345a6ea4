/// <summary>
/// Three named layer numbers; casting an entry to int gives its number.
/// </summary>
public enum MiLayer
{
	UI = 5,
	UI3DMainMenu = 18,
	Clickable = 24
}
