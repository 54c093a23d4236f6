/*
 * Shows one buildable tower option with its three-digit price and an enabled or greyed sprite, and
 * places that tower when clicked. setType must run before Start, because Start reads type to
 * choose the sprite set and the price; a type of -1 selects the random tower. Start sets the first
 * look, Update swaps sprites whenever Current.money crosses the price, and the click handler
 * passes the choice to the runtime's user input.
 */
using UnityEngine;

public class TowerCandidate : MonoBehaviour {
    Texture2D body;
    bool press;
    int ty, tx, type;
    SpriteRenderer towersprite;
    /// <summary>
    /// Whether the affordable sprite is shown now; Update reloads sprites only when this disagrees
    /// with the money check.
    /// </summary>
    bool status = false;
    SpriteRenderer[] pricesprite = new SpriteRenderer[3];
    void Start() {
        towersprite = GetComponent<SpriteRenderer>();
        body = towersprite.sprite.texture;

        for (int i = 0; i < 3; i++) {
            pricesprite[i] = this.transform.Find("price_" + i).GetComponent<SpriteRenderer>();
        }
        // Digit sprites indexed 0 to 9. Each price is split into hundreds, tens and units, so a
        // price of 150 shows sprites 1, 5 and 0.
        Sprite[] prices = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "candidateprice");
        Sprite[] towersset = null;
        if (type == -1) {
            towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_random/candidatetowers");
            pricesprite[0].sprite = prices[TowerType.TOWER_RANDOM_PRICE / 100];
            pricesprite[1].sprite = prices[(TowerType.TOWER_RANDOM_PRICE /10) % 10];
            pricesprite[2].sprite = prices[TowerType.TOWER_RANDOM_PRICE % 10];
            if(Current.money >= TowerType.TOWER_RANDOM_PRICE) {
                status = true;
                // Index 1 of the candidate sheet is the affordable look and index 0 the
                // unaffordable one.
                towersprite.sprite = towersset[1];
            } else {
                status = false;
                towersprite.sprite = towersset[0];
            }
        } else {
            towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_" + type + "/candidatetowers_" + type);
            // TOWERS[type][0][0] is the level-0 build cost; TowerUpdate reads the later levels'
            // [0] entries as upgrade costs.
            pricesprite[0].sprite = prices[TowerType.TOWERS[type][0][0] / 100];
            pricesprite[1].sprite = prices[(TowerType.TOWERS[type][0][0] / 10) % 10];
            pricesprite[2].sprite = prices[TowerType.TOWERS[type][0][0] % 10];
            if (Current.money >= TowerType.TOWERS[type][0][0]) {
                status = true;
                towersprite.sprite = towersset[1];
            } else {
                status = false;
                towersprite.sprite = towersset[0];
            }
        }
		// Clicks come in through ButtonEventListener on this object.
		ButtonEventListener.GetLister(this.gameObject).OnClick= LocationTower;
    }
    void LocationTower(GameObject obj){
		// Money is checked again at click time, because it may have changed since the last Update.
		if (type == -1) {
			if (Current.money >= TowerType.TOWER_RANDOM_PRICE) {
				Runtime.getInstance().getUserInput().setRandomAnimation();
			}
		} else {
			if (Current.money >= TowerType.TOWERS[type][0][0]) {
				Runtime.getInstance().getUserInput().setTower(type);
			}
		}
    }
    public void setType(int t) {
        type = t;
    }
    /// <summary>
    /// Polls money every frame. Because of status, sprites load only on the frame affordability
    /// flips, for example when money rises from 90 to 100 and the price is 100.
    /// </summary>
    void Update() {
        if (type == -1) {
            if (Current.money >= TowerType.TOWER_RANDOM_PRICE) {
                if (!status) {
                    status = true;
                    Sprite[] towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_random/candidatetowers");
                    towersprite.sprite = towersset[1];
                }
            } else {
                if (status) {
                    status = false;
                    Sprite[] towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_random/candidatetowers");
                    towersprite.sprite = towersset[0];
                }
            }
        } else {
            if (Current.money >= TowerType.TOWERS[type][0][0]) {
                if (!status) {
                    status = true;
                    Sprite[] towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_" + type + "/candidatetowers_" + type);
                    towersprite.sprite = towersset[1];            
                }
            } else {
                if (status) {
                    status = false;
                    Sprite[] towersset = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_" + type + "/candidatetowers_" + type);
                    towersprite.sprite = towersset[0];
                }
            }
        }

    }
}
