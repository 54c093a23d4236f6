/*
 * Builds the prop shop: one cell per entry in the static models array, each button wired to buy
 * its own index. Buy plays the click sound if one exists, then OnBuy checks the saved gem count
 * against the price. On success it deducts gems, increments the matching propCounts slot, saves,
 * refreshes the label, raises onBuyProp, reports the purchase and pops a toast on the first Canvas
 * found; otherwise it shows the not-enough-gems panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PropShopModel {
	public int id;
	public string name;
	public string detail;
	public int price;

	public PropShopModel(int id ,string name ,string detail,int price){
		this.id=id;
		this.name=name;
		this.detail=detail;
		this.price=price;
	}
}

public  class PropShop : MonoBehaviour {
	/// <summary>
	/// Array position is the purchase index and also the propCounts slot, so entries must stay in
	/// that order.
	/// </summary>
	public static  PropShopModel[] models =new PropShopModel[]{
		new PropShopModel(0,"急救包","在闯关中，使用后增加一个生命。",50),
		new PropShopModel(1,"草莓炸弹","仅需一颗，即可带走屏幕中所有的怪物。",50),
		new PropShopModel(2,"冰冻弹","让屏幕中怪物定在原地一段时间。",50)
	};
	public GameObject cell;
	public Transform contentPanel;
	public GameObject notEnoughGemsPanel;
	public GameObject buySuccess;
	public ImageFont gemsLabel;
	public MainPanelController controller;
	public UnityEvent onBuyProp;

	void Start(){
		for (int i=0;i<models.Length;i++) {
			// Copied per iteration so each click delegate captures its own index, not the shared
			// loop variable.
			int index=i;
			PropShopModel model=models[i];
			GameObject gameObject=Instantiate(cell) as GameObject;
			gameObject.transform.SetParent(contentPanel);
			gameObject.transform.localScale=new Vector3(1,1,1);
			PropCell propCell=gameObject.GetComponent<PropCell>();
			propCell.SetModel(model);
			Button btn=gameObject.GetComponent<Button>();
			btn.onClick.AddListener(
				delegate() 
				{ 
					Buy(index);
				}
			);
		}

		gemsLabel.SetValue(AppModel.Get ().gems+"");
	}

	public void Buy(int index){
		ClickSound s=FindObjectOfType<ClickSound>();
		if(s){
			s.Click();
		}
		OnBuy(index);
	}

	void OnBuy(int index){
		AppModel model=AppModel.Get ();
		// With 60 gems and price 50 the buy succeeds and leaves 10; with 40 the panel is shown and
		// nothing changes.
		if (model.gems >= models [index].price) {
			model.gems-=models[index].price;
			model.propCounts[index]++;
			model.Save();
			gemsLabel.SetValue(model.gems+"");
			this.onBuyProp.Invoke();

			TDProxy.OnPurchase(models[index].name,1,models[index].price);

			Canvas canvas=FindObjectOfType<Canvas>();
			
			GameObject buySuccessObj=Instantiate(buySuccess) as GameObject;
			buySuccessObj.transform.SetParent(canvas.gameObject.transform);
			buySuccessObj.transform.localPosition=new Vector3(0,0,0);
			buySuccessObj.GetComponent<Toast>().Pop();
		} else {
			controller.ShowPanel(notEnoughGemsPanel.transform);
		}
		
	}

}
