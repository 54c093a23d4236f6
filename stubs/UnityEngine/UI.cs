// Stand-in for the Unity engine: uGUI (UnityEngine.UI) and UnityEngine.Events, without drawing or an event system.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
	}
	public class RawImage : Graphic { }
	public class Text : Graphic
	{
		public string text = "";
	}
	// A MonoBehaviour as in Unity, so the host can type into it with SendMessage("set_text", value).
	public class InputField : MonoBehaviour
	{
		string value = "";
		// Never null, as in Unity: no text is "".
		public string text { get { return value; } set { this.value = value ?? ""; } }
	}
	// Host.Click invokes onClick while the button is enabled.
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	// Host.Click flips isOn; a change invokes onValueChanged.
	public class Toggle : Behaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool on;
		public bool isOn
		{
			get { return on; }
			set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
		}
	}
	public class CanvasScaler : Behaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}
