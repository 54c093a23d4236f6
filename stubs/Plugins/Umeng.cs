// Stand-in for the Umeng analytics SDK: each report is kept in Umeng.Analytics.Calls (also reached as Umeng.GA.Calls).
using System.Collections.Generic;

namespace Umeng {

	public class Analytics {

		/// <summary>
		/// What the SDK was told, one "Class.Method(arg,arg...)" line a call, in order.
		/// </summary>
		public static List<string> Calls = new List<string>();

		internal static void Record(string call, params object[] args) {
			Calls.Add(call + "(" + string.Join(",", args) + ")");
		}

		/// <summary>
		/// Only records the call; the SDK itself would start its analytics session and send reports
		/// from here.
		/// </summary>
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) {
			Record("Analytics.StartWithAppKeyAndChannelId", appKey, channelId);
		}

		public static void SetLogEnabled(bool value) {
			Record("Analytics.SetLogEnabled", value);
		}
	}

	public class GA : Analytics {

		public enum PaySource { AppStore, 移动 }

		public enum BonusSource { 玩家赠送 }

		public static void SetUserLevel(string level) {
			Record("GA.SetUserLevel", level);
		}

		public static void Pay(double cash, PaySource source, string item, int amount, double price) {
			Record("GA.Pay", cash, source, item, amount, price);
		}

		public static void Bonus(double coin, BonusSource source) {
			Record("GA.Bonus", coin, source);
		}

		public static void Buy(string item, int amount, double price) {
			Record("GA.Buy", item, amount, price);
		}

		public static void Use(string item, int amount, double price) {
			Record("GA.Use", item, amount, price);
		}

		public static void StartLevel(string level) {
			Record("GA.StartLevel", level);
		}

		public static void FinishLevel(string level) {
			Record("GA.FinishLevel", level);
		}

		public static void FailLevel(string level) {
			Record("GA.FailLevel", level);
		}
	}
}
