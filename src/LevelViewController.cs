/*
 * Builds one level card per level of the current theme, each with its icon by index and the shared
 * shop, lock-tips and unlock-success panels, then shifts the content so the unlocked level sits
 * near the middle of the visible area.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelViewController : MonoBehaviour
{

    public GameObject levelCard;

    public RectTransform content;

    public GameObject hpShop;
    public GameObject lockTipsPanel;
    public GameObject unlockSuccess;

    void Start()
    {
        ThemeData theme = ThemeData.models[AppCurrent.theme];
        // Icons are matched to levels by index, so this folder must hold at least as many sprites
        // as the theme has levels.
        Sprite[] sprites = Resources.LoadAll<Sprite>("Images/LevelIcons/" + AppCurrent.theme.TrimValue());
        for (int i = 0; i < theme.levels.Length; i++)
        {
            GameObject levelUI = (GameObject)Instantiate(levelCard);
            LevelCard cell = levelUI.GetComponent<LevelCard>();
            cell.InitLevelCard(AppCurrent.theme, i, sprites[i], unlockSuccess);
            levelUI.transform.SetParent(this.transform);
            levelUI.transform.localScale = new Vector3(1, 1, 1);

            cell.SetHeartTipsPanel(hpShop);
            cell.SetLockTipsPanel(lockTipsPanel);
        }

        RectTransform parent = content.parent as RectTransform;
        float size = 310;
        float showWidth = parent.rect.width;
        int unlockedLevel = AppCurrent.themeLevel;

        // Centres card number unlockedLevel using a 310-unit step. With unlockedLevel 3 and a
        // 620-wide viewport, posx = 930 + 155 - 310 = 775. Early levels would give a negative
        // offset, so it clamps to 0.
        float posx = unlockedLevel * size + size / 2 - showWidth / 2;
        if (posx < 0)
        {
            posx = 0;
        }

        Vector3 pos = content.position;
        content.position = new Vector3(-posx, pos.y, pos.z);

    }

}
