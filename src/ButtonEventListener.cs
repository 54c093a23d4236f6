using UnityEngine;

/// <summary>
/// Click listener for sprite objects with a collider: the object's OnClick is called with it when
/// the object is clicked.
/// </summary>
public class ButtonEventListener : MonoBehaviour {
	public delegate void ButtonEvent(GameObject go);
	public ButtonEvent OnClick;

	/// <summary>
	/// Returns the listener on go, adding one when it has none.
	/// </summary>
	public static ButtonEventListener GetLister(GameObject go){
		ButtonEventListener listener = go.GetComponent<ButtonEventListener>();
		if(listener == null){
			listener = go.AddComponent<ButtonEventListener>();
		}
		return listener;
	}

	void OnMouseUpAsButton(){
		if(OnClick != null){
			OnClick(gameObject);
		}
	}
}
