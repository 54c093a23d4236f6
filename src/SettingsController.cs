/*
 * Shows the saved sound and effect flags on two switches and saves any change back to AppModel; a
 * sound change also asks MusicMgr to refresh. The redeem button shows only while redeem is enabled
 * in config and not yet used.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class SettingsController : MonoBehaviour {
	public SwitchControl sound;
	public SwitchControl effect;
	public GameObject redeemButton;

	// Use this for initialization
	void Start () {
		AppModel model=AppModel.Get ();
		// SetValue does not raise onValueChange, so initialising the switches does not save or
		// touch music.
		sound.SetValue (model.sound);
		effect.SetValue (model.effect);

		MusicMgr  musicMgr=FindObjectOfType<MusicMgr>();
		sound.onValueChange.AddListener (delegate() {
			model.sound=sound.GetValue();
			model.Save();
			musicMgr.UpdateMusic();
		});

		effect.onValueChange.AddListener (delegate() {
			model.effect=effect.GetValue();
			model.Save();
		});

		redeemButton.SetActive (!model.useRedeem && AppConfig.Get().redeem);
	}

	public void Close(){
		gameObject.SetActive (false);
	}

}
