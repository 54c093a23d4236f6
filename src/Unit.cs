using UnityEngine;

public class Unit : MonoBehaviour
{
    public bool isAbleAttacked;
	private bool isPriority;
    /// <summary>
    /// Keeps at most one priority unit. Setting true first clears the previous unit, when it is
    /// another, through its own setter, then records this one.
    /// </summary>
    public bool IsPriority
	{
		get
		{
			return isPriority;
		}
		set
		{
		    var oldValue = isPriority;
            isPriority = value;
            attacknow.SetActive(isPriority);
            if (isPriority)
            {
                Unit oldUnit = Runtime.getInstance().GetPriorityUnit();
                if (oldUnit != null && oldUnit != this)
                {
                    oldUnit.IsPriority = false;
                }
                Runtime.getInstance().SetPriorityUnit(this);
            }
            else if(oldValue == true)
            {
                Runtime.getInstance().SetPriorityUnit(null);
            }
            if (priorityAction != null)
            {
                priorityAction(isPriority);
            }
		}
	}
    /// <summary>
    /// Changes the flag, marker and callback but leaves Runtime's record untouched.
    /// </summary>
    public void SetPriorityValue(bool priority)
    {
        isPriority = priority;
        attacknow.SetActive(isPriority);
        if (priorityAction != null)
        {
            priorityAction(isPriority);
        }
    }
	public System.Action<bool> priorityAction;
	
	private GameObject attacknow;
	// Use this for initialization
	void Start () {
		attacknow = transform.Find ("attacknow").gameObject;
		attacknow.SetActive (false);
	}
}
