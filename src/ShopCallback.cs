using UnityEngine;

public class ShopCallback : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Reads propCounts[0..2], so the list must hold at least three entries.
	/// </summary>
	public void refresh(){
		Current.PROP_0 = AppModel.Get ().propCounts [0];
		Current.PROP_1 =AppModel.Get().propCounts[1];
		Current.PROP_2 =AppModel.Get().propCounts[2];
		GameInit.updateProps ();
	}

	public void close(){
		Current.popup = false;
	}
}
