/*
 * Fills one shop cell from a model; the icon comes from Resources by id, so id 2 loads
 * Images/Shop/Prop2.
 */
using UnityEngine;
using UnityEngine.UI;

public  class PropCell : MonoBehaviour {
	int id;
	public Image icon;
	public Text nameText;
	public Text price;
	public Text detail;

	public void SetModel(PropShopModel model){
		icon.sprite=Resources.Load<Sprite> ("Images/Shop/Prop" + model.id);
		nameText.text = model.name;
		detail.text = model.detail;
		price.text = model.price + "";
	}
	
}
