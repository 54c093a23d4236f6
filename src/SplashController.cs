using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SplashController : MonoBehaviour {

	public CanvasScaler canvasScaler;
	public Image splash;

	// The app starts here: the saved config loads before any script of the first scene reads it,
	// as AppConfig.Get() does not load it on phones.
	void Awake () {
		AppConfig.LoadDefault();
	}

	// Use this for initialization
	void Start () {
		// On iPhone the UI scene loads at once. Elsewhere the splash shows for one second, scaled
		// against an 1136x640 reference.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.LoadLevel("UI");
		} else {
			StartCoroutine(loadMain(1f));

			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			canvasScaler.referenceResolution = new Vector2 (1136,640);
			splash.sprite=Resources.Load<Sprite>("Images/Splash/Splash");
		}
	}

	IEnumerator loadMain(float time){
		if (time > 0) {
			yield return new WaitForSeconds (time);
		}
		Application.LoadLevel("UI");
	}
}
