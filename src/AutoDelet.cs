using UnityEngine;

public class AutoDelet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void destroy(){
		Destroy (gameObject);
	}
	/// <summary>
	/// Destroying the parent removes this object with it.
	/// </summary>
	public void destroyParent(){
		Destroy (transform.parent.gameObject);
	}
}
