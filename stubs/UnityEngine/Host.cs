// Stand-in for the engine: its services, and the host's part done plainly: the scene, the frame, a
// physics step without collision detection (the host says which bodies touch), prefabs and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Time {
	public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
}

public enum KeyCode { Escape }

public enum TouchPhase { Began }

public struct Touch {
	public TouchPhase phase;
}

public static class Input {
	// Set by the host: axes held at values, presses and touches for one frame, the phone's tilt.
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static HashSet<string> presses = new HashSet<string>();
	public static List<Touch> touches = new List<Touch>();
	public static Vector3 acceleration;

	public static int touchCount { get { return touches.Count; } }

	public static float GetAxis (string name) {
		float value;
		return presses.Contains(name) ? 1 : axes.TryGetValue(name, out value) ? value : 0;
	}

	public static bool GetButtonDown (string name) {
		return presses.Contains(name);
	}

	public static bool GetKeyDown (KeyCode key) {
		return presses.Contains(key.ToString());
	}

	public static Touch GetTouch (int index) {
		return touches[index];
	}
}

public static class Application {
	public static int loadedLevel;
	public static bool isPlaying, isEditor = true;

	public static void LoadLevel (string name) {
		Console.WriteLine("LoadLevel " + name);
		Host.load = true;
	}

	public static void LoadLevel (int index) {
		LoadLevel(index.ToString());
	}

	public static void Quit () {
		Console.WriteLine("Quit");
		Host.quit = true;
	}
}

public static class Debug {
	public static void Log (object message) {
		Console.WriteLine(message);
	}
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public static class Screen {
	public static int sleepTimeout;
}

public static class Resources {
	// The prefabs that the host registers under resource paths.
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static Object Load (string path) {
		GameObject prefab;
		return prefabs.TryGetValue(path, out prefab) ? prefab : null;
	}
}

public static class Gizmos {
	public static void DrawLine (Vector3 from, Vector3 to) {
		Console.WriteLine("DrawLine " + from + " " + to);
	}

	public static void DrawWireCube (Vector3 center, Vector3 size) {
		Console.WriteLine("DrawWireCube " + center + " " + size);
	}
}

public static class Host {
	public static List<GameObject> scene = new List<GameObject>();
	public static bool quit;
	internal static bool load;
	internal static int frame;
	internal static List<Tuple<Object, int>> destroys = new List<Tuple<Object, int>>();
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	static List<Contact> contacts = new List<Contact>(), pending = new List<Contact>();
	static Action level;

	class Contact {
		public GameObject a, b;
		public Vector3 normal;
		public bool trigger;
	}

	// Builds the level as the editor holds it, before play.
	public static void Start (Action build) {
		level = build;
		Application.isPlaying = quit = false;
		Load();
	}

	static void Load () {
		scene.Clear();
		started.Clear();
		contacts.Clear();
		pending.Clear();
		destroys.Clear();
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		level();
	}

	// A and B start touching, the normal pointing toward A.
	public static void Touch (GameObject a, GameObject b, Vector3 normal) {
		pending.Add(new Contact { a = a, b = b, normal = normal });
	}

	// A enters B's trigger.
	public static void Enter (GameObject a, GameObject b) {
		pending.Add(new Contact { a = a, b = b, trigger = true });
	}

	public static void Frame () {
		Application.isPlaying = true;
		var objects = scene.ToList();
		var behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		foreach (var b in behaviours)
			if (b.enabled && started.Add(b))
				Call(b, "Start");
		Each(behaviours, "FixedUpdate");
		Physics(objects);
		Each(behaviours, "Update");
		foreach (var d in destroys.Where(d => d.Item2 <= frame).ToList()) {
			destroys.Remove(d);
			Remove(d.Item1);
		}
		frame++;
		Input.presses.Clear();
		Input.touches.Clear();
		if (load) {
			load = false;
			Load();
		}
	}

	// Calls a message on each script of the object, found by name, as the engine does.
	public static void Send (GameObject g, string message, params object[] args) {
		foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
			Call(b, message, args);
	}

	static void Each (List<MonoBehaviour> behaviours, string message) {
		foreach (var b in behaviours.Where(b => b.enabled && started.Contains(b)))
			Call(b, message);
	}

	static void Call (MonoBehaviour b, string message, params object[] args) {
		var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try {
			method?.Invoke(b, args);
		} catch (TargetInvocationException e) {
			// The engine logs a script's exception and plays on.
			Console.WriteLine(e.InnerException);
		}
	}

	// Delivers what the host sent since the last step, then moves the bodies.
	static void Physics (List<GameObject> objects) {
		var sent = pending;
		pending = new List<Contact>();
		foreach (var c in sent.Where(c => Solid(c.a) && Solid(c.b))) {
			if (c.trigger) {
				Send(c.b, "OnTriggerEnter", c.a.GetComponent<Collider>());
				Send(c.a, "OnTriggerEnter", c.b.GetComponent<Collider>());
			} else {
				contacts.Add(c);
				Send(c.a, "OnCollisionEnter", Hit(c, c.a));
				Send(c.b, "OnCollisionEnter", Hit(c, c.b));
			}
		}
		contacts.RemoveAll(c => !Solid(c.a) || !Solid(c.b));
		foreach (var r in objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic)) {
			if (r.useGravity)
				r.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
			// While two bodies touch, neither moves into the other.
			foreach (var c in contacts.Where(c => c.a == r.gameObject || c.b == r.gameObject)) {
				var n = c.a == r.gameObject ? c.normal : -c.normal;
				r.velocity -= n * Math.Min(0, Vector3.Dot(r.velocity, n));
			}
			r.transform.position += r.velocity * Time.fixedDeltaTime;
		}
		foreach (var c in contacts.Where(c => Vector3.Dot(Velocity(c.a) - Velocity(c.b), c.normal) > 0).ToList()) {
			contacts.Remove(c);
			Send(c.a, "OnCollisionExit", Hit(c, c.a));
			Send(c.b, "OnCollisionExit", Hit(c, c.b));
		}
	}

	// The collision as the receiver sees it: the other body, the normal pointing toward the receiver.
	static Collision Hit (Contact c, GameObject to) {
		return new Collision { gameObject = to == c.a ? c.b : c.a, contacts = new[] { new ContactPoint { normal = to == c.a ? c.normal : -c.normal } } };
	}

	static Vector3 Velocity (GameObject g) {
		var r = g.GetComponent<Rigidbody>();
		return r == null || r.isKinematic ? Vector3.zero : r.velocity;
	}

	static bool Solid (GameObject g) {
		return scene.Contains(g) && g.GetComponent<Collider>() != null;
	}

	static void Remove (Object o) {
		var c = o as Component;
		if (c != null) {
			c.gameObject.components.Remove(c);
			return;
		}
		var g = (GameObject)o;
		g.transform.parent = null;
		foreach (var t in g.transform.children.ToList())
			Remove(t.gameObject);
		scene.Remove(g);
	}
}
