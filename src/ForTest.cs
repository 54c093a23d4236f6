/*
 * Completes the level through AppCurrent.CompleteLevel with fixed arguments.
 */
using UnityEngine;

public class ForTest : MonoBehaviour {

	public void win(){
		AppCurrent.CompleteLevel (true, true, 1, true);
	}
}
