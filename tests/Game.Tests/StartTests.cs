using Xunit;

// Job 1 (start and reach the hall) and the start without a server.
[Collection("Server")]
public class StartTests
{
	readonly ServerFixture fixture;
	public StartTests(ServerFixture fixture) { this.fixture = fixture; }

	[Fact]
	public void GuestReachesTheHallThenLogsInAgainThenCannotConnectWithoutServer()
	{
		string data = PlayRunner.NewData();
		string first = PlayRunner.Run(data, "wait 6", "show");
		string hall = PlayRunner.Screen(first);
		Assert.Contains("[UIFrmSystem]", hall);
		string nick = hall.Split('\n').First(l => l.Contains("nickName = ")).Split(" = ")[1];
		Assert.StartsWith("Guest", nick);
		Assert.Contains("coinNum0 = 20,000", hall);
		PlayRunner.NoException(first);
		int accounts = fixture.Server.Accounts.Count;

		string second = PlayRunner.Run(data, "wait 6", "show");
		Assert.Contains("nickName = " + nick, PlayRunner.Screen(second));
		Assert.Equal(accounts, fixture.Server.Accounts.Count);

		fixture.Stop();
		try
		{
			string alone = PlayRunner.Run(data, "show", "wait 8", "show");
			Assert.Contains("txtMsg = strCheckVer", alone);
			Assert.Contains("[UIFrmGirlTips]", PlayRunner.Screen(alone));
			Assert.Contains("strMissNet", PlayRunner.Screen(alone));
		}
		finally { fixture.Start(); }
	}
}
