/*
 * Drives the Play client as a separate process through PlayRunner and checks the start-up paths
 * against the shared server fixture. Each test gets a fresh data directory, and a later run that
 * reuses the same directory starts from the account saved there in Account.xml. The tests read the
 * text screens that `show` prints, each a block between "== screen ==" and "\n--\n". One test
 * stops the server to check the offline start. Another runs two clients at once and follows the
 * server's session for one uid to see one client take over from the other.
 */
extern alias server;
using Xunit;
using Conn = server::Conn;

// Start and reach the hall, log in, register a guest, recover the session, and the start without a server.
[Collection("Server")]
public class StartTests
{
	/// <summary>
	/// Shared by every test in the "Server" collection, which xUnit runs one after another, so
	/// stopping the server here affects no parallel test.
	/// </summary>
	readonly ServerFixture fixture;
	public StartTests(ServerFixture fixture) { this.fixture = fixture; }

	[Fact]
	public void GuestReachesTheHallThenLogsInAgainThenCannotConnectWithoutServer()
	{
		string data = PlayRunner.NewData();
		string first = PlayRunner.Run(data, "wait 6", "show");
		string hall = PlayRunner.Screen(first);
		Assert.Contains("[UIFrmSystem]", hall);
		// Takes the text after " = " on the first line holding "nickName = ", which is the guest's
		// name as shown in the hall.
		string nick = hall.Split('\n').First(l => l.Contains("nickName = ")).Split(" = ")[1];
		Assert.StartsWith("Guest", nick);
		Assert.Contains("coinNum0 = 20,000", hall);
		PlayRunner.NoException(first);

		// Same data directory as the first run, so this start logs in with the saved account and
		// must show the same nick.
		string second = PlayRunner.Run(data, "wait 6", "show");
		Assert.Contains("nickName = " + nick, PlayRunner.Screen(second));

		// The finally block restarts the server even when an assert fails, so later tests in the
		// collection find it running.
		fixture.Stop();
		try
		{
			string alone = PlayRunner.Run(data, "show", "wait 12", "show");
			Assert.Contains("txtMsg = strCheckVer", alone);
			Assert.Contains("[UIFrmGirlTips]", PlayRunner.Screen(alone));
			Assert.Contains("strMissNet", PlayRunner.Screen(alone));
		}
		finally { fixture.Start(); }
	}

	/// <summary>
	/// Drops the text before the first marker and cuts each block at its "\n--\n". For example,
	/// "x== screen ==\nA\n--\ny" gives ["A"]. A block without the terminator gives IndexOf -1, and
	/// the range then throws.
	/// </summary>
	static string[] Screens(string output) => output.Split("== screen ==\n").Skip(1).Select(s => s[..s.IndexOf("\n--\n")]).ToArray();

	/// <summary>
	/// Searches the whole data tree and takes the first match; it throws when no Account.xml exists
	/// yet.
	/// </summary>
	static string AccountFile(string data) => Directory.GetFiles(data, "Account.xml", SearchOption.AllDirectories)[0];

	static T Until<T>(Func<T> f) where T : class
	{
		// Tries up to 300 times, sleeping 100 ms after each miss (about 30 s in all), and returns
		// the first non-null result.
		for (int i = 0; i < 300; i++, Thread.Sleep(100))
			if (f() is T t) return t;
		throw new TimeoutException();
	}

	[Fact]
	public void SecondGuestRegistersThenLogsInWithItsPasswordThenPicksTheSavedAccount()
	{
		string a = PlayRunner.NewData(), b = PlayRunner.NewData();
		// This run only creates a second guest, whose saved user id and password are then used
		// from client a.
		PlayRunner.Run(b, "wait 6");
		AccountInfo bob = Account.ReadeAccountList(AccountFile(b)).AccountList[0];
		// The four `show` lines give the screens checked below in order: after the wrong password,
		// after bob's login, after opening More, and after picking the first listed item.
		string output = PlayRunner.Run(a, "wait 6", "click UIFrmSystem sm_login_click", "set UIFrmLogin/txtName " + bob.userid, "set UIFrmLogin/txtPwd wrong",
			"click UIFrmLogin sm_OK_click", "wait 3", "show", "click UIFrmGirlTips sm_ok_click", "wait 1", "set UIFrmLogin/txtName " + bob.userid,
			"set UIFrmLogin/txtPwd " + bob.pwd, "click UIFrmLogin sm_OK_click", "wait 4", "show", "click UIFrmSystem sm_login_click", "click UIFrmLogin sm_More_click",
			"wait 1", "show", "click UIFrmLogin sm_Item1_click", "click UIFrmLogin sm_OK_click", "wait 4", "show");
		var saved = Account.ReadeAccountList(AccountFile(a)).AccountList;
		string[] screens = Screens(output);
		// Client a's file keeps its own guest first and appends bob second.
		Assert.Equal((2, bob.userid), (saved.Count, saved[1].userid));
		Assert.Contains("lbMsg = strLoginTip8", screens[0]);
		Assert.Contains("nickName = " + bob.nick, screens[1]);
		// The More list puts the last used account (bob) before a's own guest.
		Assert.Contains($"uiUnameArr[0] = {bob.userid}\n  uiUnameArr[1] = {saved[0].userid}", screens[2]);
		Assert.Contains("nickName = " + saved[0].nick, screens[3]);
		Assert.NotEqual(bob.nick, saved[0].nick);
		PlayRunner.NoException(output);
	}

	[Fact]
	public void AccountInUseIsTakenOverAndADroppedConnectionLogsInAgain()
	{
		string a = PlayRunner.NewData(), b = PlayRunner.NewData();
		// The first client runs in the background so the test can watch the server's sessions
		// while it plays.
		var first = System.Threading.Tasks.Task.Run(() => PlayRunner.Run(a, "wait 6", "show", "wait 20", "show"));
		string file = Until(() => Directory.GetFiles(a, "Account.xml", SearchOption.AllDirectories).FirstOrDefault());
		Thread.Sleep(500);
		int uid = Account.ReadeAccountList(file).AccountList[0].uid;
		Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(a, b)));
		// Copying the account file makes client b log in with the same uid as client a.
		File.Copy(file, file.Replace(a, b));
		// Reads the session map under the server's lock; it yields null until the uid has a
		// connection.
		Conn Session() { lock (fixture.Server.Lock) return fixture.Server.Sessions.GetValueOrDefault(uid); }
		Conn c1 = Until(Session);
		var second = System.Threading.Tasks.Task.Run(() => PlayRunner.Run(b, "wait 5", "show", "click UIFrmGirlTips sm_ok_click", "wait 12", "show", "click UIFrmGirlTips sm_ok_click", "wait 5", "show"));
		// Waits until the uid's session is a connection other than c1, that is, until client b has
		// taken it over.
		Conn c2 = Until(() => Session() is Conn c && c != c1 ? c : null);
		Thread.Sleep(1500);
		// Closing b's connection on the server side drops it. The next Until waits for a new
		// connection, which is b logging in again.
		c2.Close();
		Until(() => Session() is Conn c && c != c2 ? c : null);
		// Result blocks until each client has run its whole script and exited.
		string[] kicked = Screens(first.Result), taker = Screens(second.Result);
		Assert.Contains("[UIFrmRoom]", kicked[0]);
		Assert.Contains("lbMsg = strLoginTip12", kicked[1]);
		Assert.Contains("lbMsg = strLoginTip13", taker[0]);
		Assert.Contains("lbMsg = strMissRestart", taker[1]);
		Assert.Contains("[UIFrmRoom]", taker[2]);
		PlayRunner.NoException(first.Result + second.Result);
	}
}
