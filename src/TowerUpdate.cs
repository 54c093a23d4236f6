/*
 * The upgrade button on a tower's menu. A click upgrades the parent TowerButton when the tower is
 * below level 2 and the next level's cost is affordable, deducts that cost, hides the selected
 * tower view and plays this object's audio if sound is on. setType and setLevel must be set first.
 */
using UnityEngine;

public class TowerUpdate : MonoBehaviour {
    Texture2D body;
    TowerButton tb;
    RaycastHit2D hit;
    int type;
    int level;

    void Start() {
        body = GetComponent<SpriteRenderer>().sprite.texture;
        tb = transform.parent.GetComponent<TowerButton>();
		ButtonEventListener.GetLister (this.gameObject).OnClick = TowerLevelUp;
    }
    void Update() {
    }
    void TowerLevelUp(GameObject obj){
		pressUp ();
    }
    public void pressDown() {
    }
    public void pressUp() {
        // Levels run from 0 to 2. At level 1, with TOWERS[type][2][0] at 200 and 250 money, the
        // upgrade goes through and leaves 50.
        if (level < 2 && Current.money >= TowerType.TOWERS[type][level + 1][0]) {
            tb.updateLevel();
            Current.money -= TowerType.TOWERS[type][level + 1][0];
            GameInit.updateMoney();
            if (Runtime.getInstance().getTower() != null) {
                Runtime.getInstance().getTower().setInvisible();
                Runtime.getInstance().setTower(null);
            }
            Runtime.getInstance().setTowerUpdateOrSell(false);
            if (Current.sound) {
                audio.Play();
            }
        }
    }
    public void moveOut() {
    }
    public void setType(int t) {
        type = t;
    }
    public void setLevel(int l) {
        level = l;
    }
}
