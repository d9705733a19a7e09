// Stand-in for the engine: the scene's objects and components, only as far as the scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object {
	public string name { get; set; }

	public static void Destroy (Object o) {
		Destroy(o, 0);
	}

	public static void Destroy (Object o, float t) {
		Host.destroys.Add(Tuple.Create(o, Host.frame + (int)Math.Round(t / Time.deltaTime)));
	}

	// Copies an object with each of its components and their field values into the scene.
	public static Object Instantiate (Object original) {
		// Unlike Unity, this stub accepts only a GameObject (a component throws
		// InvalidCastException) and copies no children. It also clones components shallowly, so a
		// list or array field is shared between original and copy.
		var g = (GameObject)original;
		var copy = new GameObject(g.name + "(Clone)") { tag = g.tag, layer = g.layer };
		copy.transform.position = g.transform.position;
		copy.transform.rotation = g.transform.rotation;
		copy.transform.localScale = g.transform.localScale;
		foreach (Object c in g.components)
			copy.Add((Component)c.MemberwiseClone());
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; set; }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

	public T GetComponent<T> () where T : class {
		return gameObject.GetComponent<T>();
	}

	public Component GetComponent (string type) {
		return gameObject.GetComponent(type);
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
}

public class Camera : Behaviour {
}

public class GameObject : Object {
	public Transform transform;
	public string tag = "Untagged";
	public int layer;
	public List<Component> components = new List<Component>();
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Light light { get { return GetComponent<Light>(); } }

	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Host.scene.Add(this);
	}

	public T GetComponent<T> () where T : class {
		return components.OfType<T>().FirstOrDefault();
	}

	public Component GetComponent (string type) {
		return components.FirstOrDefault(c => c.GetType().Name == type);
	}

	public static GameObject Find (string name) {
		return Host.scene.FirstOrDefault(g => g.name == name);
	}

	// Adds what the type's RequireComponent names first, as the engine does.
	public T AddComponent<T> () where T : Component, new() {
		foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true)) {
			if (GetComponent(r.type.Name) == null)
				Add((Component)Activator.CreateInstance(r.type));
		}
		return (T)Add(new T());
	}

	internal Component Add (Component c) {
		c.gameObject = this;
		components.Add(c);
		return c;
	}
}

public class Transform : Component {
	public Vector3 position;
	public Quaternion rotation = new Quaternion { w = 1 };
	public Vector3 localScale = new Vector3(1, 1, 1);
	internal List<Transform> children = new List<Transform>();
	private Transform up;

	/// <summary>
	/// Unlike Unity, setting a parent only records the link: a child's position does not follow
	/// when the parent moves or turns.
	/// </summary>
	public Transform parent {
		get { return up; }
		set {
			if (up != null)
				up.children.Remove(this);
			up = value;
			if (up != null)
				up.children.Add(this);
		}
	}

	public int childCount { get { return children.Count; } }

	public void Rotate (float x, float y, float z) {
		rotation = Mul(rotation, Mul(Turn(y, Vector3.up), Mul(Turn(x, new Vector3(1, 0, 0)), Turn(z, Vector3.forward))));
	}

	public void Rotate (Vector3 angles) {
		Rotate(angles.x, angles.y, angles.z);
	}

	public void RotateAround (Vector3 point, Vector3 axis, float degrees) {
		var q = Turn(degrees, axis);
		var d = position - point;
		var p = Mul(Mul(q, new Quaternion { x = d.x, y = d.y, z = d.z }), new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w });
		position = point + new Vector3(p.x, p.y, p.z);
		rotation = Mul(q, rotation);
	}

	static Quaternion Turn (float degrees, Vector3 axis) {
		float h = degrees * MathF.PI / 360, s = MathF.Sin(h) / MathF.Sqrt(Vector3.Dot(axis, axis));
		return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = MathF.Cos(h) };
	}

	static Quaternion Mul (Quaternion a, Quaternion b) {
		return new Quaternion {
			x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z };
	}
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {
	public Type type;

	public RequireComponent (Type type) {
		this.type = type;
	}
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component {
	public Vector3 velocity;
	public bool isKinematic;
	public bool useGravity = true;

	public void AddForce (Vector3 force) {
		AddForce(force, ForceMode.Force);
	}

	// Mass 1: a force acts over one physics step, an impulse at once.
	public void AddForce (Vector3 force, ForceMode mode) {
		if (!isKinematic)
			velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime : force;
	}

	/// <summary>
	/// Unity moves the body during the next physics step; this stub sets the position at once.
	/// </summary>
	public void MovePosition (Vector3 position) {
		transform.position = position;
	}

	public void MoveRotation (Quaternion rotation) {
		transform.rotation = rotation;
	}
}

public struct PhysicMaterial {
	public float bounciness;
}

public class Collider : Component {
	public PhysicMaterial material;
}

public struct ContactPoint {
	public Vector3 normal;
}

public class Collision {
	public GameObject gameObject;
	public ContactPoint[] contacts;
	public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	public Transform transform { get { return gameObject.transform; } }
}

public struct Material {
	public Color color;
}

public class Renderer : Component {
	public Material material;
}

public class Light : Component {
	public Color color;
}

public class TextMesh : Component {
	public Color color;
}

public class GUITexture : Component {
	public Rect pixelInset;
}
