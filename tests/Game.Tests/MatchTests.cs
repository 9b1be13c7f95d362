/*
 * Takes one guest through a match room against the server's match with shortened timing. Without a
 * card, the card button opens the shop. After buying one, the guest signs up, uses the card, and
 * ends as the winner after the long wait. The server's Match record is then checked: final state
 * 4, a single player whose Cards count is 1, and no item 2 left in that player's bag.
 */
extern alias server;
using Xunit;

// In a match room, sign up for the match, buy and use a match card, the match starts, ranks and ends.
[Collection("Server")]
public class MatchTests
{
	readonly ServerFixture fixture;
	public MatchTests(ServerFixture fixture) { this.fixture = fixture; }

	[Fact]
	public void SignUpUseACardAndWinTheMatch()
	{
		var s = fixture.Server;
		// Short wait and length settings with no existing match, so that the final 24 second wait
		// reaches the match's end.
		lock (s.Lock) { s.MatchWait = 22; s.MatchLength = 6; s.Match = null; }
		const string press = "click UIFrmGameMatch/lbDijingAndPaiMing OnPress True";
		string output = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmRoom sm_roomItem0", "wait 1", "click UIFrmRoomInfo sm_ok_click",
			"wait 2", press, "click UIFrmGameMatch btn_bsk1", "wait 1", "show", "click UIFrmShopBuyItem btnBuyItem", "wait 1",
			press, "click UIFrmGameMatch btn_baoming", "wait 1", "click UIFrmGameMatch btn_bsk1", "wait 1", "show", "wait 24", "show");
		string[] shows = output.Split("== screen ==");
		// Counting back from the last screen, the screen before the card effect is the shop frame,
		// and the one before the last shows the card's effect.
		Assert.Contains("[UIFrmShopBuyItem]", shows[^3]);
		Assert.Contains("lbBskEff = strCanSai3 1 10", shows[^2]);
		string end = PlayRunner.Screen(output);
		Assert.Contains("lbWinerTitle = strWinerTitle", end);
		Assert.Contains("lbWinerPrize = 50000", end);
		PlayRunner.NoException(output);
		var m = s.Match;
		Assert.Equal(4, m.State);
		var p = Assert.Single(m.Players);
		Assert.Equal(1, p.Value.Cards);
		Assert.DoesNotContain(2, s.Accounts[p.Key].Bag.Keys);
	}
}
