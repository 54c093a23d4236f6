/*
 * Draws a health bar over its object. Start finds the "hp/hp" bar and its "front" sprite, hides
 * the bar and shifts the front 3 screen pixels right. Every frame, Update rescales the front
 * sprite's x to HP/MaxHP, clamping negative values to an empty bar. DelHp and AddHp keep HP within
 * 0..MaxHP, while InitHp sets both values unchecked.
 */
using UnityEngine;

public class HPBar : MonoBehaviour {
    [HideInInspector]
    private Transform tHp;
    private Transform tForward;
    [HideInInspector]
    public int MaxHP = 100;
    [HideInInspector]
    public int HP = 100;
    private Vector2 posOffset = Vector2.zero;
    public Vector2 targetPivot = new Vector2(0.5f, 0.5f);
    private float upDistance = 25;
    void Start()
    {
        tHp = transform.Find("hp/hp");
        tForward = transform.Find("hp/hp/front");
        Sprite sprite = tForward.GetComponent<SpriteRenderer>().sprite;
        Rect rectS = sprite.rect;
        BoxCollider2D boxColli = GetComponent<BoxCollider2D>();
        // Collider height times 100 plus upDistance, divided back by 100; a height of 0.5 gives
        // (50 + 25) / 100 = 0.75.
        float newSizeY = (boxColli.size.y * 100f + upDistance) / 100f;
        if (targetPivot.x == 0.5f && targetPivot.y == 0.5f)
        {
            posOffset = new Vector2(-rectS.width * tHp.localScale.x / 200f, newSizeY * 0.5f);
        }
        else if (targetPivot.x == 0 && targetPivot.y == 0)
        {
            // For a bottom-left pivot, this centres the scaled sprite over the collider width by
            // halving the difference and dividing by 100.
            float _posOffset = (boxColli.size.x * 100f - rectS.width * tHp.localScale.x) / 200f;
            posOffset = new Vector2(_posOffset, newSizeY);
        }
        tHp.gameObject.SetActive(false);
        Vector3 vec = WorldFunction.WorldToScreenPoint(tForward.position);
        vec.x = vec.x + 3;
        tForward.position = WorldFunction.ScreenPointToWorld(vec);
    }
    public void  UpdateHP(int mValue)
    {
        // Zero or below shows an empty bar.
        if (mValue <= 0)
        {
            mValue = 0;
        }
        // With HP 30 of MaxHP 120, the front sprite scales to 0.25 of its width.
        tForward.localScale = new Vector3(mValue / (float)MaxHP, 1, 0);
    }
    void Update()
    {
        UpdateHP(HP);
    }
    public void ShowHpBar()
    {
        if(tHp != null) tHp.gameObject.SetActive(true);
    }
    public void HideHpBar()
    {
        if (tHp != null) tHp.gameObject.SetActive(false);
    }
    public void InitHp(int currentHp, int maxHp)
    {
        HP = currentHp;
        MaxHP = maxHp;
    }
    public void DelHp(int value)
    {
        HP -= value;
        if (HP < 0)
        {
            HP = 0;
        }
    }
    public void AddHp(int value)
    {
        HP += value;
        if (HP > MaxHP)
        {
            HP = MaxHP;
        }
    }

    public int getHP()
    {
        return HP;
    }
}
