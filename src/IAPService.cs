using UnityEngine;

/// <summary>
/// Holds the channel's IAP, made and initialised on first use.
/// </summary>
public class IAPService : MonoBehaviour {
	IAP iap;

	public IAP GetIAP() {
		if (iap == null) {
			iap = new ChannelIAP();
			iap.Init();
		}
		return iap;
	}

	void OnEnable() {
		GetIAP().OnEnable();
	}

	void OnDisable() {
		GetIAP().OnDisable();
	}
}
