/*
 * Drives Play through console scripts against the shared server and checks both the printed
 * screens and the server's account record. It covers nick, head, sex and signature edits, an
 * uploaded photo as head, and password and account name changes. Each test starts a fresh data
 * folder. It runs Play once to make the edits, then again on the same folder to see what was kept.
 */
extern alias server;
using Xunit;
using SAccount = server::Account;

// View and edit one's own profile, each change kept across a restart of Play.
[Collection("Server")]
public class ProfileTests
{
	readonly ServerFixture fixture;
	public ProfileTests(ServerFixture fixture) { this.fixture = fixture; }

	const string Open = "click UIFrmSystem sm_PlayerClick";

	/// <summary>
	/// Reads the number after the ID label on a printed screen and returns the server's account
	/// with that uid; throws if the screen has no such label.
	/// </summary>
	SAccount Me(string screen) => fixture.Server.Accounts[int.Parse(screen.Split("I  D ：")[1].Split('\n')[0])];

	/// <summary>
	/// Returns the value of the first screen line holding key followed by " = "; throws when no
	/// line has it.
	/// </summary>
	static string Line(string screen, string key) => screen.Split('\n').First(l => l.Contains(key + " = ")).Split(" = ")[1];

	// View, nick (empty refused, random, typed), head and sex, signature.
	[Fact]
	public void ViewAndEditNickHeadSexSignature()
	{
		string data = PlayRunner.NewData();
		string run = PlayRunner.Run(data, "wait 6", Open, "wait 1", "show",
			"click UIFrmPlayerinfo sm_btn1_click", "wait 1", "set UIFrmEditNick/txtNick  ", "click UIFrmEditNick sm_OK_click", "wait 1", "show",
			"click UIFrmEditNick sm_Rdm_click", "wait 2", "show", "click UIFrmEditNick sm_OK_click", "wait 2", "show",
			"click UIFrmPlayerinfo sm_btn1_click", "wait 1", "set UIFrmEditNick/txtNick Hero", "click UIFrmEditNick sm_OK_click", "wait 2",
			"click UIFrmPlayerinfo sm_btn3_click", "wait 1", "set UIFrmEditSignTxt/txtSignTxt Hello there", "click UIFrmEditSignTxt sm_OK_click", "wait 2",
			"click UIFrmPlayerinfo sm_btn3_click", "wait 1", "click UIFrmEditSignTxt sm_OK_click", "wait 2", // reopened and left as it is
			"click UIFrmPlayerinfo sm_btn0_click", "wait 1", "set UIFrmEditHead/rootTrans/headImgItem4/checkBox true",
			"click UIFrmEditHead/rootTrans/headImgItem4 sm_item_click", "click UIFrmEditHead sm_sex2_click", "click UIFrmEditHead sm_Close_click", "wait 2",
			"show", "click UIFrmPlayerinfo sm_CloseClick", "wait 1", "show");
		PlayRunner.NoException(run);
		// Index 0 is the output before the first screen, and the next five follow the first five
		// shows in order. The sixth, after closing the dialog, is read through Screen.
		string[] screens = run.Split("== screen ==");
		string view = screens[1], empty = screens[2], random = screens[3], afterRandom = screens[4], edited = screens[5];
		SAccount a = Me(view);
		Assert.Contains("lbNick = Guest" + a.Uid, view);
		Assert.Contains("lbCoinNum[0] = 20,000", view);
		Assert.Contains("lbWinLose[0] = 0.00 %", view);
		Assert.Contains("lbTiger = 0kg", view);
		Assert.Contains("lbSex = strNan", view);
		Assert.Contains("[UIFrmEditNick]", empty);
		string nick = Line(random, "txtNick");
		Assert.StartsWith("Lord", nick);
		Assert.Contains("lbNick = " + nick, afterRandom);
		Assert.Contains("lbNick = Hero", edited);
		Assert.Contains("lbSigntxt = Hello there", edited);
		Assert.Contains("lbSex = strNv", edited);
		Assert.Contains("nickName = Hero", PlayRunner.Screen(run));
		// Checking head item 4 is expected to store head 5, and the sex2 button to store sex 2.
		Assert.Equal(("Hero", "Hello there", 5, 2), (a.Nick, a.Sign, (int)a.Head, (int)a.Sex));

		// A second Play on the same data folder must still show the edits.
		string again = PlayRunner.Screen(PlayRunner.Run(data, "wait 6", Open, "wait 1", "show"));
		Assert.Contains("lbNick = Hero", again);
		Assert.Contains("lbSigntxt = Hello there", again);
		Assert.Contains("lbSex = strNv", again);
		Assert.Contains("\"head\":\"5\"", File.ReadAllText(Directory.GetFiles(data, "Account.xml", SearchOption.AllDirectories)[0]));
	}

