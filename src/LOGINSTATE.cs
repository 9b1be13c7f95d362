/// <summary>
/// Holds login state constants; LOGINSTATE_OFFLINE is the integer 0.
/// </summary>
public static class LOGINSTATE
{
	public const int LOGINSTATE_OFFLINE = 0;
}
