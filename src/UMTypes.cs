/// <summary>
/// Three int codes numbered 2 to 4; no constant here uses 1.
/// </summary>
public static class UMTypes
{
	public const int SwitchAccount = 2, LeaveGame = 3, EnterRoom = 4;
}
