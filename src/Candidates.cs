/*
 * Builds the pop-up of towers the player can buy over one grid cell. setPosition stores the cell
 * and plays the open sound. Start then reads the current level's row of TowerData.TOWERS and
 * spawns one candidate prefab per offered tower, or a single random one. It moves the whole pop-up
 * beside the cell, and because it reads x and y, setPosition has to come before Start.
 * setForGreenhorn moves the first candidate between sorting layers, and hideCandidate sets every
 * candidate animator's "close" flag and plays the close sound.
 */
using UnityEngine;

public class Candidates : MonoBehaviour
{

    /// <summary>
    /// One Animator per spawned candidate, indexed 0 to candiatelen - 1; hideCandidate drives
    /// these.
    /// </summary>
    private Animator[] anims;
    /// <summary>
    /// Starts as the placeholder children "candidate_0" to "candidate_7", whose positions mark the
    /// slots; each used slot is then replaced by its spawned tower's transform.
    /// </summary>
    private Transform[] candidates;
    /// <summary>
    /// Number of offered towers: the entries in the level row minus the leading flag entry, or 1 in
    /// the random-only case.
    /// </summary>
    private int candiatelen = 1;
    /// <summary>
    /// Cell coordinates set by setPosition. x is tested against PubData.CROW and y against
    /// PubData.CCOL when Start picks the pop-up offset.
    /// </summary>
    private int x;
    private int y;
    /// <summary>
    /// Looked up only when sound is on. Index 1 is played on open in setPosition and index 0 on
    /// close in hideCandidate, and both uses check the same flag.
    /// </summary>
    private AudioSource[] sounds;
    private bool forgreenhorn;
    // Use this for initialization
    void Start()
    {
        // Starting at -1 makes the counting loop below skip the row's first entry, which is the
        // flag tested next and not a tower type.
        candiatelen = -1;
        if (TowerData.TOWERS[Current.level][0] == 1)//是否只有随机塔
        {
            // Random-only level: one slot, filled with the random prefab, and its candidate gets
            // type -1.
            anims = new Animator[1];
            candidates = new Transform[1];
            candidates[0] = transform.Find("candidate_0");
            candiatelen = 1;
            GameObject obj = Resources.Load(PubData.TOWER_PREFAB + "candidatetower_random", typeof(GameObject)) as GameObject;
            GameObject go = (GameObject)Instantiate(obj, candidates[0].position, transform.rotation);
            GameFunction.addToParent(transform, go.transform);
            // The spawned tower replaces the placeholder so later code addresses the real
            // candidate.
            candidates[0] = go.transform;
            anims[0] = go.GetComponent<Animator>();
            TowerCandidate t = go.GetComponent<TowerCandidate>();
            t.setType(-1);
        }
        else
        {
            // Example: a row {0, 2, 5, 7} gives candiatelen 3, and slots 0 to 2 get tower types 2,
            // 5 and 7.
            foreach (int t in TowerData.TOWERS[Current.level])
            {
                candiatelen++;
            }
            anims = new Animator[candiatelen];
            // All eight placeholders are looked up so that addCandidateTower can read any slot's
            // position.
            candidates = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                candidates[i] = transform.Find("candidate_" + i);
            }
            for (int i = 0; i < candiatelen; i++)
            {
                // Slot i shows entry i + 1 of the level row, skipping the flag entry.
                candidates[i] = addCandidateTower(TowerData.TOWERS[Current.level][i + 1], i);
            }
        }
        //根据位置设置弹出位置
        float add_1 = 0;
        float add_0 = 0;
        // Width is one candidate's step in cell units. With five or more candidates the pop-up is
        // raised one extra width and its horizontal span is capped at three widths, so at most
        // four fit per row.
        float width = 1.15f;
        if (y < PubData.CCOL - 2 && x < 2)
        {
            add_1 = candiatelen < 5 ? 0.45f : 0.45f + width;
            add_0 = 0.5f;
        }
        else if (y >= PubData.CCOL - 2 && x < 2)
        {
            add_1 = -1.65f;
            add_0 = 0.5f;
        }
        else if (y < PubData.CCOL - 2 && x >= PubData.CROW - 2)
        {
            add_1 = candiatelen < 5 ? 0.45f : 0.45f + width;
            // Near high x the pop-up extends back over the cell. Example: 3 candidates give add_0
            // = -(2 * 1.15) + 0.5 = -1.8.
            add_0 = candiatelen < 5 ? -(candiatelen - 1) * width + 0.5f : -3 * width + 0.5f;
        }
        else if (y >= PubData.CCOL - 2 && x >= PubData.CROW - 2)
        {
            add_1 = -1.65f;
            add_0 = candiatelen < 5 ? -(candiatelen - 1) * width + 0.5f : -3 * width + 0.5f;
        }
        else if (y >= PubData.CCOL - 2)
        {
            add_1 = -1.65f;
            // Away from the x edges the row is centred on the cell. Example: 3 candidates give
            // add_0 = 0.5 - 2 * 1.15 / 2 = -0.65.
            add_0 = 0.5f - (candiatelen < 5 ? candiatelen - 1 : 3) * width / 2;
        }
        else
        {
            add_1 = candiatelen < 5 ? 0.45f : 0.45f + width;
            add_0 = 0.5f - (candiatelen < 5 ? candiatelen - 1 : 3) * width / 2;
        }
        // Cell coordinates plus offsets become screen pixels using the PubData origin and cell
        // size, then a world position. The extra 1.1 cells in y keeps the pop-up off the cell
        // itself.
        transform.position = WorldFunction.ScreenPointToWorld(new Vector3(PubData.INITX + PubData.CWIDTH * (x + add_0), PubData.INITY + PubData.CHEIGHT * (y + 1.1f + add_1), 0));
        if (forgreenhorn)
        {
            // Only the first candidate is raised, and it is found by its clone name, so this works
            // only when the first offered tower is type 0.
            Transform tower = transform.Find("candidatetower_0(Clone)");
            SpriteRenderer spbody = tower.GetComponent<SpriteRenderer>();
            spbody.sortingLayerName = "popup1";
            for (int i = 0; i < 3; i++)
            {
                SpriteRenderer spsprite = tower.Find("price_" + i).GetComponent<SpriteRenderer>();
                spsprite.sortingLayerName = "popup1";
            }
        }
    }
    //设置位置
    public void setPosition(int y, int x)
    {
        this.x = x;
        this.y = y;
        // sounds stays null when sound is off, which is why every use of it checks Current.sound
        // first.
        if(Current.sound){
			sounds=GetComponents<AudioSource>();
		}
        if(Current.sound){
			sounds[1].Play();
		}
 
    }
    /// <summary>
    /// Passing false after Start moves the first candidate back to its normal layers; this finds
    /// the child by its clone name, so the prefab must be named "candidatetower_0".
    /// </summary>
    public void setForGreenhorn(bool isgreenhorn)
    {
        forgreenhorn = isgreenhorn;
        // Before Start the clones do not exist yet, and Start then leaves the normal layers.
        if (!isgreenhorn && candidates != null)
        {
            Transform tower = transform.Find("candidatetower_0(Clone)");
            SpriteRenderer spbody = tower.GetComponent<SpriteRenderer>();
            spbody.sortingLayerName = "updateandsell";
            for (int i = 0; i < 3; i++)
            {
                SpriteRenderer spsprite = tower.Find("price_" + i).GetComponent<SpriteRenderer>();
                spsprite.sortingLayerName = "buttonbackground";
            }
        }
    }
    /// <summary>
    /// Loads the prefab for towertype, spawns it at the position of placeholder slot index and
    /// records its Animator. The candidate's type is read again from the level row at index + 1,
    /// the same entry Start passed in.
    /// </summary>
    private Transform addCandidateTower(int towertype, int index)
    {
        GameObject obj = Resources.Load(PubData.TOWER_PREFAB + "candidatetower_" + towertype, typeof(GameObject)) as GameObject;
        GameObject go = (GameObject)Instantiate(obj, candidates[index].position, transform.rotation);
        GameFunction.addToParent(transform, go.transform);
        anims[index] = go.GetComponent<Animator>();
        TowerCandidate t = go.GetComponent<TowerCandidate>();
        t.setType(TowerData.TOWERS[Current.level][index + 1]);
        return go.transform;

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void hideCandidate()
    {
        // Only the first candiatelen animators exist; in the random case that is one.
        for (int i = 0; i < candiatelen; i++)
        {
            anims[i].SetBool("close", true);
        }
        if(Current.sound){
			sounds[0].Play();
		}
    }
}
