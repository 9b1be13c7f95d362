// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAVirtualCurrency): accepts every call and records nothing.
using System.Collections.Generic;

/// <summary>
/// All bodies are empty; SetAccount returns a new bare object per call.
/// </summary>
public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId) { }
	public static void OnEnd() { }
	public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }
}
public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId) => new TDGAAccount();
	public void SetAccountType(AccountType type) { }
	public void SetLevel(int level) { }
	public void SetGameServer(string gameServer) { }
}
public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }
	public static void OnChargeSuccess(string orderId) { }
}
