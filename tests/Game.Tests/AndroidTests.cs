extern alias server;
using Xunit;

// The Android-only jobs, run with Play --platform Android and its stand-in for the Java side.
[Collection("Server")]
public class AndroidTests
{
	readonly ServerFixture fixture;
	public AndroidTests(ServerFixture fixture) { this.fixture = fixture; }

	const string Hall = "wait 7", NoUpdate = "click UIFrmTop sm_btnClose_click";

	// On Android the game keeps its account file where the code puts it on a device, outside the data folder.
	static string Android(string settings, params string[] lines)
	{
		if (Directory.Exists("/mnt/sdcard/jalrevexdata1")) Directory.Delete("/mnt/sdcard/jalrevexdata1", true);
		return PlayRunner.RunOn("Android" + settings, PlayRunner.NewData(), lines);
	}

	server::Account Newest => fixture.Server.Accounts.Values.MaxBy(a => a.Uid);

	// The update box of a newer version, the invite SMS, more games; the update button opens the address.
	[Fact]
	public void UpdateBoxInviteSmsMoreGames()
	{
		string output = Android("", Hall, "show", "click UIFrmSystem sm_yaoqing_click", "click UIFrmYaoQing SendSms",
			"click UIFrmSystem sm_more_click", "click UIFrmTop sm_btnExit_click", "wait 1", "show");
		Assert.Contains("lbDesc = version " + fixture.Server.AppVercode, PlayRunner.Screen(output));
		Assert.Contains("Android: SMS " + fixture.Server.ShareText, output);
		Assert.Contains("Android: open more games", output);
		Assert.Contains("OpenURL: " + fixture.Server.WebBase + "/URL_UpdateVer", output);
		Assert.Equal(1, output.Split("== screen ==").Length - 1);
		PlayRunner.NoException(output);
	}

	// The third-party sign-in hands back another account, and the hall reloads for it.
	[Fact]
	public void SwitchAccountThroughSignIn()
	{
		PlayRunner.Run(PlayRunner.NewData(), Hall);
		server::Account other = Newest;
		string output = Android(" --signin " + other.Name + ":" + other.PwdHash, Hall, NoUpdate, "show", "click UIFrmSystem sm_login_click", "wait 4", "show");
		Assert.Single(output.Split("nickName = " + other.Nick + "\n").Skip(1));
		Assert.Contains("nickName = " + other.Nick, PlayRunner.Screen(output));
		PlayRunner.NoException(output);
	}

	// The gallery hands back a picture file, which is uploaded as the head.
	[Fact]
	public void GalleryPictureBecomesTheHead()
	{
		string pic = Path.Combine(PlayRunner.NewData(), "pic.png");
		File.WriteAllBytes(pic, new UnityEngine.Texture2D(4, 4).EncodeToPNG());
		string output = Android(" --gallery " + pic, Hall, NoUpdate, "click UIFrmSystem sm_PlayerClick", "wait 1", "click UIFrmPlayerinfo sm_btn0_click",
			"wait 1", "click UIFrmEditHead sm_btnimg_click", "wait 2", "show");
		Assert.Contains("[UIFrmPlayerinfo]", PlayRunner.Screen(output));
		Assert.Equal(1, Newest.CustomHead);
	}

	// The radar takes its position from the Android location; a game from the list is launched there.
	[Fact]
	public void RadarPositionAndLaunchAnotherGame()
	{
		string output = Android(" --location 30.5,114.25", Hall, NoUpdate, "click UIFrmSystem sm_leida_click", "wait 4",
			"click UiFrmNewLBS sm_click_Game", "wait 2", "show", "click MyFriendPanel/GameItems[0] sm_click", "click MyFriendPanel/GameItems[1] sm_click", "wait 1");
		Assert.Contains("Android: location 30.5|114.25", output);
		Assert.Contains("[MyInfo]", PlayRunner.Screen(output));
		Assert.DoesNotContain("strMissGps", output);
		Assert.Contains("Android: open game 2 for " + Newest.Name, output);
		PlayRunner.NoException(output);
	}

