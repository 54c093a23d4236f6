/*
 * Loads SceneView on both win and fail; the star count is ignored.
 */
using UnityEngine;

public class TestGameController : MonoBehaviour {

	public void OnWin(int star){
		Application.LoadLevel ("SceneView");

	}

	public void OnFail(){
		Application.LoadLevel ("SceneView");
	}
}
