/*
 * Runs a placed tower: its range circle, its upgrade and sell menus, and its Gun child. Start
 * caches the children, sets the gun to this tower's type at level 0 and closes any open candidate
 * pop-up. It also scales the range circle and trigger, wires the click handler and moves the sell
 * or update button inward at grid edges, so setType must come before Start. A click or press first
 * closes any other open pop-up state, and only then toggles this tower's menu and records the
 * tower in Runtime. Each frame Update compares Current.money with the next level's cost to swap
 * the update button sprite and show updatetip, and updateLevel raises the level up to 2.
 */
using UnityEngine;

public class TowerButton : MonoBehaviour
{

    //塔的拉伸背景
    private GameObject fanwei;
    //升级按钮
    private GameObject update;
    private GameObject updatetip;
    private GameObject sell;
    //塔上面的枪
    private Gun gun;

    /// <summary>
    /// Digit renderers for the upgrade price, in hundreds, tens and units order; sellsprite does
    /// the same for the sell price.
    /// </summary>
    private SpriteRenderer[] updatesprite = new SpriteRenderer[3];
    private SpriteRenderer[] sellsprite = new SpriteRenderer[3];
    //触发器 减少塔的碰撞次数
    private Transform trigger;


    //塔的等级
    private int level;
    //塔的类型
    private int type;
    //是否按下塔
    private bool press;

    /// <summary>
    /// Grid id stored by setid as [y, x]; getid returns this same array, not a copy.
    /// </summary>
    private int[] tid = new int[2];
    private RaycastHit2D hit;
    private SpriteRenderer sbody;
    private SpriteRenderer sgun;
    private TowerUpdate towerUpdate;
    private TowerSell towerSell;

