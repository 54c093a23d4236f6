// Stand-in for the Unity engine: objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool dead { get { return destroyed; } }

		// Unity's null: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.dead, bn = (object)b == null || b.dead;
			return an || bn ? an && bn : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (o != null) Host.doomed.Add(o); }
		public static void DontDestroyOnLoad(Object o) { GameObject g = o as GameObject ?? ((Component)o).gameObject; g.keep = true; }
		public static Object Instantiate(Object o) { return Host.Clone(o, null, null); }
		public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) { return Host.Clone(o, position, rotation); }
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in Host.Objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is T && c != null) return (T)(object)c;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, scene, keep;
		internal string res;	// the Resources path this prefab (or clone of it) came from
		internal int layer;	// 2 (Ignore Raycast): taps pass through its colliders
		internal int serial = ++Host.serials;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			this.scene = scene;
			tr = new RectTransform();
			tr.go = this;
			comps.Add(tr);
			if (scene) Host.all.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, whereas Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.par == null || tr.par.go.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			if (!scene) return;
			if (activeInHierarchy) Host.Awaken(this);
			else foreach (MonoBehaviour b in GetComponentsInTree<MonoBehaviour>()) b.StopAllCoroutines();
		}

		internal Component Get(Type t)
		{
			foreach (Component c in comps) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		// Placeholder rule: a missing concrete component is added blank.
		public T GetComponent<T>()
		{
			Component c = Get(typeof(T));
			// Unity's GetComponent gives null for a missing component; here the same call adds a
			// blank one for a concrete component type, so such calls come back with a component
			// instead of null.
			if (c == null && !typeof(T).IsAbstract && typeof(Component).IsAssignableFrom(typeof(T))) c = AddComponent(typeof(T));
			return c is T ? (T)(object)c : default(T);
		}
		public T[] GetComponents<T>() { return comps.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		internal List<T> GetComponentsInTree<T>()
		{
			List<T> l = GetComponents<T>().ToList();
			foreach (Transform k in tr.kids) l.AddRange(k.go.GetComponentsInTree<T>());
			return l;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			Host.Blank(c);
			comps.Add(c);
			if (scene && activeInHierarchy) Host.Awake(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null); }
		// As in Unity, an inactive object gets no messages; disabled scripts do.
		public void SendMessage(string method, object value)
		{
			if (activeInHierarchy) foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Host.Call(b, method, value);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		/// <summary>
		/// Where no Renderer exists, this adds a SpriteRenderer, while Unity's renderer property
		/// gives null.
		/// </summary>
		public Renderer renderer { get { return (Renderer)Get(typeof(Renderer)) ?? AddComponent<SpriteRenderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Finds an active scene object by name or path "a/b/c"; when none is found, makes blank ones along the path.
		public static GameObject Find(string path)
		{
			string[] seg = path.Trim('/').Split('/');
			foreach (GameObject g in Host.Objects)
			{
				if (!g.activeInHierarchy || g.name != seg[seg.Length - 1]) continue;
				Transform t = g.tr;
				int i = seg.Length - 2;
				for (; i >= 0 && t.par != null && t.par.go.name == seg[i]; i--) t = t.par;
				if (i < 0 && (!path.StartsWith("/") || t.par == null)) return g;
			}
			// Unity's GameObject.Find returns null when nothing matches; here an active root of
			// that name is reused or a new one is made, and the rest of the path is created
			// through Transform.Find.
			GameObject root = Host.Objects.FirstOrDefault(o => o.tr.par == null && o.name == seg[0] && o.activeInHierarchy) ?? new GameObject(seg[0]);
			return seg.Length == 1 ? root : root.tr.Find(string.Join("/", seg, 1, seg.Length - 1)).go;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal int id = ++Host.serials;
		internal override bool dead { get { return destroyed || go == null || go.destroyed; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public void SendMessage(string method) { go.SendMessage(method, null); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value, false), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Host.cos) if (c.owner == this && c.name == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Host.cos) if (c.owner == this) c.done = true; }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value.Unit(); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		internal Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value.Unit() : Quaternion.Inverse(par.rotation) * value.Unit(); }
		}
		internal Vector3 TransformPoint(Vector3 v)
		{
			Vector3 p = lp + lr * Vector3.Scale(ls, v);
			return par == null ? p : par.TransformPoint(p);
		}
		internal Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((par == null ? w : par.InverseTransformPoint(w)) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent { get { return par; } set { SetParent(value); } }
		// Keeps the world position, rotation and scale, as Unity's parent setter does.
		public void SetParent(Transform p)
		{
			Vector3 wp = position, s = lossyScale;
			Quaternion wr = rotation;
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			position = wp;
			rotation = wr;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			if (go.scene && go.activeInHierarchy) Host.Awaken(go);
		}
		public void Rotate(float x, float y, float z) { lr = (lr * Quaternion.Euler(x, y, z)).Unit(); }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		// Finds a child by name or path; when none is found, makes blank ones along the path.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string s in path.Split('/'))
			{
				Transform k = t.kids.FirstOrDefault(c => c.go.name == s && !c.dead);
				// Unity's Transform.Find returns null for a missing child; here a blank child is
				// made and linked to its parent directly, without SetParent's keeping of world
				// position and scale.
				if (k == null)
				{
					k = new GameObject(s, go.scene).tr;
					k.par = t;
					t.kids.Add(k);
				}
				t = k;
			}
			return t;
		}
	}

	// Every object's transform is a RectTransform, so `as RectTransform` always works.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
