/// <summary>
/// The game's IAP on the channel SDK: the channel's login, pay, more-games and exit.
/// </summary>
public class ChannelIAP : IAP {
	public void Init() {
		ChannelSdk.Init();
	}

	public bool HasLogin() {
		return ChannelSdk.login;
	}

	public void Login(ExecuteAction onLogin) {
		ChannelSdk.Login(delegate() { onLogin(); });
	}

	public void SwitchUser() {
		ChannelSdk.SwitchUser();
	}

	public string Channel() {
		return ChannelSdk.channel;
	}

	public void Pay(int iapIndex, ExecuteAction success, ExecuteAction failOrCancel) {
		ChannelSdk.Pay(iapIndex, delegate() { success(); }, delegate() { failOrCancel(); });
	}

	public bool HasMoreGame() {
		return ChannelSdk.moreGames;
	}

	public void MoreGame() {
		ChannelSdk.MoreGames();
	}

	public bool HasExit() {
		return ChannelSdk.exit;
	}

	public void ExitApp() {
		ChannelSdk.Exit();
	}

	/// <summary>
	/// The channel keeps no sound setting of its own, so the game's settings apply.
	/// </summary>
	public bool HasMusicSetup() {
		return false;
	}

	public bool GetMusicSetup() {
		return true;
	}

	public void OnEnable() {
	}

	public void OnDisable() {
	}
}
