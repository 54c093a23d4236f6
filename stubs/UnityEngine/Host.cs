// Stand-in for the Unity engine: the host side (what Unity's player does): the frame loop, messages, cloning, physics, scenes, input and clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameSeconds = 0.02f;
		public static Action<string> SceneLoader;
		public static List<string> LoadedScenes = new List<string>();
		public static List<string> Log = new List<string>();
		public static bool EchoLog, QuitCalled;

		internal static int serials, frame;
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static string level;
		internal static AsyncOperation levelOp;
		static List<Tuple<GameObject, float, string>> timed = new List<Tuple<GameObject, float, string>>();
		static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Vector3? tap;
		static double clock;	// Time.time, summed without float drift
		static readonly object skip = new object();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Live scene objects (prefab templates are not in the scene).
		public static IEnumerable<GameObject> Objects { get { return all.Where(o => !o.destroyed).ToArray(); } }

		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameSeconds * Time.timeScale;
			Time.time = (float)(clock += (double)FrameSeconds * Time.timeScale);
			Input.down = Input.nextDown;
			Input.up = Input.nextUp;
			Input.nextDown = Input.nextUp = false;
			Input.keys = Input.nextKeys;
			Input.nextKeys = new List<KeyCode>();
			Each(null);
			// There is one FixedUpdate and physics step per frame, with deltaTime equal to the
			// frame step; Unity runs as many fixed steps as the elapsed time calls for, which may
			// be none or several.
			if (Time.deltaTime > 0)
			{
				Each("FixedUpdate");
				Physics();
			}
			if (tap != null)
			{
				GameObject g = Under(tap.Value);
				tap = null;
				if (g != null) Deliver(g);
			}
			Each(null);	// what the fixed step and the tap made starts before any Update, as in Unity
			Each("Update");
			foreach (Coroutine c in cos.ToArray())
			{
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.frame < frame && Ready(c) && !Step(c)) c.done = true;
			}
			cos.RemoveAll(c => c.done);
			foreach (Tuple<GameObject, float, string> t in timed.ToArray())
				if (t.Item2 <= Time.time + 1e-4f)
				{
					timed.Remove(t);
					if (t.Item1 != null) t.Item1.SendMessage(t.Item3);
				}
			while (doomed.Count > 0)
			{
				Object[] d = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in d) Kill(o);
			}
			all.RemoveAll(g => g.destroyed);
			if (level != null) Load();
			Input.down = Input.up = false;
			Input.keys.Clear();
		}

		public static void Run(float unscaledSeconds)
		{
			for (int n = (int)Math.Ceiling(unscaledSeconds / FrameSeconds - 1e-3); n > 0; n--) Frame();
		}

		// Destroys every object at once and clears the run's state; prefabs and persistentDataPath stay.
		public static void Reset()
		{
			foreach (GameObject g in all.ToArray()) if (g.transform.parent == null) Kill(g);
			all.Clear();
			doomed.Clear();
			cos.Clear();
			timed.Clear();
			touching.Clear();
			level = null;
			levelOp = null;
			tap = null;
			Time.time = Time.deltaTime = 0;
			clock = 0;
			Time.timeScale = 1;
			Input.mousePosition = Vector3.zero;
			Input.down = Input.up = Input.nextDown = Input.nextUp = false;
			Input.keys.Clear();
			Input.nextKeys.Clear();
			PlayerPrefs.DeleteAll();
			LoadedScenes.Clear();
			Application.loadedLevelName = "";
			QuitCalled = false;
			Log.Clear();
		}

		// Mouse position now; button down/up flags for the next frame only.
		public static void SetMouse(Vector3 screenPos, bool down, bool up)
		{
			Input.mousePosition = screenPos;
			Input.nextDown = down;
			Input.nextUp = up;
		}
		public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }
		public static void Send(GameObject go, string method, object arg = null) { go.SendMessage(method, arg); }

		// A press frame, then a release frame that clicks the object under the point (see Nearer).
		public static void Tap(Vector3 screenPos)
		{
			SetMouse(screenPos, true, false);
			Frame();
			SetMouse(screenPos, false, true);
			tap = screenPos;
			Frame();
		}
		/// <summary>
		/// Delivers to go directly, with no check that it has a collider or that anything covers
		/// it, which a real click in Unity would need.
		/// </summary>
		public static void Click(GameObject go, Vector3? screenPos = null)
		{
			Input.mousePosition = screenPos ?? Camera.main.WorldToScreenPoint(go.transform.position);
			Deliver(go);
		}
		// As the camera's ray sees them: the nearest (smallest z) first, then the smaller collider, then the newer.
		static bool Nearer(Collider2D c, Collider2D best)
		{
			float z = c.transform.position.z, bz = best.transform.position.z;
			return z != bz ? z < bz : c.area != best.area ? c.area < best.area : c.gameObject.serial > best.gameObject.serial;
		}
		static GameObject Under(Vector3 screenPos)
		{
			Vector2 w = Camera.main.ScreenToWorldPoint(screenPos);
			Collider2D best = null;
			foreach (Collider2D c in Colliders())
				if (c.gameObject.layer != 2 && c.Contains(w) && (best == null || Nearer(c, best))) best = c;
			return best == null ? null : best.gameObject;
		}
		// What ButtonEventListener hears, plus uGUI's Button and Toggle; nothing for an inactive object.
		static void Deliver(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			go.SendMessage("OnMouseUpAsButton");
			Button b = (Button)go.Get(typeof(Button));
			Toggle t = (Toggle)go.Get(typeof(Toggle));
			try
			{
				// Button and Toggle are reached here through the tapped object's collider, whereas
				// uGUI finds them through the EventSystem's raycasts on graphics.
				if (b != null && b.enabled) b.onClick.Invoke();
				if (t != null && t.enabled) t.isOn = !t.isOn;
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Write(string s)
		{
			Log.Add(s);
			if (EchoLog) Console.Error.WriteLine(s);
		}

		// Start (once), then the message, on every enabled script of active scene objects.
		static void Each(string message)
		{
			foreach (MonoBehaviour b in all.ToArray().SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>())
			{
				if (!Runs(b)) continue;
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
				if (message != null && Runs(b)) Call(b, message, null);
			}
		}
		static bool Runs(MonoBehaviour b) { return b != null && b.enabled && b.gameObject.scene && b.gameObject.activeInHierarchy; }

		// Unity messages by reflection: private methods too, with or without the argument as the method takes it.
		internal static object Call(MonoBehaviour b, string name, object arg, bool start = true)
		{
			MethodInfo m = Method(b.GetType(), name, arg != null);
			if (m == null) return null;
			object r = null;
			try
			{
				Type p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
				object a = p == null ? null : arg == null ? (p.IsValueType ? Activator.CreateInstance(p) : null) : p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
				r = m.Invoke(b, p == null ? null : new[] { a });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			if (start && r is IEnumerator) StartCoroutine(b, (IEnumerator)r, name);
			return r;
		}
		static MethodInfo Method(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + withArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(Declared).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod).ToArray();
				m = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
			}
			return methods[key] = m;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string name)
		{
			Coroutine c = new Coroutine { owner = b, name = name };
			if (e != null) c.stack.Push(e);
			if (Step(c)) cos.Add(c);
			else c.done = true;
			return c;
		}
		// Runs to the next yield; false once finished.
		static bool Step(Coroutine c)
		{
			c.frame = frame;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator e = c.stack.Peek();
				try
				{
					if (!e.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
				}
				catch (Exception x)
				{
					Debug.LogException(x);
					return false;
				}
				c.wait = e.Current;
				if (c.wait is IEnumerator)
				{
					c.stack.Push((IEnumerator)c.wait);
					continue;
				}
				c.until = c.wait is WaitForSeconds ? Time.time + ((WaitForSeconds)c.wait).seconds : 0;
				return true;
			}
			return false;
		}
		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return Time.time >= c.until - 1e-4f;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
			// Any other yielded value, null included, resumes on the next frame, so Unity's
			// end-of-frame and fixed-update waits are not told apart from a plain frame wait.
			return true;
		}

		// A manifest animation event: method is sent to go after seconds of game time.
		internal static void After(GameObject go, float seconds, string method)
		{
			timed.Add(Tuple.Create(go, Time.time + seconds, method));
		}

		internal static void Awaken(GameObject g)
		{
			if (!g.activeSelf) return;
			foreach (Component c in g.comps.ToArray()) Awake(c);
			foreach (Transform k in g.transform.kids.ToArray()) Awaken(k.gameObject);
		}
		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		// Destruction: children go too; OnDestroy on scripts that woke.
		internal static void Kill(Object o)
		{
			if (o.dead) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				// A Transform is never destroyed and nothing is logged; Unity refuses this with an
				// error.
				if (c is Transform) return;
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", null);
				return;
			}
			if (!g.scene) return;
			foreach (Transform k in g.transform.kids.ToArray()) Kill(k.gameObject);
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy", null);
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
		}

		// Application.LoadLevel: everything not kept goes, then the host sets the new scene up.
		static void Load()
		{
			string name = level;
			level = null;
			foreach (GameObject g in all.ToArray()) if (g.transform.parent == null && !g.keep) Kill(g);
			all.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = name;
			LoadedScenes.Add(name);
			if (levelOp != null) levelOp.isDone = true;
			levelOp = null;
			// The new scene's contents come only from SceneLoader; no scene file is read.
			if (SceneLoader != null) SceneLoader(name);
		}

		// Instantiate: clones the hierarchy with its components, copying what Unity serializes (public and
		// [SerializeField] fields), with references into the hierarchy pointed at the copies; then Awake.
		internal static Object Clone(Object o, Vector3? position, Quaternion? rotation)
		{
			GameObject src = o as GameObject ?? ((Component)o).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.lp = position ?? src.transform.position;
			root.transform.lr = rotation.HasValue ? rotation.Value.Unit() : src.transform.rotation;
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform))
				{
					for (Type t = p.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(Declared))
							if (Serialized(f))
							{
								object v = Value(f.GetValue(p.Key), map);
								if (v != skip) f.SetValue(p.Value, v);
							}
					Blank((Component)p.Value);
				}
			Manifest.Started(root);
			if (root.activeSelf) Awaken(root);
			return map[o];
		}
		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name) { self = s.self, res = s.res, tag = s.tag, layer = s.layer };
			Transform t = g.transform;
			t.lp = s.transform.lp;
			t.lr = s.transform.lr;
			t.ls = s.transform.ls;
			((RectTransform)t).sizeDelta = ((RectTransform)s.transform).sizeDelta;
			t.par = parent;
			if (parent != null) parent.kids.Add(t);
			map[s] = g;
			map[s.transform] = t;
			foreach (Component c in s.comps)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (Transform k in s.transform.kids) Copy(k.gameObject, t, map);
			return g;
		}
		static bool Serialized(FieldInfo f) { return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false); }
		/// <summary>
		/// Lists are copied one level deep while arrays are walked recursively; class instances
		/// that are not Objects, arrays or generic lists are left as the new component built them,
		/// where Unity would copy a [Serializable] class field by value.
		/// </summary>
		static object Value(object v, Dictionary<Object, Object> map)
		{
			Object m;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue((Object)v, out m) ? m : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					object e = Value(a.GetValue(i), map);
					if (e != skip) a.SetValue(e, i);
				}
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(e is Object && map.TryGetValue((Object)e, out m) ? m : e);
				return l;
			}
			return skip;	// delegates, events and other objects stay as the new component made them
		}
		// As Unity's serializer does, public events and arrays are never null.
		internal static void Blank(Component c)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (Serialized(f) && f.GetValue(c) == null)
					{
						if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
		}

		// Trigger physics: pairs of colliders that start or stop overlapping.
		static List<Collider2D> Colliders()
		{
			return all.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).Select(c => { c.Snap(); return c; }).ToList();
		}
		/// <summary>
		/// Every pair of enabled colliders on different objects is tested, and none needs a
		/// Rigidbody2D; Unity sends trigger messages only when at least one collider of the pair
		/// has a Rigidbody2D.
		/// </summary>
		static void Physics()
		{
			List<Collider2D> cs = Colliders();
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> enter = new List<Collider2D[]>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider2D a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || !Collider2D.Overlap(a, b)) continue;
					long k = a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
					now.Add(k);
					if (!touching.ContainsKey(k)) enter.Add(touching[k] = new[] { a, b });
				}
			foreach (KeyValuePair<long, Collider2D[]> p in touching.ToArray())
				if (!now.Contains(p.Key))
				{
					touching.Remove(p.Key);
					Collider2D a = p.Value[0], b = p.Value[1];
					if (a == null || b == null) continue;	// a destroyed collider leaves without a message
					a.gameObject.SendMessage("OnTriggerExit2D", b);
					b.gameObject.SendMessage("OnTriggerExit2D", a);
				}
			foreach (Collider2D[] p in enter)
			{
				p[0].gameObject.SendMessage("OnTriggerEnter2D", p[1]);
				p[1].gameObject.SendMessage("OnTriggerEnter2D", p[0]);
			}
		}
	}
}
