using UnityEngine;
using UnityEngine.UI;

public class LevelCard : MonoBehaviour {
	public Image icon;
	public GameObject lockImage;
	public GameObject cuSunFlower;
	public GameObject goldSunFlower;
	public GameObject goldPrize;
	/// <summary>
	/// One is instantiated under towerPanel for each tower the level offers.
	/// </summary>
	public GameObject towerIcon;
	public Transform towerPanel;
	public Button button;

	int theme;
	int index;
	GameObject unlockSuccess;
	GameObject heartTipsPanel;
	GameObject lockTipsPanel;

	public void InitLevelCard(int theme, int index, Sprite icon, GameObject unlockSuccess) {
		this.theme = theme;
		this.index = index;
		this.unlockSuccess = unlockSuccess;
		this.icon.sprite = icon;
		foreach (int tower in ThemeData.models[theme].levels[index].towers) {
			GameObject towerObj = Instantiate(towerIcon) as GameObject;
			towerObj.transform.SetParent(towerPanel);
			towerObj.transform.localScale = new Vector3(1, 1, 1);
			towerObj.GetComponent<TowerIcon>().SetSprite(Resources.Load<Sprite>("Images/TowerIcons/" + tower));
		}
		Refresh();
		button.onClick.AddListener(onClick);
	}

	public void SetHeartTipsPanel(GameObject panel) {
		heartTipsPanel = panel;
	}

	public void SetLockTipsPanel(GameObject panel) {
		lockTipsPanel = panel;
	}

	void Refresh() {
		UserLevelData data = AppModel.Get().levels[theme * 25 + index];
		lockImage.SetActive(data.locked);
		cuSunFlower.SetActive(data.CuSunFlower());
		goldSunFlower.SetActive(data.GoldSunFlower());
		goldPrize.SetActive(data.GoldPrize());
	}

	/// <summary>
	/// A locked special level opens for its unlockNeeded gems when the player has them; any other
	/// locked level shows the lock tips. An open level starts while a heart is left.
	/// </summary>
	void onClick() {
		AppModel model = AppModel.Get();
		UserLevelData data = model.levels[theme * 25 + index];
		LevelModel level = ThemeData.models[theme].levels[index];
		if (data.locked) {
			if (level.type == LevelModelType.SpecialLevel && model.gems >= level.unlockNeeded) {
				model.gems -= level.unlockNeeded;
				data.locked = false;
				model.Save();
				Refresh();
				unlockSuccess.SetActive(true);
			} else {
				lockTipsPanel.SetActive(true);
			}
		} else if (model.hp <= 0) {
			heartTipsPanel.SetActive(true);
		} else {
			AppCurrent.Play(level.level);
		}
	}
}