	// At the table, share and save the screenshot through the Android side, with its share texts.
	[Fact]
	public void ShareScreenshotAtTheTable()
	{
		string output = Android("", Hall, NoUpdate, "click UIFrmAds sm_close_click", "click UIFrmRoom sm_roomItem0", "wait 1", "click UIFrmRoomInfo sm_ok_click",
			"wait 3", "click uiBtnFunction sm_share_click", "wait 1", "click uiBtnFunction sm_pic_click", "wait 1", "show");
		Assert.Matches("Android: share .*/mjhall.png", output);
		Assert.Matches("Android: save picture .*/mjhall.png", output);
		Assert.Contains("shareText[1] = Share text", PlayRunner.Screen(output));
		PlayRunner.NoException(output);
	}

	const string Recharge = "click UIFrmSystem sm_chongzhi_click", Quick = "click UIFrmSystem sm_kchong_click", Pack = "click UIFrmSystem sm_exit_click";

	// The billing never pays; the pay frames stay, no coins change.
	[Fact]
	public void PurchasesStayUnpaid()
	{
		string output = Android("", Hall, NoUpdate, Recharge, "wait 2", "click PayItem btnbuy", "wait 1", "show",
			Quick, "wait 2", "click UIFrmPayOne buyld", "wait 1", "show", Pack, "wait 1", "click UIFrmLibaoDl ok_click", "wait 2", "show");
		server::Account a = Newest;
		Assert.Contains($"Android: Luach_Input {a.Uid},6,2: not paid", output);
		Assert.Contains($"Android: Luach_Input {a.Uid},6,1: not paid", output);
		Assert.Contains($"Android: Pay_Input {a.Uid},6,1: not paid", output);
		string[] screens = output.Split("== screen ==");
		Assert.Contains("[UiFrmPay]", screens[1]);
		Assert.Contains("[UIFrmPayOne]", screens[2]);
		Assert.DoesNotContain("[UIFrmpay_finish]", output);
		Assert.DoesNotContain("[UIFrmLibaoRet]", output);
		Assert.Contains("coinNum1 = 0", screens[3]);
		Assert.Equal(0, a.Coins[1]);
		PlayRunner.NoException(output);
	}

	// The same purchases with a billing that pays (set by the startup hook below): the server's 3_5 reaches
	// UIFrmpay_finish with the beans, which converts them (2_77); its 3_8 UIFrmLibaoRet, and the wait banner goes.
	[Fact]
	public void PaidPurchasesAreConfirmedByTheServer()
	{
		fixture.Server.WebHandlers[("TestPaid", null)] = r =>
		{
			int[] a = r["args"].Split(',').Select(int.Parse).ToArray();
			if (r["kind"] == "Luach_Input") fixture.Server.Recharge(fixture.Server.Accounts[a[0]], a[1] * 10);
			else fixture.Server.GiftPack(fixture.Server.Accounts[a[0]], a[2]);
			return "ok";
		};
		Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", typeof(StartupHook).Assembly.Location);
		string output;
		try
		{
			output = Android("", Hall, NoUpdate, Recharge, "wait 2", "click PayItem btnbuy", "wait 1", "show", "click UIFrmpay_finish ChangeCoin", "wait 1", "show",
				Quick, "wait 2", "click UIFrmPayOne buyld", "wait 1", Pack, "wait 1", "click UIFrmLibaoDl ok_click", "wait 4", "show");
		}
		finally { Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", null); fixture.Server.WebHandlers.Remove(("TestPaid", null)); }
		server::Account a = Newest;
		Assert.Contains($"Android: Luach_Input {a.Uid},6,2: paid", output);
		string[] screens = output.Split("== screen ==");
		Assert.Contains("[UIFrmpay_finish]", screens[1]);
		Assert.Contains("strChongzhiChenggong 60", screens[1]);
		Assert.Contains("lbtip1 = 60 beans converted into 60000 coins", screens[2]);
		Assert.Contains("coinNum0 = 80,000", screens[2]);
		Assert.Contains("[UIFrmLibaoRet]", screens[3]);
		Assert.DoesNotContain("[UIFrmTips]", screens[3]);
		Assert.Null(fixture.Server.ExitPack(a));
		Assert.Equal((80000L, 60L), (a.Coins[0], a.Coins[1]));
		PlayRunner.NoException(output);
	}
}

// Test-only: a Play started with this assembly as its startup hook has a billing that pays and tells the test's server.
static class StartupHook
{
	public static void Initialize() => ProxyActivity.Billing = (kind, args) =>
		new HttpClient().GetStringAsync($"http://127.0.0.1:18080/TestPaid?kind={kind}&args={string.Join(",", args)}").Result == "ok";
}
