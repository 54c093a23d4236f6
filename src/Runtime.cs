/*
 * Lazily created singleton that tracks which tower control is open: the active tower button, the
 * update and sell objects, whether a candidate picker is shown, the prop toggles and the single
 * priority Unit. UserInput registers itself in Start, and cancelCandidate calls back into it, so
 * registration has to come before any picker is cancelled.
 */
using UnityEngine;

public class Runtime {
	public static Runtime runtime=null;
	TowerButton towerButton = null;
	TowerUpdate towerUpdate = null;
	TowerSell towerSell = null;
	UserInput userInput=null;
	Candidates candidates = null;
    bool candidateBool = false;
	bool towerUpdateSell=false;
	bool candidate=false;
	bool buttons=false;
    bool propReducehp = false;
    bool propFreeze = false;
    Unit priorityUnit = null;
    private Runtime()
    {
    }
    public void setPropReduceHP(bool prop)
    {
        propReducehp = prop;
    }
    public bool getPropReduceHP()
    {
        return propReducehp;
    }
    public void setPropFreeze(bool prop)
    {
        propFreeze = prop;
    }
    public bool getPropFreeze()
    {
        return propFreeze;
    }
	/// <summary>
	/// Created on the first call and reused afterward; the private constructor makes this the only
	/// way to get an instance.
	/// </summary>
	public static Runtime getInstance(){
		if (runtime == null) {
			runtime = new Runtime();
		}
		return runtime;
	}

    public void SetPriorityUnit(Unit unit)
    {
        priorityUnit = unit;
    }

    public Unit GetPriorityUnit()
    {
        return priorityUnit;
    }

    public void setButton()
    {
        buttons = true;
    }
    public void closeButton()
    {
        buttons = false;
    }
    public bool getButton()
    {
        return buttons;
    }
    public void setUserInput(UserInput ui)
    {
        userInput = ui;
    }
    public UserInput getUserInput()
    {
        return userInput;
    }
    /// <summary>
    /// A new non-null button hides the previous one first. While candidate is false, the new button
    /// (possibly null) is stored, any open picker is closed and true is returned; otherwise it
    /// returns false.
    /// </summary>
    public bool setTower(TowerButton tb)
    {
        if (tb != null && towerButton != null)
        {
            //建塔按钮和升级塔按钮不能同时出现，点击一种时隐藏另一种
            towerButton.setInvisible();
        }
        if (!candidate)
        {
            towerButton = tb;
            cancelCandidate();
            return true;
        }
        return false;
    }
    public TowerButton getTower()
    {
        return towerButton;
    }
    public void setTowerUpdate(TowerUpdate tu)
    {
        towerUpdate = tu;
    }
    public TowerUpdate getTowerUpdate()
    {
        return towerUpdate;
    }
    public void setTowerSell(TowerSell ts)
    {
        towerSell = ts;
    }
    public TowerSell getTowerSell()
    {
        return towerSell;
    }
    public void setTowerUpdateOrSell(bool status)
    {
        towerUpdateSell = status;
    }
    public bool getTowerUpdateOrSell()
    {
        return towerUpdateSell;
    }
    public void setCandidate(Candidates c)
    {
        candidates = c;
        candidateBool = true;
    }
    public bool getCandidate()
    {
        return candidateBool;
    }
    /// <summary>
    /// Only acts when a picker is flagged, so repeated calls hide it just once.
    /// </summary>
    public void cancelCandidate()
    {
        if (candidateBool)
        {
            candidateBool = false;
            userInput.hideCandidate();
        }
        
    }
}
