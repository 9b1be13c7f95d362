// Stand-in for the Java helper class com.galsania.utils.Utils: names the activity class that hosts the game.
public static class Utils
{
	public static string GetGameString() => ProxyActivity.Name;
}
