// Stand-in for the TalkingData game analytics SDK: each report is kept in TalkingDataGA.Calls.
using System.Collections.Generic;

public class TalkingDataGA {

	/// <summary>
	/// What the SDK was told, one "Class.Method(arg,arg...)" line a call, in order.
	/// </summary>
	public static List<string> Calls = new List<string>();

	internal static void Record(string call, params object[] args) {
		Calls.Add(call + "(" + string.Join(",", args) + ")");
	}

	/// <summary>
	/// This stub always returns the same fixed id, whereas the TalkingData SDK returns an id for
	/// the device it runs on.
	/// </summary>
	public static string GetDeviceId() {
		return "0123456789abcdef";
	}

	/// <summary>
	/// Here the call is only recorded in Calls; the TalkingData SDK starts its analytics session
	/// and sends reports to its service.
	/// </summary>
	public static void OnStart(string appKey, string channel) {
		Record("TalkingDataGA.OnStart", appKey, channel);
	}

	public static void OnEvent(string eventId, Dictionary<string, object> eventData) {
		Record("TalkingDataGA.OnEvent", eventId, string.Join(",", eventData));
	}
}

public class TDGAAccount {

	public static TDGAAccount SetAccount(string accountId) {
		TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
		return new TDGAAccount();
	}

	public void SetLevel(int level) {
		TalkingDataGA.Record("TDGAAccount.SetLevel", level);
	}
}

public class TDGAVirtualCurrency {

	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) {
		TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	public static void OnChargeSuccess(string orderId) {
		TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeSuccess", orderId);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason) {
		TalkingDataGA.Record("TDGAVirtualCurrency.OnReward", virtualCurrencyAmount, reason);
	}
}

public class TDGAItem {

	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) {
		TalkingDataGA.Record("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
	}

	public static void OnUse(string item, int itemNumber) {
		TalkingDataGA.Record("TDGAItem.OnUse", item, itemNumber);
	}
}

public class TDGAMission {

	public static void OnBegin(string missionId) {
		TalkingDataGA.Record("TDGAMission.OnBegin", missionId);
	}

	public static void OnCompleted(string missionId) {
		TalkingDataGA.Record("TDGAMission.OnCompleted", missionId);
	}

	public static void OnFailed(string missionId, string cause) {
		TalkingDataGA.Record("TDGAMission.OnFailed", missionId, cause);
	}
}
