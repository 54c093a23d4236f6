/*
 * ThemeController instantiates one ThemeCell per serialized ThemeModel under pageContent. A
 * Theme-type cell fills its labels and background and gets a click listener; clicking sets
 * AppCurrent.theme to the model id and asks the first UILoader found to load the Level scene.
 * MoreGame cells get no text, sprite or listener.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ThemeModel {
	public int id;
	public string name;
	public int level;
	public int maxLevel;
	public string info;
	public Sprite backGround;
	public CellType type;

}

public class ThemeCell : MonoBehaviour {
	public Text nameLabel;
	public Text levelLabel;
	public Text infoLabel;
	public Image backGround;
	public Button button;

	public void setModel(ThemeModel model){
		if (model.type== CellType.Theme) {
			nameLabel.text = model.name;
			// A model at level 3 of 10 shows 3 / 10.
			levelLabel.text = model.level + " / " + model.maxLevel;
			infoLabel.text = model.info;
			backGround.sprite = model.backGround;
			// Each call adds another listener, so calling setModel twice on one cell makes a click
			// run onClick twice.
			button.onClick.AddListener(delegate() { onClick(model); });
		}else if(model.type==CellType.MoreGame){
		}
	}

	void onClick(ThemeModel model){
		if (model.type== CellType.Theme) {
			AppCurrent.theme = model.id;
			FindObjectOfType<UILoader>().Load(SceneEnum.Level);
		}else if(model.type==CellType.MoreGame){
		}
	}
}

public class ThemeController : MonoBehaviour {
	public RectTransform pageContent;
	public GameObject themeCell;
	public ThemeModel[] models;	

	// Use this for initialization
	void Start () {
		foreach (ThemeModel model in models) { 
			GameObject cell=(GameObject)Instantiate(themeCell);
			ThemeCell cellController=cell.GetComponent<ThemeCell>();
			cellController.setModel(model);
			// Parented after setModel. SetParent keeps the world transform by default, so the
			// local scale is reset to 1.
			cell.transform.SetParent(pageContent);
			cell.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	

}
