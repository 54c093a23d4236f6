/*
 * The sell button on a tower's menu. A click hides the runtime's selected tower view, frees the
 * grid cell, refunds money, spawns the sell effect and sound, then destroys the tower through its
 * parent TowerButton. setType and setLevel must be called before any click, because the refund
 * comes from TowerType.TOWERS[type][level][1].
 */
using System;
using UnityEngine;

public class TowerSell : MonoBehaviour {
    Texture2D body;
    public LayerMask layerMask;
    RaycastHit2D hit;
    TowerButton tb;
    int type;
    int level;
    void Start() {
        body = GetComponent<SpriteRenderer>().sprite.texture;
        tb = transform.parent.GetComponent<TowerButton>();
		ButtonEventListener.GetLister (this.gameObject).OnClick= SellTower;
    }
    void SellTower(GameObject obj){
		if (Runtime.getInstance().getTower() != null) {
			Runtime.getInstance().getTower().setInvisible();
			Runtime.getInstance().setTower(null);
		}
		Runtime.getInstance().setTowerUpdateOrSell(false);
		int[] xy = tb.getid();
		// tb.getid gives the tower's two indices into Current.cells. Resetting that cell to
		// CELL_EMPTY lets another tower be built there.
		Current.cells[xy[0]][xy[1]] = PubData.CELL_EMPTY;
		updateBonus(TowerType.TOWERS [type] [level] [1]);
		GameObject prefab = (GameObject)Resources.Load(PubData.TOWER_PREFAB + "createsell", typeof(GameObject));
		UnityEngine.Object.Instantiate(prefab, transform.parent.transform.position, transform.rotation);
		if (Current.sound) {
			GameObject sound = (GameObject)Resources.Load(PubData.SOUNDS_PREFAB + "ingame/tsell", typeof(GameObject));
			UnityEngine.Object.Instantiate(sound, transform.parent.transform.position, transform.rotation);
		}
		// Destroying the tower comes last, because the bonus, effect and sound above are placed at
		// the parent's position.
		tb.destroy();
    }
    /// <summary>
    /// Adds the refund to Current.money, refreshes the money display, and spawns a floating bonus
    /// that shows the amount with digit sprites.
    /// </summary>
    void updateBonus(int refund) {
        Current.money += refund;
        GameInit.updateMoney();
        GameObject bonus = (GameObject)Resources.Load(PubData.OTHERS_PREFAB + "bonus", typeof(GameObject));
        GameObject bonusgo = (GameObject)UnityEngine.Object.Instantiate(bonus, transform.parent.position, transform.rotation);
        Sprite[] fontset = Resources.LoadAll<Sprite>(PubData.PUBLIC_SPRITE + "fontnumber");
        SpriteRenderer sr1 = bonusgo.transform.Find("diaoqian/0").GetComponent<SpriteRenderer>();
        SpriteRenderer sr2 = bonusgo.transform.Find("diaoqian/1").GetComponent<SpriteRenderer>();
        SpriteRenderer sr3 = bonusgo.transform.Find("diaoqian/2").GetComponent<SpriteRenderer>();
        // There are up to three digit slots: 7 shows only the middle slot; 45 shows 4 and 5 with
        // the third hidden; 120 shows 1, 2 and 0.
        if (refund < 10) {
            sr1.transform.gameObject.SetActive(false);
            sr3.transform.gameObject.SetActive(false);
            sr2.sprite = fontset[refund];
        } else if(refund>99){
            sr1.sprite = fontset[refund / 100];
            sr2.sprite = fontset[refund % 100 / 10];
            sr3.sprite = fontset[refund % 10];
        } else {
            sr3.transform.gameObject.SetActive(false);
            sr1.sprite = fontset[refund / 10];
            sr2.sprite = fontset[refund % 10];
        }
    }
    public void setType(int t) {
        type = t;
    }
    public void setLevel(int l) {
        level = l;
    }
}
