// Stand-in for the Unity engine, which cannot be had here: only what the game's scripts call, plus
// what the example needs to build a scene in code, step its frames and play the level menu's part.
// It draws nothing and has no physics; a NavMeshAgent walks a straight line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Application
	{
		public static string loadedLevelName;
	}

	/// <summary>Keeps the saved values in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key ?? "", out var value) ? (int)value : defaultValue;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static string GetString(string key, string defaultValue) => saved.TryGetValue(key, out var value) ? (string)value : defaultValue;
		public static void SetString(string key, string value) => saved[key] = value;
	}

	/// <summary>The scene and the frame loop: the engine's part that the example drives.</summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invocations = new List<Invocation>();

		/// <summary>Empties the scene, as loading a new one does; PlayerPrefs stay.</summary>
		public static void NewScene()
		{
			objects.Clear();
			invocations.Clear();
			Time.time = 0;
		}

		/// <summary>One frame: Awake and OnEnable for what the scene load has not woken yet, Start,
		/// Update, then the invocations that fall due as time moves on by deltaTime.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (var component in Live().Where(c => !c.awoken)) component.Wake();
			foreach (var behaviour in Live().OfType<Behaviour>().Where(b => b.enabled && !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (var behaviour in Live().OfType<Behaviour>().Where(b => b.enabled)) Send(behaviour, "Update");
			Time.time += deltaTime;
			for (Invocation due; (due = invocations.Where(i => i.due <= Time.time).OrderBy(i => i.due).FirstOrDefault()) != null;)
			{
				if (due.repeat > 0) due.due += due.repeat;
				else invocations.Remove(due);
				Send(due.target, due.method);
			}
		}

		internal static Component[] Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();

		/// <summary>Calls a message method, private as the scripts write them, found by name.</summary>
		internal static bool Send(Component component, string method)
		{
			var found = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			found?.Invoke(component, null);
			return found != null;
		}
	}

	public class Object
	{
		/// <summary>Clones a prefab with its children and components; fields that point into the
		/// prefab point into the clone, which comes live at once.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var clones = new Dictionary<object, object>();
			var clone = original.Copy(clones, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var component in clones.Values.OfType<Component>())
				foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (field.GetValue(component) is object value && clones.TryGetValue(value, out var cloned)) field.SetValue(component, cloned);
			clone.Enable();
			return clone;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		/// <summary>A prefab and its children never run in the scene; Instantiate makes live clones.</summary>
		public bool isPrefab;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Animation animation => GetComponent<Animation>();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Awake and OnEnable come with the next frame, once the caller has set the fields.</summary>
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy) Enable();
		}

		public void SendMessage(string methodName)
		{
			if (!components.Any(c => Engine.Send(c, methodName)))
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Awake (once) and OnEnable for this object and its children as they come live.</summary>
		internal void Enable()
		{
			foreach (var component in Engine.Live().Where(c => c.transform.IsChildOf(transform))) component.Wake();
		}

		internal GameObject Copy(Dictionary<object, object> clones, Transform parent)
		{
			var copy = (GameObject)MemberwiseClone();
			clones[this] = copy;
			copy.isPrefab = false;
			copy.transform = (Transform)(clones[transform] = transform.Copy(copy));
			copy.transform.parent = parent;
			copy.components = components.Select(c => (Component)(clones[c] = c.Copy(copy))).ToList();
			Engine.objects.Add(copy);
			foreach (var child in Engine.objects.Where(o => o.transform.parent == transform).ToList()) child.Copy(clones, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if (!(this is Behaviour behaviour) || behaviour.enabled) Engine.Send(this, "OnEnable");
		}

		internal Component Copy(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public bool IsChildOf(Transform other)
		{
			for (var t = this; t != null; t = t.parent) if (t == other) return true;
			return false;
		}

		/// <summary>Turns to face the point: a turn about y, then a tilt about x.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			double yaw = Math.Atan2(d.x, d.z) / 2, pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
			rotation = new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
				(float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invocations.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });

		public void CancelInvoke(string methodName) => Engine.invocations.RemoveAll(i => i.target == this && i.method == methodName);

		public static void print(object message) => Console.WriteLine(message);
	}

	/// <summary>A new destination's path is ready a frame after it is set; until then the agent
	/// stands and remainingDistance still measures the old path.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed;
		Vector3 target, oldTarget;
		float askedAt = -1;
		public Vector3 destination { get => target; set { oldTarget = target; target = value; askedAt = Time.time; } }
		public bool pathPending => Time.time <= askedAt;
		public float remainingDistance => ((pathPending ? oldTarget : target) - transform.position).magnitude;

		void Update()
		{
			if (pathPending) return;
			var way = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
		}
	}

	public class Animator : Behaviour { }

	public class Animation : Behaviour
	{
		/// <summary>The clip last played, for the example and the tests to read.</summary>
		public string lastPlayed;
		public void Play(string animation) => lastPlayed = animation;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	}
}
