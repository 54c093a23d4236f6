using UnityEngine;

public class EnterLabelCounter : MonoBehaviour {
	private int count;
	// Use this for initialization
	void Start () {
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void counter(){
		count++;
		// The object removes itself on the eighth counter() call.
		if(count == 8){
			Destroy(gameObject);
		}
	}
}