    /// <summary>
    /// Whether the update button currently shows the affordable sprite. Update calls setLimit only
    /// when this flips, so a sprite is not loaded every frame.
    /// </summary>
    private bool status;
    /// <summary>
    /// Set by setGreenhorn before Start so Start raises the tower's sprites onto "popup1";
    /// closeGreenhorn lowers them again.
    /// </summary>
    private bool isgreenhorn;
    // Use this for initialization
    void Start()
    {
        fanwei = transform.Find("fanwei").gameObject;
        trigger = transform.Find("trigger");
        update = transform.Find("update").gameObject;
        sell = transform.Find("sell").gameObject;
        updatetip = transform.Find("updatetip").gameObject;
        gun = transform.Find("gun").GetComponent<Gun>();
        // Type must already be set by setType, since Start passes it to the gun.
        gun.setType(type);
        gun.setLevel(0);

        fanwei.SetActive(false);
        update.SetActive(false);
        sell.SetActive(false);
        updatetip.SetActive(false);

        towerUpdate = update.GetComponent<TowerUpdate>();
        towerSell = sell.GetComponent<TowerSell>();

        sbody = transform.GetComponent<SpriteRenderer>();
        sgun = transform.Find("gun").GetComponent<SpriteRenderer>();

        for (int i = 0; i < 3; i++)
        {
            updatesprite[i] = update.transform.Find("update_" + i).GetComponent<SpriteRenderer>();
            sellsprite[i] = sell.transform.Find("sell_" + i).GetComponent<SpriteRenderer>();
        }
        //关闭候选塔
        if (Runtime.getInstance().getCandidate())
        {
            // Placing a tower closes the candidate pop-up it came from.
            Runtime.getInstance().cancelCandidate();
        }
        //设置范围大小
        float scale = TowerType.TOWERS[type][level][4] * 2f / PubData.CWIDTH / 6f;
        fanwei.transform.localScale = new Vector2(scale, scale);
        trigger.transform.localScale = new Vector2(scale, scale);
        //设置点击事件
        ButtonEventListener.GetLister(gameObject).OnClick = ClickTower;
        //设置菜单的位置
        Vector3 towerPos = WorldFunction.WorldToScreenPoint(transform.position);
        //塔的坐标
        int[] currentCell = GameFunction.getCurrentCell(towerPos.x, towerPos.y);
        //设置菜单的偏移量
        int add = 80;
        //判断塔的位置来设置弹出菜单的位置
        if (currentCell[0] < 1)
        {
            //升级 菜单在下面
            Vector3 screenPos = WorldFunction.WorldToScreenPoint(sell.transform.position);
            // First-index cells move the sell button 80 px up in screen space, and 80 px right or
            // left depending on whether currentCell[1] is at its last index.
            if (currentCell[1] < PubData.CROW - 1)
            {
                screenPos.x += add;
                screenPos.y += add;

            }
            else
            {
                screenPos.x -= add;
                screenPos.y += add;
            }
            sell.transform.position = WorldFunction.ScreenPointToWorld(screenPos);
        }
        else if (currentCell[0] >= PubData.CCOL - 1)
        {
            // Last-index cells move the update button 80 px down, and right or left by the same
            // test.
            Vector3 screenPos = WorldFunction.WorldToScreenPoint(update.transform.position);
            if (currentCell[1] < PubData.CROW - 1)
            {
                screenPos.x += add;
                screenPos.y -= add;
            }
            else
            {
                screenPos.x -= add;
                screenPos.y -= add;
            }
            update.transform.position = WorldFunction.ScreenPointToWorld(screenPos);
        }
        if (isgreenhorn)
        {
            SpriteRenderer towerSp = GetComponent<SpriteRenderer>();
            towerSp.sortingLayerName = "popup1";
            // These child paths follow the type 0 tower hierarchy.
            SpriteRenderer towerGun1 = transform.Find("gun/donghua/tower_0_1").GetComponent<SpriteRenderer>();
            towerGun1.sortingLayerName = "popup1";
            SpriteRenderer towerGun4 = transform.Find("gun/donghua/tower_0_4").GetComponent<SpriteRenderer>();
            towerGun4.sortingLayerName = "popup1";
            SpriteRenderer towerUpdate = transform.Find("update").GetComponent<SpriteRenderer>();
            towerUpdate.sortingLayerName = "popup1";
            for (int i = 0; i < 3; i++)
            {
                SpriteRenderer priceDigit = transform.Find("update/update_" + i).GetComponent<SpriteRenderer>();
                priceDigit.sortingLayerName = "popup1";
            }
            for (int i = 0; i < 5; i++)
            {
                SpriteRenderer updateFrame = transform.Find("gun/donghua/tower_update_" + i).GetComponent<SpriteRenderer>();
                updateFrame.sortingLayerName = "popup1";

            }
        }
    }
    private void ClickTower(GameObject obj)
    {
        // An open candidate pop-up or update/sell state takes this click to close it; only
        // otherwise does the click toggle the menu.
        if (Runtime.getInstance().getCandidate())
        {
            Runtime.getInstance().cancelCandidate();
        }
        else if (Runtime.getInstance().getTowerUpdateOrSell())
        {
            Runtime.getInstance().setTowerUpdateOrSell(false);
        }
        else
        {
            press = !press;
            fanwei.SetActive(press);
            update.SetActive(press);
            sell.SetActive(press);
            if (press)
            {
                setUpdate();
                // Records this tower as the open one in Runtime; closing the menu clears it with
                // null.
                Runtime.getInstance().setTower(this);
            }
            else
            {
                Runtime.getInstance().setTower(null);
            }
        }
    }

