/*
 * Pop animates the attached Image upward at 300 units per second for one second, holding full
 * opacity for the first half and then fading linearly to zero, and finally destroys the whole
 * GameObject, so each toast is used once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Toast : MonoBehaviour {

	public void Pop(){
		StartCoroutine ( DoPop ());
	}

	IEnumerator DoPop(){
		Vector3 start = transform.localPosition;
		int distance = 300;
		float startTime = Time.time;
		Image img = gameObject.GetComponent<Image> ();
		while ( Time.time < startTime + 1) {
			float deltaTime = Time.time - startTime;
			transform.localPosition = new Vector3 (start.x, distance * deltaTime + start.y, start.z);
			// At 0.25 s this gives min(1, 1.5) = 1; at 0.75 s it gives 0.5.
			float alpha = Mathf.Min (1, (1 - deltaTime) * 2);
			img.color = new Color (1, 1, 1, alpha);
			yield return null;
		}
		Destroy (gameObject);
	}

}
