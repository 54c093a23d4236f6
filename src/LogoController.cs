/*
 * Waits delayTime seconds, 5 by default, then loads the "UI" scene.
 */
using UnityEngine;
using System.Collections;

public class LogoController : MonoBehaviour {

    public float delayTime = 5;

	void Start () {
        StartCoroutine(NextScene());
	}

    IEnumerator NextScene() {
        yield return new WaitForSeconds(delayTime);
        Application.LoadLevel("UI");
    }
}
