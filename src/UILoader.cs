/*
 * Swaps UI screens under root: Start loads the screen named by the static sceneName, and Load can
 * be called later to switch. LoadAsync shows the loading panel for Level, destroys all children of
 * root once a screen has been loaded, waits a frame (plus 0.1 s for Level), instantiates the
 * matching prefab, waits another frame, then switches cameras and parents the new screen under
 * root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoader : MonoBehaviour {
	/// <summary>
	/// Set before this scene starts to choose the first screen.
	/// </summary>
	public static SceneEnum sceneName = SceneEnum.Main;
	public GameObject mainScene;
	public GameObject themeScene;
	public GameObject levelScene;
	public Transform root;
	public GameObject pCamera;
	public GameObject oCamera;
	public GameObject loading;
	GameObject currentScene;


	// Use this for initialization
	void Start () {
		Load(sceneName);
	}

	public void Load(SceneEnum scene){
		StartCoroutine (LoadAsync (scene));
	}

	IEnumerator LoadAsync(SceneEnum scene){

		if (scene == SceneEnum.Level) {
			loading.SetActive(true);
		}

		// On the first load currentScene is null, so children already under root are kept.
		if (currentScene != null) {
			List<Transform> children=new List<Transform>();
			foreach (Transform child in root) {
				children.Add(child);
			}
			foreach (Transform child in children) {
				Destroy(child.gameObject);
			}
		}

		if (scene == SceneEnum.Level) {
			yield return null;

			yield return new WaitForSeconds(0.1f);
		} else {
			// Destroy takes effect at the end of the frame, so waiting lets the old screen go
			// before the new one is built.
			yield return null;
		}
		switch (scene) {
			case SceneEnum.Main:currentScene=Instantiate(mainScene) as GameObject;break;
			case SceneEnum.Theme:currentScene=Instantiate(themeScene) as GameObject;break;
			case SceneEnum.Level:currentScene=Instantiate(levelScene) as GameObject;break;
		}
		yield return null;

		// oCamera is used only for Main; pCamera for every other screen.
		pCamera.SetActive (scene != SceneEnum.Main);
		oCamera.SetActive (scene == SceneEnum.Main);

		currentScene.transform.SetParent (root);

		if (scene == SceneEnum.Level) {
			loading.SetActive(false);
		}
	}

}
