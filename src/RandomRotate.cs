/*
 * Gives each instance a fixed random z rotation between minAngle and maxAngle once, in Awake.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour {
	public	float minAngle;
	public	float maxAngle;

	void Awake(){
		RectTransform me = GetComponent<RectTransform> ();
		float angle = Random.Range (minAngle, maxAngle);
		me.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));
	}
}
