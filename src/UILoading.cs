/*
 * Loads the scene named by the static SceneName asynchronously, updating a percentage label each
 * frame, e.g. progress 0.45 shows 45%, and clears SceneName when done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UILoading : MonoBehaviour {
	public Text progressLabel;


	public static string SceneName;

	// Use this for initialization
	void Start () {
		StartCoroutine (LoadScene ());
	}
	
	IEnumerator LoadScene(){

		progressLabel.text = "0%";
		AsyncOperation op=Application.LoadLevelAsync (SceneName);
		while (!op.isDone) {
			progressLabel.text=(int)(op.progress*100)+"%";
			yield return null;
		}
		SceneName=null;
	}
}
