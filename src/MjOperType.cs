/// <summary>
/// Integer codes for input kinds: Click 0, Press 1, Release 2.
/// </summary>
public static class MjOperType
{
	public const int Click = 0, Press = 1, Release = 2;
}
