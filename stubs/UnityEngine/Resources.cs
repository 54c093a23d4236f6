// Stand-in for the Unity engine: Resources and assets; prefabs are blank templates filled from Resources/prefabs.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Texture2D : Object { }
	public class AudioClip : Object { }
	// A blank sprite is one 70 x 70 px cell.
	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 70, 70);
		public Texture2D texture = new Texture2D();
	}
	public struct LayerMask { }
	public struct RaycastHit2D { }

	// Assets the game does not ship here are blank: a prefab named after the path's last part, a sprite or clip named after the path.
	public static class Resources
	{
		static Dictionary<string, object> cache = new Dictionary<string, object>();

		public static Object Load(string path, Type type)
		{
			object o;
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out o)) return (Object)o;
			Object a;
			if (type == typeof(GameObject))
			{
				GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
				g.res = path;
				Manifest.Fill(g);
				a = g;
			}
			else
			{
				a = (Object)Activator.CreateInstance(type, true);
				a.name = path;
			}
			cache[key] = a;
			return a;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		// A sheet of 64 blank sprites named path_0 .. path_63.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			object o;
			string key = "[]" + typeof(T).Name + ":" + path;
			if (!cache.TryGetValue(key, out o))
				cache[key] = o = Enumerable.Range(0, 64).Select(i => { T t = (T)Activator.CreateInstance(typeof(T), true); t.name = path + "_" + i; return t; }).ToArray();
			return (T[])o;
		}
	}

	// The prefab manifest: see the header of src/Resources/prefabs.txt for the format.
	class Manifest
	{
		Regex glob;
		string child, verb;
		string[] args;
		static List<Manifest> rules;

		static List<Manifest> Rules
		{
			get
			{
				if (rules != null) return rules;
				rules = new List<Manifest>();
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", "prefabs.txt");
				if (!File.Exists(file)) return rules;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (w.Length < 2 || w[0].StartsWith("#")) continue;
					int i = w[1].StartsWith("@") ? 2 : 1;
					rules.Add(new Manifest { glob = Glob(w[0]), child = i == 2 ? w[1].Substring(1) : "", verb = w[i], args = w.Skip(i + 1).ToArray() });
				}
				return rules;
			}
		}
		internal static Regex Glob(string g) { return new Regex("^" + Regex.Escape(g).Replace("\\*", ".*").Replace("\\?", ".").Replace("\\[", "[") + "$"); }
		static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
		GameObject On(GameObject root) { return child == "" ? root : root.transform.Find(child).gameObject; }

		// Tags, components and colliders go on the template, so clones get them.
		internal static void Fill(GameObject prefab)
		{
			foreach (Manifest r in Rules.Where(r => r.glob.IsMatch(prefab.res)))
			{
				GameObject g = r.On(prefab);
				string[] a = r.args;
				switch (r.verb)
				{
					case "tag": g.tag = a[0]; break;
					case "layer": g.layer = int.Parse(a[0]); break;
					case "add": foreach (string t in a) g.AddComponent(Find(t)); break;
					case "box":
						BoxCollider2D b = g.AddComponent<BoxCollider2D>();
						b.size = new Vector2(F(a[0]), F(a[1]));
						if (a.Length > 3) b.center = new Vector2(F(a[2]), F(a[3]));
						break;
					case "circle":
						CircleCollider2D c = g.AddComponent<CircleCollider2D>();
						c.radius = F(a[0]);
						if (a.Length > 2) c.center = new Vector2(F(a[1]), F(a[2]));
						break;
					case "at": g.transform.localPosition = new Vector3(F(a[0]), F(a[1]), 0); break;
					case "set":
						string[] tf = a[0].Split('.');
						Component comp = g.GetComponents<Component>().FirstOrDefault(c => c.GetType() == Find(tf[0])) ?? g.AddComponent(Find(tf[0]));
						System.Reflection.FieldInfo fi = comp.GetType().GetField(tf[1]);
						fi.SetValue(comp, Convert.ChangeType(a[1], fi.FieldType, System.Globalization.CultureInfo.InvariantCulture));
						break;
					case "on": break;
					default: throw new FormatException("prefabs.txt: unknown word " + r.verb);
				}
			}
		}
		static Type Find(string name)
		{
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (string n in new[] { name, "UnityEngine." + name, "UnityEngine.UI." + name })
					if (asm.GetType(n) != null) return asm.GetType(n);
			throw new FormatException("prefabs.txt: no type " + name);
		}

		// "on start": when a clone of the prefab is made.
		internal static void Started(GameObject clone)
		{
			if (clone.res == null) return;
			foreach (Manifest r in Rules.Where(r => r.verb == "on" && r.args[0] == "start" && r.glob.IsMatch(clone.res)))
				Host.After(r.On(clone), F(r.args[1]), r.args[2]);
		}
		// TRIGGER#N: only the Nth time that trigger is set.
		static bool Fires(string rule, Animator an, string trigger)
		{
			string[] p = rule.Split('#');
			return Glob(p[0]).IsMatch(trigger) && (p.Length == 1 || an.triggers.Count(t => t == trigger) == int.Parse(p[1]));
		}
		// "on TRIGGER": after Animator.SetTrigger on the root or child the rule names.
		internal static void Trigger(Animator an, string trigger)
		{
			GameObject g = an.gameObject, o = g;
			string path = "";
			for (; g.res == null; g = g.transform.parent.gameObject)
			{
				if (g.transform.parent == null) return;
				path = path == "" ? g.name : g.name + "/" + path;
			}
			foreach (Manifest r in Rules.Where(r => r.verb == "on" && r.child == path && r.args[0] != "start" && r.glob.IsMatch(g.res) && Fires(r.args[0], an, trigger)))
				Host.After(o, F(r.args[1]), r.args[2]);
		}
	}
}
