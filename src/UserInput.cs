/*
 * Turns taps on the tower background into building actions. ClickBg first closes an open tower
 * button or update/sell state through Runtime; only when neither is open does it convert the tap
 * to standard coordinates and open a picker. An empty cell gets a click marker and a Candidates
 * picker registered with Runtime, a tower cell is ignored, and any other cell shows a "forbidden"
 * marker. setTower and setRandomAnimation then act on the cell remembered from that tap, charging
 * money and spawning prefabs under the "towers" object; built towers go into the static towers
 * list.
 */
using UnityEngine;
using System.Collections.Generic;


public class UserInput : MonoBehaviour {
	public static readonly int MESSAGE_CELL=1;
	public static readonly int MESSAGE_TOWER_BODY=2;
	public static readonly int MESSAGE_TOWER_UPDATE=3;
	public static readonly int MESSAGE_TOWER_SELL=4;
	GameObject bg;
	Transform clickbg;
	Animator click;
	Candidates candidates;
	int[] cell;
	[HideInInspector]
	public static List<GameObject> towers=new List<GameObject>();
	GreenHorn greenhorn;
	int candiatelen=1;
	// Use this for initialization
	void Start () {
		bg = GameObject.Find("towers");
		clickbg=GameObject.Find ("towers").transform;
		// Registers with Runtime so that its cancelCandidate can reach hideCandidate.
		Runtime.getInstance ().setUserInput (this);
		ButtonEventListener.GetLister(gameObject).OnClick = ClickBg;
		greenhorn = GameObject.Find ("xinshou").GetComponent<GreenHorn> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void ClickBg(GameObject obj)
	{
		if(Current.popup){
			return;
		}
        if (Runtime.getInstance().getTower() != null)
        {	//当前有个塔的按钮触发了
            Runtime.getInstance().getTower().setInvisible();
            Runtime.getInstance().setTower(null);
        }
        else if (Runtime.getInstance().getTowerUpdateOrSell())
        {
            Runtime.getInstance().setTowerUpdateOrSell(false);
        }
        else
        {
            Vector3 v = WorldFunction.ScreenPointToStandardV3(Input.mousePosition);
            v = WorldFunction.StandardV3WithOffset(v);
            showcandidate(v.x, v.y);
		}
	}
    public void hideCandidate(){
		if (click != null) {
			click.SetBool("close",true);
			candidates.hideCandidate();
		}
	}

    void showcandidate(float x, float y)
    {
		//当已经有个其它网格被选中，当前候选框已经出现，需要把老的消失。
		//当点击其它地方时取消候选塔
		if (click != null) {
			// A tap while a marker exists only closes the picker and does not open a new one.
			hideCandidate();
            //这里是要隐藏已经出现的候选框
            return;
		}
        cell = GameFunction.getCurrentCell(x, y);
        if (cell != null)
        {
            int type = Current.cells[cell[0]][cell[1]];
            int t = PubData.getType(type);
            if (t == PubData.CELL_TYPE_TOWER)
            {
				//已经有个塔
            }
            else if (t == PubData.CELL_EMPTY)
            {
                click = addPrefab("click", clickbg.transform, cell[0], cell[1]).GetComponent<Animator>();
				click.SetBool ("close", false);
				// The picker sits at the cell's minimum corner, not at its centre the way
				// addPrefab places things.
				candidates = addCandidateTower(clickbg,PubData.INITX+PubData.CWIDTH*cell[1],PubData.INITY+PubData.CHEIGHT*cell[0]);
                candidates.setPosition(cell[0], cell[1]);
                Runtime.getInstance().setCandidate(candidates);
            }
            else
            {
                addPrefab("forbidden", clickbg, cell[0], cell[1]);
            }
        }	
    }
    public void setRandomTower(int y, int x)
    {
        int distance = TowerData.TOWERS[Current.level].Length;
        // Random.Range with ints excludes its max, so entry 0 is never chosen: a length of 4 picks
        // index 1, 2 or 3.
        int towertype = TowerData.TOWERS[Current.level][Random.Range(1, distance)];
        Current.cells[y][x] = (PubData.CELL_TOWER / 10 + towertype) * 10;
        GameObject tower = addPrefab("tower_" + towertype, bg.transform, y, x);
        TowerButton script = tower.GetComponent<TowerButton>();
        script.setid(y, x);
        script.setType(towertype);
        towers.Add(tower);
    }
    public void setRandomAnimation()
    {
        hideCandidate();
        // Uses the cell stored by the last showcandidate call, so a picker must have been opened
        // first.
        int x = cell[1];
        int y = cell[0];
        Current.money -= TowerType.TOWER_RANDOM_PRICE;
        GameInit.updateMoney();
        GameObject randomObj = addPrefab("tower_random", bg.transform, y, x);
        TowerRandom script = randomObj.GetComponent<TowerRandom>();
        script.setxy(y, x);        
    }
	public void setTower(int towertype){
		hideCandidate();
		int x=cell[1];
		int y=cell[0];
		Current.money -= TowerType.TOWERS [towertype] [0] [0];
		GameInit.updateMoney ();
		// Integer division drops the last digit of CELL_TOWER before the type is added, then the
		// result is shifted back: a CELL_TOWER of 100 with type 2 gives (10 + 2) * 10 = 120.
		Current.cells [y] [x] = (PubData.CELL_TOWER / 10 + towertype) * 10;
		GameObject tower=addPrefab("tower_"+towertype,bg.transform,y,x);
		TowerButton script=tower.GetComponent<TowerButton>();
		script.setid(y,x);
		script.setType(towertype);
		towers.Add (tower);
	}
	public static void reset(){
		foreach (GameObject obj in towers) {
			Destroy(obj);
		}
		towers.Clear ();
	}
	GameObject addPrefab(string pre,Transform p,int y,int x){
		GameObject prefab=Resources.Load(PubData.TOWER_PREFAB+pre , typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate (prefab, WorldFunction.ScreenPointToWorld(new Vector3(PubData.INITX+PubData.CWIDTH/2+PubData.CWIDTH*x,PubData.INITY+PubData.CHEIGHT/2+PubData.CHEIGHT*y,0)), transform.rotation) as GameObject;
		GameFunction.addToParent (p, obj.transform);
		return obj;
	}
	Candidates addCandidateTower(Transform p,float x,float y){
		GameObject prefab=Resources.Load(PubData.TOWER_PREFAB+"candidates" , typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate (prefab, WorldFunction.ScreenPointToWorld(new Vector3(x,y,0)), transform.rotation) as GameObject;
		GameFunction.addToParent (p, obj.transform);
		return obj.GetComponent<Candidates> ();
	}
}
