/*
 * Shows AppCurrent's theme, level and absolute level, and lets a win be reported with the two
 * toggle states; losing loads LevelView.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestInGameController : MonoBehaviour {
	public Text themeText;
	public Text levelText;
	public Text absLevelText;
	public Toggle goldPrize;
	public Toggle goldSunflower;
	// Use this for initialization
	void Start () {

		themeText.text = "主题:" + AppCurrent.theme;
		levelText.text = "关数:" + AppCurrent.themeLevel;
		absLevelText.text = "绝对关数:" + AppCurrent.absoluteLevel;
	}

	public void Win () {
		// goldSunflower's state is passed before goldPrize's.
		AppCurrent.CompleteLevel (goldSunflower.isOn, goldPrize.isOn, 0, false);
	}

	public void Lose (string reason) {
		// The reason is ignored.
		Application.LoadLevel ("LevelView");
	}
}
