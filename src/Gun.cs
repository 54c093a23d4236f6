/*
 * Aims and fires a tower's weapon every frame. Owners add and remove units in range through
 * addTransform and removeTransform, and the boss is held apart from the list. setType and setLevel
 * pick a row of TowerType.TOWERS whose columns drive behaviour: [3] is the fire interval in
 * milliseconds, [8] marks a rotating gun and a nonzero [9] selects a continuous beam. Update
 * spends attackCount attacks each frame: first the global priority unit if it is in range, then
 * other attackable units, then the boss. Beam towers keep one stretched bullet object that deals
 * damage every 0.1 s and is destroyed when nothing is attacked or the game pauses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    //枪口、怪物的坐标差
    private Vector3 object_pos;
    //枪口要旋转的角度
    private float angle;
    /// <summary>
    /// Turn direction chosen in Attack for this frame: 1, -1, or 0 once aimed.
    /// </summary>
    private float angle2;
    /// <summary>
    /// Non-boss units in range; destroyed entries are removed at the start of each unpaused Update.
    /// </summary>
    private List<Transform> targets;
    private Transform boss;
    /// <summary>
    /// Last fire time per shot slot, one slot per attack; shot fires from the first slot whose
    /// interval has passed.
    /// </summary>
    private float[] shotTime;
    /// <summary>
    /// Attacks allowed per frame. shotTime is sized from this in Start, so it must be set before
    /// Start runs.
    /// </summary>
    private int attackCount = 1;

    private Transform shootpoint;
    private int level;
    private int type;
    private Animator animator;
    private GameObject electricTowerBullet;
    private GameObject electricBullet;
    /// <summary>
    /// Time of the last beam damage tick; reset to 0 when a beam is created so the first tick lands
    /// at once.
    /// </summary>
    private float electricStartTime;
    static readonly int LEN = 15;
    //枪口旋转速度
    private int rotationSpeed = 500;
    /// <summary>
    /// Cleared by shot for type 7; the gun does not turn again until setRotation(true) is called.
    /// </summary>
    private bool canRotation = true;
    /// <summary>
    /// While true the gun does not turn. setType and updateLevel set it, and updateFinish clears
    /// it.
    /// </summary>
    private bool updateForRotation;

    void Start()
    {
        targets = new List<Transform>();
        shootpoint = transform.Find("shootpoint");
        animator = GetComponent<Animator>();
        shotTime = new float[attackCount];
    }
    public void updateFinish()
    {
        updateForRotation = false;
    }
    public void setLevel(int l)
    {
        level = l;
    }
    public void setType(int t)
    {
        type = t;
        // Types marked as rotating in their level-0 row start with turning held until updateFinish
        // is called.
        if (TowerType.TOWERS[type][0][8] == 1)
        {
            updateForRotation = true;
        }
        else
        {
            updateForRotation = false;
        }
    }
    public void updateLevel(int l)
    {
        updateForRotation = true;
        // Fires the "update_" trigger for the new level, and turning is held until updateFinish.
        animator.SetTrigger("update_" + l);

        if (TowerType.TOWERS[type][level][9] == 1)
        {
        }
    }
    void Update()
    {
        if (!Current.GAME_PAUSE)
        {
            // Removing from the back lets RemoveAt run without skipping the entry after a removed
            // one.
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                if (targets[i] == null)
                {
                    targets.RemoveAt(i);
                }
            }
            int attackno = attackCount;
           
            Transform monster = GetPriority();
            // isNull becomes 1 when there is no priority target and -1 once anything else is
            // attacked, so the beam is stopped only when nothing at all was attacked this frame.
            int isNull = 0;
            if (monster != null)
            {
                Attack(monster);
                attackno--;
            }
            else
            {
                isNull=1;
            }
            for (int i = 0; i < targets.Count; i++)
            {
                if (attackno <= 0)
                {
                    break;
                }
                Unit t = targets[i].GetComponent<Unit>();
                // Priority units are reached only through GetPriority, so one is never attacked
                // twice in a frame.
                if (t.isAbleAttacked && !t.IsPriority)
                {
                    Attack(targets[i]);
                    attackno--;
                    isNull = -1;
                }
            }
            if (attackno > 0 && boss != null)
            {
                Attack(boss);
                attackno--;
                isNull = -1;
            }
            if (isNull == 1)
            {
                //怪物已死 需要关闭电塔
                if (electricTowerBullet != null)
                {
                    stopElectric();
                }
            }
        }
        else {
            // Paused beam towers drop their beam; stopElectric does nothing when no beam exists.
            if (TowerType.TOWERS[type][level][9] != 0)
            {
                stopElectric();
            }
        }
    }
    private void Attack(Transform target)
    {
        if (TowerType.TOWERS[type][level][9]==0)
        {
            if (TowerType.TOWERS[type][level][8] == 1)
            {
                // Aims at the target's "explosion" child rather than its pivot.
                Vector3 hitPoint = target.Find("explosion").position;


                hitPoint.z = 0;
                //获取枪口坐标
                object_pos = transform.position;
                //计算目标的坐标差
                hitPoint.x = hitPoint.x - object_pos.x;
                hitPoint.y = hitPoint.y - object_pos.y;

                //怪物与炮塔位置形成的方向向量
                Vector3 vector = new Vector3(hitPoint.x, hitPoint.y, 0);
                //记录枪口方向的向量
                Vector2 towP = new Vector3(Mathf.Cos(Mathf.Deg2Rad * (90 + transform.rotation.eulerAngles.z)), Mathf.Sin(Mathf.Deg2Rad * (90 + transform.rotation.eulerAngles.z)), 0.0f);
                // The rotation from the target direction to the facing gives the turn still
                // needed, and its Euler z lies in [0, 360). Example: a target 30 degrees
                // counter-clockwise of the facing gives z = 330, so angle2 = 1 turns
                // counter-clockwise.
                Quaternion q = Quaternion.FromToRotation(vector, towP);

                Vector3 moveDis = q.eulerAngles;
                // Degrees the gun may turn this frame. Example: 500 * 0.02 s = 10.
                float v = rotationSpeed * Time.deltaTime;
                // Within 1 degree the gun fires without turning.
                if (moveDis.z < 1 && moveDis.z > 0)
                {
                    angle2 = 0;
                    shot(target);
                }
                else if (moveDis.z > -1 && moveDis.z < 0)
                {
                    angle2 = 0;
                    shot(target);
                }
                else if (moveDis.z >= 180 && moveDis.z <= 360 - v)
                {
                    angle2 = 1;
                }
                else if (moveDis.z >= v && moveDis.z < 180)
                {
                    angle2 = -1;

                }
                else if (moveDis.z > 360 - v)
                {
                    angle2 = 0;
                    if (moveDis.z > 359)
                    {

                    }
                    else
                    {
                        transform.Rotate(0, 0, 360 - moveDis.z);
                    }
                    shot(target);
                }
                else if (moveDis.z < v)
                {
                    angle2 = 0;
                    if (moveDis.z < 1)
                    {
                        
                    }
                    else if (moveDis.z < v)
                    {

                        transform.Rotate(0, 0, -moveDis.z);
                    }
                    shot(target);
                }
                //如果未开始攻击
                if (canRotation && !updateForRotation)
                {
                    transform.Rotate(0, 0, v * angle2);
                }

            }
            else
            {
                // Non-rotating guns fire whatever their facing.
                shot(target);
            }
        }
        else {
            shotElectricTower(target);
        }
    }

    public void setRotation(bool r)
    {
        canRotation = r;
    }
    public bool getRotation()
    {
        return canRotation;
    }
    private void shotElectricTower(Transform target)
    {
        if (target != null)
        {
            if (electricTowerBullet == null)
            {
                //新建电塔子弹
                electricBullet = Resources.Load(PubData.TOWER_PREFAB + "bullet_" + type + "_" + level, typeof(GameObject)) as GameObject;
                electricTowerBullet = (GameObject)Instantiate(electricBullet, shootpoint.position, shootpoint.rotation);
                electricStartTime = 0;
            }
            animator.SetBool("shot" + "_" + level, true);
            Vector3 targetPosition = WorldFunction.WorldToScreenPoint(target.Find("explosion").position);
            Vector3 sourcePosition = WorldFunction.WorldToScreenPoint(shootpoint.position);
            float distance = Mathf.Sqrt(Mathf.Pow(targetPosition.x - sourcePosition.x, 2) + Mathf.Pow(targetPosition.y - sourcePosition.y, 2));
            // Beam length is the screen distance over 210 px; for example 420 px gives a y scale
            // of 2. The width 1 + level / 4 uses integer division, so it is 1 for levels 0 to 3.
            float distance_0 = distance / 210f;
            electricTowerBullet.transform.localScale = new Vector3(1 + level / 4, distance_0, 0);
            targetPosition.x = targetPosition.x - sourcePosition.x;
            targetPosition.y = targetPosition.y - sourcePosition.y;
            // Atan2 gives the angle from +x; subtracting 90 aligns the beam's +y axis with the
            // target.
            float angle = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg - 90;
            Vector3 euler = new Vector3(0, 0, angle);
            electricTowerBullet.transform.rotation = Quaternion.Euler(euler);
            // Damage from column [2] is applied at most once per 0.1 s, however often this runs.
            if (Time.time - electricStartTime >= 0.1f)
            {
                electricStartTime = Time.time;
                // The tag picks the receiver: Monster for "monster" or "boss", Block for "block".
                // Other tags take no damage, though the beam still shows.
                if (target.gameObject.tag == "monster" || target.gameObject.tag == "boss")
                {
                    Monster m = target.gameObject.GetComponent<Monster>();
                    m.hitHP(TowerType.TOWERS[type][level][2], type, level);
                    
                }
                else if (target.gameObject.tag == "block")
                {
                    Block bk = target.gameObject.GetComponent<Block>();
                    bk.HitHp(TowerType.TOWERS[type][level][2], type, level);
                }
            }
            playsound();
        }
        else {
            stopElectric();
        }
    }
    /// <summary>
    /// Clears the shot animation flag and destroys the beam, and for type 3 stops its looping
    /// sound.
    /// </summary>
    private void stopElectric()
    {
        if (electricTowerBullet != null)
        {
            animator.SetBool("shot" + "_" + level, false);
            Destroy(electricTowerBullet);
            if (Current.sound)
            {
                if (type == 3)
                {
					audio.Stop();
                }
            }
        }

    }
    /// <summary>
    /// Type 3 loops its sound while the beam is on; the sound is started only if it is not already
    /// playing.
    /// </summary>
    private void playsound()
    {
        if (Current.sound)
        {
            if (type == 3)
            {
                audio.loop = true;
            }
            if (!audio.isPlaying)
            {
                audio.Play();
            }

        }
    }
    private void shot(Transform target)
    {
        // Column 3 is in milliseconds. Example: 500 gives 0.5 s.
        float attackFre = TowerType.TOWERS[type][level][3] / 1000f;
        // At most one slot fires per call, because both branches below break after the first ready
        // slot.
        for (int i = 0; i < shotTime.Length; i++) {
            bool con = Time.time - shotTime[i] > attackFre;
            if (con)
            {
                shotTime[i] = Time.time;

                if (animator != null)
                {
                    animator.SetTrigger("shot_" + level);
                }
                if (target != null)
                {
                    GameObject obj = Resources.Load(PubData.TOWER_PREFAB + "bullet_" + type + "_" + level, typeof(GameObject)) as GameObject;
                    GameObject go = (GameObject)Instantiate(obj, shootpoint.position, shootpoint.rotation);
                    Bullet b = null;
                    //处理 炸弹 狙击子子弹

                    if (type == 5 || type == 6)
                    {
                        // Types 5 and 6 keep their Bullet on a "bullet" child and scale the root
                        // by the range formula also used for the tower's range circle.
                        b = go.transform.Find("bullet").GetComponent<Bullet>();
                        float scale = TowerType.TOWERS[type][level][4] * 2f / PubData.CWIDTH / 6f;
                        go.transform.localScale = new Vector2(scale, scale);
                    }
                    else
                    {
                        b = go.GetComponent<Bullet>();
                    }
                    //设置子弹的目标
                    b.setTarget(target);
                    //设置子弹的类型
                    b.setType(type);
                    //设置子弹的级别
                    b.setLevel(level);
                    //处理死亡之光
                    if (type == 7)
                    {
                        // Type 7 stops turning and passes this gun to its bullet through setGun.
                        canRotation = false;
                        b.setGun(this);
                    }
                    playsound();
                    break;
                }
                break;
            }
        }
    }
    public void addTransform(Transform t, bool isboss)
    {
        // Only one boss is kept; a new one replaces the last, and removal clears it whatever t is.
        if (isboss)
        {
            boss = t;
        }
        else
        {
            targets.Add(t);
        }
    }
    public void removeTransform(Transform t, bool isboss)
    {
        if (isboss)
        {
            boss = null;
        }
        else
        {
            foreach (Transform obj in targets)
            {
                if (obj == t)
                {
                    // Breaking right after Remove matters: changing a List during foreach makes
                    // the next step of the loop throw.
                    targets.Remove(t);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The beam has no parent, so the owner calls this before destroying the tower to remove it.
    /// </summary>
    public void destroy()
    {
        if (electricTowerBullet != null)
        {
            stopElectric();
        }
    }
    public Transform GetPriority()
    {
        // The global priority unit from Runtime is returned only if it is one of this gun's
        // targets or its boss, so it is attacked only while in range.
        Unit mon = Runtime.getInstance().GetPriorityUnit();
        if (mon == null)
        {
            return null;
        }
        else
        {
            for (int i = 0; i < targets.Count; i++)
            {
                if (mon.transform == targets[i])
                {
                    return targets[i];
                }
            }
            if (mon.transform == boss)
            {
                return boss;
            }
        }
        return null;
    }
}
