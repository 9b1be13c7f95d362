/// <summary>
/// Hashes a string to lowercase hex MD5 by delegating to MessageDate.
/// </summary>
public static class GameMath
{
	public static string getMd5Hash(string input)
	{
		return MessageDate.JalrevexPwdMd5(input);
	}
}
