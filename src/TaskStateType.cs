/// <summary>
/// Holds one int code, HavePrize, whose value is 1.
/// </summary>
public static class TaskStateType
{
	public const int HavePrize = 1;
}
