// Stand-in for the channel's login and pay SDK behind IAP: each call is kept in ChannelSdk.Calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChannelSdk {
	/// <summary>
	/// What this channel is and offers; a host may set them.
	/// </summary>
	public static string channel = "360";
	public static bool login = true;
	public static bool moreGames = true;
	public static bool exit = true;
	/// <summary>
	/// Pay answers unpaid unless a test's own call sets this.
	/// </summary>
	public static bool paid = false;

	public static List<string> Calls = new List<string>();

	public static void Init() {
		Calls.Add("Init");
	}

	/// <summary>
	/// The player logs in at once.
	/// </summary>
	public static void Login(Action onLogin) {
		Calls.Add("Login");
		onLogin();
	}

	public static void SwitchUser() {
		Calls.Add("SwitchUser");
	}

	public static void Pay(int index, Action success, Action failOrCancel) {
		Calls.Add("Pay(" + index + ")");
		if (paid) {
			success();
		} else {
			failOrCancel();
		}
	}

	public static void MoreGames() {
		Calls.Add("MoreGames");
	}

	/// <summary>
	/// The player confirms the channel's exit dialog.
	/// </summary>
	public static void Exit() {
		Calls.Add("Exit");
		Application.Quit();
	}
}