	// A camera photo is uploaded, stored by the server and served back as the head picture.
	[Fact]
	public void UploadCameraPhotoAsHead()
	{
		string data = PlayRunner.NewData();
		string run = PlayRunner.Run(data, "wait 6", Open, "wait 1", "show", "click UIFrmPlayerinfo sm_btn0_click", "wait 1",
			"click UIFrmEditHead sm_Upload_click", "wait 1", "click UIFrmUploadImg sm_Take_click", "click UIFrmUploadImg sm_Save_click", "wait 2", "show");
		PlayRunner.NoException(run);
		SAccount a = Me(run);
		string name = a.Uid + "_1";
		Assert.Equal(1, a.CustomHead);
		Assert.Contains("[UIFrmPlayerinfo]", PlayRunner.Screen(run));
		string file = Directory.GetFiles(data, name, SearchOption.AllDirectories).Single();
		// The file Play keeps under its data folder must hold the same bytes the server stored
		// under uid_1.
		Assert.Equal(fixture.Server.Heads[name], File.ReadAllBytes(file));
		File.Delete(file);

		// After the local copy is deleted, the next run must fetch it again, leaving exactly one
		// file.
		PlayRunner.NoException(PlayRunner.Run(data, "wait 6", Open, "wait 2"));
		Assert.Single(Directory.GetFiles(data, name, SearchOption.AllDirectories));
	}

	// A too short password, an empty name and a taken name are refused; the changed ones are what the next
	// login uses.
	[Fact]
	public void ChangePasswordAndAccountNameThenLogInWithThem()
	{
		// The taken name is built from the temp folder's name, so it differs between runs. It is
		// given to a new account under the server lock before Play tries it.
		string data = PlayRunner.NewData(), taken = "t" + Path.GetFileName(data).ToLowerInvariant();
		lock (fixture.Server.Lock) fixture.Server.NewAccount().Name = taken;
		string run = PlayRunner.Run(data, "wait 6", Open, "wait 1", "show",
			"click UIFrmPlayerinfo sm_btn2_click", "wait 1", "set UIFrmEditPWD/txtPwd 12345", "click UIFrmEditPWD sm_OK_click", "wait 1", "show",
			"set UIFrmEditPWD/txtPwd secret99", "click UIFrmEditPWD sm_OK_click", "wait 2",
			"click UIFrmPlayerinfo sm_btn4_click", "wait 1", "click UIFrmEditUser sm_ok_click", "wait 1", "show",
			"set UIFrmEditUser/txtUname " + taken, "click UIFrmEditUser sm_ok_click", "wait 2", "show", "click UIFrmGirlTips sm_ok_click",
			"click UIFrmPlayerinfo sm_btn4_click", "wait 1",
			"set UIFrmEditUser/txtUname U" + Path.GetFileName(data), "click UIFrmEditUser sm_ok_click", "wait 2", "show");
		PlayRunner.NoException(run);
		string[] screens = run.Split("== screen ==");
		SAccount a = Me(screens[1]);
		// Screens 2 to 4 show the refusals: the 5-character password and the empty name keep their
		// dialogs open, and the taken name sets the message.
		Assert.Contains("[UIFrmEditPWD]", screens[2]);
		Assert.Contains("[UIFrmEditUser]", screens[3]);
		Assert.Contains("lbMsg = account name already taken", screens[4]);
		Assert.DoesNotContain("[UIFrmEditUser]", screens[5]);
		Assert.DoesNotContain("[UIFrmGirlTips]", screens[5]);
		// Only the hash of the second password is stored, and the accepted name is kept in lower
		// case.
		Assert.Equal(MessageDate.JalrevexPwdMd5("secret99"), a.PwdHash);
		Assert.Equal("u" + Path.GetFileName(data).ToLowerInvariant(), a.Name);

		int token = a.Token;
		string again = PlayRunner.Screen(PlayRunner.Run(data, "wait 6", "show"));
		Assert.Contains("nickName = " + a.Nick, again);
		// The next login gives the account a new token.
		Assert.NotEqual(token, a.Token);
		// No file under the data folder may contain the password in plain text.
		Assert.DoesNotContain(Directory.GetFiles(data, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("secret99"));
	}
}
