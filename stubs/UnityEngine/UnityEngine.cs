// A plain stand-in for the Unity engine, which is not here: only the members that the game's
// scripts call, plus Engine, the frame loop that Unity runs itself and has no public call for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Destruction waits for the end of a frame, or for the delay in scaled time.
		public static void Destroy(Object obj, float t = 0) => Engine.later.Add((Engine.clock + t, obj.Remove));

		internal virtual void Remove() { }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Engine.scene.Add(this);
		}

		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A method the script lacks is skipped silently, where Unity by default logs an error when
		/// nothing receives the message; the message here also reaches inactive objects, which
		/// Unity does not send to.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value);
		}

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
		internal override void Remove() => Engine.scene.Remove(this);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Collider collider => gameObject.collider;
		public Animation animation => gameObject.animation;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal override void Remove() => gameObject.components.Remove(this);
	}

	public class Transform : Component
	{
		Vector3 local, forward = new Vector3(0, 0, 1);
		Transform up;

		public Vector3 position
		{
			// A parent only adds its position here; Unity also applies the parent's rotation and
			// scale.
			get => up == null ? local : up.position + local;
			set => local = up == null ? value : value - up.position;
		}

		public Transform parent
		{
			get => up;
			set { var p = position; up = value; position = p; }
		}

		public void LookAt(Transform target) => forward = (target.position - position) * (1 / Vector3.Distance(target.position, position));

		// Moves in the frame of the facing: z forward, x to its right, y up.
		public void Translate(float x, float y, float z)
		{
			var f = forward;
			var r = new Vector3(f.z, 0, -f.x) * (1 / MathF.Sqrt(f.x * f.x + f.z * f.z));
			var u = new Vector3(f.y * r.z, f.z * r.x - f.x * r.z, -f.y * r.x);
			position = position + r * x + u * y + f * z;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs to the first yield at once; a WaitForSeconds resumes it that much later in scaled time.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Only a WaitForSeconds yield brings the routine back; yielding null or anything else
			// ends it here, while Unity resumes it in the next frame.
			if (routine.MoveNext() && routine.Current is WaitForSeconds w)
				Engine.later.Add((Engine.clock + w.seconds, () => StartCoroutine(routine)));
			return new Coroutine();
		}

		public static void print(object message) => Console.WriteLine(message);
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object { }

	// Nothing is heard: a source only keeps whether it plays. A disabled source does not start.
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = enabled;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
	}

	public enum WrapMode { Once, Loop, ClampForever }

	public enum PlayMode { StopAll }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1;
	}

	// Nothing is drawn: an animation only keeps its states and which one plays.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new();
		string playing;

		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void Play(string animation, PlayMode mode = PlayMode.StopAll) => playing = animation;
		public void CrossFade(string animation) => playing = animation;
		public bool IsPlaying(string name) => playing == name;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static float Distance(Vector3 a, Vector3 b)
		{
			var d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Physics
	{
		// Measured from each object's position; colliders have no size here.
		public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.scene
			.Where(o => o.activeSelf && Vector3.Distance(o.transform.position, position) <= radius)
			.SelectMany(o => o.components.OfType<Collider>()).ToArray();
	}

	public static class Engine
	{
		internal static List<GameObject> scene = new();
		internal static List<(double due, Action act)> later = new();
		internal static double clock;

		// One frame: Start before a script's first Update, then Update, then what falls due.
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			var scripts = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var name in new[] { "Start", "Update" })
				foreach (var b in scripts.Where(b => b.enabled && b.gameObject.activeSelf && b.started == (name == "Update")))
				{
					b.started = true;
					Call(b, name);
				}
			var due = later.Where(l => l.due <= clock).ToList();
			later.RemoveAll(due.Contains);
			due.ForEach(l => l.act());
		}

		public static void Reset()
		{
			scene.Clear();
			later.Clear();
			clock = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}

		internal static void Call(MonoBehaviour b, string name, object value = null)
		{
			var m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
