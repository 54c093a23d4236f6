/*
 * Destroys its object deletTime seconds of scaled game time after Start.
 */
using UnityEngine;

public class BulletEffectDelet:MonoBehaviour
{
	public float deletTime;
	float startTime;
	
	void Start () {
		startTime = Time.time;
	}
	
	
	void Update () {
		if (Time.time - startTime >= deletTime) {
			Destroy(gameObject);
		}
	}
}