    public void pressDown()
    {
    }
    public void pressUp()
    {
        //吃掉候选塔的点击事件
        if (Runtime.getInstance().getButton())
        {
            Runtime.getInstance().closeButton();
            return;
        }
        else if (Runtime.getInstance().getCandidate())
        {
            Runtime.getInstance().cancelCandidate();
        }
        else if (Runtime.getInstance().getTowerUpdateOrSell())
        {
            Runtime.getInstance().setTowerUpdateOrSell(false);
        }
        else
        {
            press = !press;
            fanwei.SetActive(press);
            update.SetActive(press);
            sell.SetActive(press);
            if (press)
            {
                setUpdate();
                Runtime.getInstance().setTower(this);
            }
            else
            {
                Runtime.getInstance().setTower(null);
            }
        }
    }
    public void moveOut()
    {
    }
    public void setGreenhorn()
    {
        isgreenhorn = true;
    }
    public void closeGreenhorn()
    {
        
        
        // Restores the normal layers: body "towerbase", gun and upgrade frames "towergun", update
        // button "updateandsell" and price digits "buttonbackground".
        SpriteRenderer towerSp = GetComponent<SpriteRenderer>();
        towerSp.sortingLayerName = "towerbase";
        SpriteRenderer towerGun1 = transform.Find("gun/donghua/tower_0_1").GetComponent<SpriteRenderer>();
        towerGun1.sortingLayerName = "towergun";
        SpriteRenderer towerGun4 = transform.Find("gun/donghua/tower_0_4").GetComponent<SpriteRenderer>();
        towerGun4.sortingLayerName = "towergun";
        SpriteRenderer towerUpdate = transform.Find("update").GetComponent<SpriteRenderer>();
        towerUpdate.sortingLayerName = "updateandsell";
        for (int i = 0; i < 3; i++)
        {
            SpriteRenderer priceDigit = transform.Find("update/update_" + i).GetComponent<SpriteRenderer>();
            priceDigit.sortingLayerName = "buttonbackground";
        }
        for (int i = 0; i < 5; i++)
        {
            SpriteRenderer updateFrame = transform.Find("gun/donghua/tower_update_" + i).GetComponent<SpriteRenderer>();
            updateFrame.sortingLayerName = "towergun";

        }
        isgreenhorn = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Example: at level 0 with a next cost of 120, money 119 shows the limit sprite, and
        // reaching 120 flips status and loads the update sprite once.
        if (level < 2)
        {
            if (Current.money >= TowerType.TOWERS[type][level + 1][0])
            {
                if (!status)
                {
                    status = true;
                    setLimit(false);

                }
            }
            else
            {
                if (status)
                {
                    status = false;
                    setLimit(true);
                }
            }
        }

        // At level 2 there is no next row, so the tip stays hidden.
        if (level < 2 && Current.money >= TowerType.TOWERS[type][level + 1][0])
        {
            updatetip.SetActive(true);
        }
        else
        {
            updatetip.SetActive(false);
        }
    }
    //外部调用，升级塔
    public void updateLevel()
    {
        // Each type has rows 0 to 2, so level stops at 2.
        if (level == 2)
        {
            return;
        }
        level++;
        gun.setLevel(level);
        //更新塔的身体、枪等级、升级
        Sprite[] sps = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "tower_" + type + "/tower_" + type);
        //设置范围大小
        float scale = TowerType.TOWERS[type][level][4] * 2f / PubData.CWIDTH / 6f;
        fanwei.transform.localScale = new Vector2(scale, scale);
        trigger.transform.localScale = new Vector2(scale, scale);
        // Sprites come from the type's sheet: level 1 uses indices 3 and 4 and level 2 uses 6 and
        // 7, for body and gun.
        if (level == 1)
        {
            sbody.sprite = sps[3];
            sgun.sprite = sps[4];
        }
        else if (level == 2)
        {
            sbody.sprite = sps[6];
            sgun.sprite = sps[7];
        }
        // Called after setLevel so the upgrade trigger and later attacks use the new row.
        gun.updateLevel(level);
        if (Current.sound)
        {
            GameObject obj = Resources.Load(PubData.SOUNDS_PREFAB + "ingame/tupdate", typeof(GameObject)) as GameObject;
            Instantiate(obj, new Vector3(0f, 0f, 0f), new Quaternion(0f, 0f, 0f, 0));
        }
    }
    //设置升级的框体
    private void setUpdate()
    {
        towerUpdate.setType(type);
        towerUpdate.setLevel(level);
        towerSell.setType(type);
        towerSell.setLevel(level);
        //设置文字的图片
        Sprite[] sps = Resources.LoadAll<Sprite>(PubData.TOWER_SPRITE + "candidateprice");
        if (level == 0)
        {
            // Prices are drawn as three digit sprites. Example: a cost of 250 uses sprites 2, 5
            // and 0. The sell value comes from column 1 of the current row.
            updatesprite[0].sprite = sps[TowerType.TOWERS[type][level + 1][0] / 100];
            updatesprite[1].sprite = sps[TowerType.TOWERS[type][level + 1][0] / 10 % 10];
            updatesprite[2].sprite = sps[TowerType.TOWERS[type][level + 1][0] % 10];
            sellsprite[0].sprite = sps[TowerType.TOWERS[type][level][1] / 100];
            sellsprite[1].sprite = sps[TowerType.TOWERS[type][level][1] / 10 % 10];
            sellsprite[2].sprite = sps[TowerType.TOWERS[type][level][1] % 10];
        }
        else if (level == 1)
        {
            updatesprite[0].sprite = sps[TowerType.TOWERS[type][level + 1][0] / 100];
            updatesprite[1].sprite = sps[TowerType.TOWERS[type][level + 1][0] / 10 % 10];
            updatesprite[2].sprite = sps[TowerType.TOWERS[type][level + 1][0] % 10];
            sellsprite[0].sprite = sps[TowerType.TOWERS[type][level][1] / 100];
            sellsprite[1].sprite = sps[TowerType.TOWERS[type][level][1] / 10 % 10];
            sellsprite[2].sprite = sps[TowerType.TOWERS[type][level][1] % 10];
        }
        else
        {
            //设置按钮为关的闭状态
            setLimit(true);
            // At the top level the upgrade price hides its outer digits and the middle one shows
            // sprite 10 of the price sheet.
            updatesprite[0].renderer.enabled = false;
            updatesprite[1].sprite = sps[10];
            updatesprite[2].renderer.enabled = false;
            sellsprite[0].sprite = sps[TowerType.TOWERS[type][level][1] / 100];
            sellsprite[1].sprite = sps[TowerType.TOWERS[type][level][1] / 10 % 10];
            sellsprite[2].sprite = sps[TowerType.TOWERS[type][level][1] % 10];
        }
        // status is updated here too, so Update does not reload the same sprite on the next frame.
        if (level < 2)
        {
            if (Current.money >= TowerType.TOWERS[type][level + 1][0])
            {
                setLimit(false);
                status = true;
            }
            else
            {
                setLimit(true);
                status = false;
            }
        }
        else
        {
            setLimit(true);
        }
    }
    private void setLimit(bool limit)
    {
        // Loads the sprite on every call, which is why Update calls this only when status flips.
        SpriteRenderer srt = update.GetComponent<SpriteRenderer>();
        Sprite sp = null;
        if (limit)
        {
            sp = Resources.Load<Sprite>(PubData.TOWER_SPRITE + "candidatelimit");
        }
        else
        {
            sp = Resources.Load<Sprite>(PubData.TOWER_SPRITE + "update");
        }
        srt.sprite = sp;
    }
    //取消按下的塔
    public void setInvisible()
    {
        // Closes the menu without changing the tower recorded in Runtime.
        press = false;
        fanwei.SetActive(false);
        update.SetActive(false);
        sell.SetActive(false);
    }
    //设置塔的类型
    public void setType(int y)
    {
        type = y;
    }
    public void setid(int y, int x)
    {
        tid[1] = x;
        tid[0] = y;
    }
    public int[] getid()
    {
        return tid;
    }
    //销毁塔
    public void destroy()
    {
        // The gun's beam has no parent, so it is removed before the tower object is destroyed.
        gun.destroy();
        Destroy(gameObject);

    }
}
