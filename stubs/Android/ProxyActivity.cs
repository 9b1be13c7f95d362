// Stand-in for the Android activity that hosts the game (the Java class Utils.GetGameString names): third-party sign-in,
// billing (never paid here), gallery, SMS, other apps, share, location and the app-update notice. It calls the
// game back as the Java side does, with UnitySendMessage to a named object.
using System;
using System.Text.Json;
using UnityEngine;

public static class ProxyActivity
{
	public const string Name = "com.jalrevex.tc.xiaogkwx.xiaogkwxProxyActivity", Hall = "UIHall";
	// Settings: the account the sign-in hands back ("name:password"), the picture file the gallery hands back.
	public static string SignIn, Gallery;
	// The billing's answer (kind, arguments → paid). Unset, nothing is ever paid; only tests set it.
	public static Func<string, int[], bool> Billing;

	public static void Register()
	{
		Host.RegisterJavaClass("com.galsania.utils.Utils", typeof(Utils));
		Host.RegisterJavaClass(Name, typeof(ProxyActivity));
	}

	static void Print(string s) => Debug.Log("Android: " + s);
	static void Send(string obj, string method, string arg) => UnityPlayer.UnitySendMessage(obj, method, arg);

	public static int GetGameSp_Ex() => 0;
	public static int GetThirdAcccountState() => SignIn == null ? 0 : 1;
	public static int GetTalkingDateValue() => 0;
	public static string getChannelId() => "1";
	// The app is version 1 of channel 0: the game checks for a newer one once it runs ("op_pname_qdid_vcode").
	public static void removeSplash() => Send(Hall, "appupdate", "1_com.jalrevex.tc.xiaogkwx_0_1");

	public static void Events_Game(int ev)
	{
		if (ev != 2 || SignIn == null) return;
		string[] a = SignIn.Split(':', 2);
		Send(Hall, "ChangeAccountByAndorid", JsonSerializer.Serialize(new { name = a[0], pwd = a[1], nick = "", sp = "1" }));
	}

	public static string get_PayMap() => JsonSerializer.Serialize(new { sp = "1", imei = "0", vgameid = "0", type = "1001", vcode = "1", yys = "-1" });
	public static void Luach_Input(string obj, string method, int uid, int sp, int gameid, int rmb, int kind) => Bill(obj, method, "Luach_Input", uid, rmb, kind);
	public static void Pay_Input(string obj, string method, int uid, int sp, int gameid, int money, int payflag, int id) => Bill(obj, method, "Pay_Input", uid, money, id);
	static void Bill(string obj, string method, string kind, params int[] args)
	{
		bool paid = Billing != null && Billing(kind, args);
		Print(kind + " " + string.Join(",", args) + (paid ? ": paid" : ": not paid"));
		if (paid) Send(obj, method, "");
	}

	public static void changePic(string obj, string method, int size)
	{
		if (Gallery != null) Send(obj, method, Gallery);
	}

	public static void doSendSMSTo(string text) => Print("SMS " + text);
	public static int Unity_CanShowMore() => 1;
	public static void Unity_MoreGame() => Print("open more games");
	public static void get_Game(string uid, string sp, string gameid, string user, string pwd) => Print("open game " + gameid + " for " + user);
	public static void ShowGameAct(string url) => Print("open " + url);
	public static string getShareString() => "Share title|Share text";
	public static void CaptureScreenshot(string path) => Print("share " + path);
	public static void printScreen(string path) => Print("save picture " + path);
	public static void startLocation(string obj, string method)
	{
		string at = FormattableString.Invariant($"{Host.Latitude}|{Host.Longitude}");
		Print("location " + at);
		Send(obj, method, at);
	}
}
