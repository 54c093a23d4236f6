// Stand-in for the Unity engine: built-in components (colliders, rigidbody, renderers, animator, audio); no rendering, audio or physics engine.
using System.Collections.Generic;

namespace UnityEngine
{
	// Every collider is a trigger; sizes scale with the object's scale, rotation is ignored.
	public abstract class Collider2D : Behaviour
	{
		public Vector2 center;
		internal Vector2 at, half;	// world centre and half extents (zero for a circle), taken by Snap each step
		internal float r;
		internal abstract void Snap();
		internal Vector2 scale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal float area { get { return r > 0 ? Mathf.PI * r * r : 4 * half.x * half.y; } }
		internal bool Contains(Vector2 p) { return Gap(p, at, half) <= r; }
		internal static bool Overlap(Collider2D a, Collider2D b) { return Gap(b.at, a.at, a.half + b.half) < a.r + b.r + (a.r > 0 && b.r > 0 ? 0 : 1e-6f); }
		// Distance from p to the box around c with half extents h.
		static float Gap(Vector2 p, Vector2 c, Vector2 h)
		{
			return new Vector2(Mathf.Max(Mathf.Abs(p.x - c.x) - h.x, 0), Mathf.Max(Mathf.Abs(p.y - c.y) - h.y, 0)).magnitude;
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override void Snap()
		{
			Vector2 s = scale;
			at = transform.TransformPoint(center);
			half = new Vector2(size.x * s.x, size.y * s.y) / 2;
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override void Snap()
		{
			at = transform.TransformPoint(center);
			r = radius * Mathf.Max(scale.x, scale.y);
		}
	}
	public class Rigidbody2D : Component
	{
		public Vector2 position { get { return transform.position; } set { MovePosition(value); } }
		public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite = new Sprite();
		public Color color = Color.white;
	}
	public class ParticleSystem : Component { }
	public class Canvas : Behaviour { }

	// Keeps its parameters; `triggers` lists every SetTrigger in order. Triggers, and bools set true, start the manifest's animation events.
	public class Animator : Behaviour
	{
		public float speed = 1;
		public List<string> triggers = new List<string>();
		Dictionary<string, bool> values = new Dictionary<string, bool>();
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			values[name] = true;
			Manifest.Trigger(this, name);
		}
		public void ResetTrigger(string name) { values.Remove(name); }
		public void SetBool(string name, bool value) { values[name] = value; if (value) Manifest.Trigger(this, name); }
		public bool GetBool(string name) { bool v; return values.TryGetValue(name, out v) && v; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
}
