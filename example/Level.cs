/*
 * Builds one level of game objects and scripts, then drives it from console lines that set input,
 * queue contacts, run frames or print objects. Main hands Build to Host.Start, which keeps it and
 * runs it. The host runs it again on every level load, after emptying the scene, so Build must
 * make everything from nothing. Input commands only set Input's statics, which the next "run"
 * reads. A failing command prints its message and reading goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: builds one level in code with every script on it, and plays it from typed commands.
/// </summary>
public static class Level {

	static void Main () {
		Host.Start(Build);
		string line;
		// Reading stops at the end of input or once a script has called Application.Quit, which
		// sets Host.quit.
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	/// <summary>
	/// Host.Load does not clear Resources.prefabs, so each rebuild replaces the templates under the
	/// same paths.
	/// </summary>
	public static void Build () {
		var player = Make("Player", 0, 1, 0);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		// This assigns in place only because material is a field holding a struct; were it a
		// property, the line would not compile.
		player.GetComponent<Collider>().material.bounciness = 0.5f;
		var controller = player.AddComponent<JC_PlayerController>();

		var camera = Make("Camera", 0, 2, -10, false);
		var cam = camera.AddComponent<Camera>();
		var follow = camera.AddComponent<FollowBall>();
		follow.target = player.transform;
		follow.zoom = 10;

		var floor = Make("Floor");
		floor.layer = 8;
		floor.AddComponent<BouncyFloor>();
		Make("OutOfBounds", 0, -20, 0).tag = "OutOfBounds";
		var checkpoints = new[] { Make("Checkpoint1", 0, 1, 0), Make("Checkpoint2", 20, 1, 0) };
		foreach (var c in checkpoints) {
			c.tag = "Respawn";
			c.AddComponent<Light>();
		}

		var spawner = Make("Spawner", 5, 1, 0).AddComponent<EnemySpawner>();
		spawner.amount = 3;
		spawner.offset = new Vector3(2, 0, 0);
		spawner.minCapScaleFactor = 10;
		spawner.maxCapScaleFactor = 20;
		var feeder = Make("Feeder", 10, 1, 0).AddComponent<EnemySpawner>();
		feeder.continuous = true;
		feeder.amount = 2;
		feeder.delay = 1;
		// Prefab takes this object out of the scene before its components are added, so frames
		// never start it, and Object.Instantiate copies each of them, the gravity-free Rigidbody
		// included.
		var enemy = Prefab("Enemies/Enemy_1", "Enemy_1", true);
		enemy.tag = "Enemy_1";
		// Enemies float where they are spawned, for the ball to roll into.
		enemy.AddComponent<Rigidbody>().useGravity = false;
		enemy.AddComponent<Renderer>();
		enemy.AddComponent<Enemy_1>();
		var spinner = Make("Spinner", 8, 2, 0);
		spinner.tag = "Enemy_2";
		spinner.AddComponent<Rigidbody>();
		spinner.AddComponent<Renderer>();
		spinner.AddComponent<Enemy_2>();

		var platform = Make("Platform", 12, 0, 0);
		platform.AddComponent<Rigidbody>().isKinematic = true;
		var moving = platform.AddComponent<MovingPlatform>();
		moving.waits = true;
		Make("PlatformSwitch").AddComponent<MovingPlatformTrigger>().platform = moving;

		Make("LowCeiling").AddComponent<ReduceJumpOnEnter>();
		Make("CameraStop").AddComponent<DisableCameraFollowOnEnter>().cam = cam;
		Make("ControlsStop").AddComponent<DisableControlsOnEnter>();
		Make("MenuDoor").AddComponent<GotoLevelOnEnter>().level = "Menu_0";
		Make("QuitDoor").AddComponent<GotoLevelOnEnter>().level = "Quit";
		var pad = Make("WinPad", 30, 0, 0);
		pad.tag = "WinTrigger";
		pad.AddComponent<WinTrigger>().NextLevel = "Level_2";
		Make("You Win Text", solid: false).AddComponent<TextMesh>().color = new Color { r = 1, g = 1, b = 1 };

		var bar = Make("HealthBar", solid: false).AddComponent<GUITexture>();
		bar.pixelInset.width = 300;
		bar.gameObject.AddComponent<HealthBarGUI>().player = controller;
		Make("Lives", solid: false).AddComponent<HealthCubes>().player = controller;
		var cube = Prefab("World/HUD/HealthCube", "HealthCube", false);
		cube.AddComponent<Renderer>();
		cube.AddComponent<HealthCubeRotation>().rotation = new Vector3(0, 2, 0);

		// The ball starts resting on the floor, inside the first checkpoint.
		Host.Touch(player, floor, Vector3.up);
		// Both wait in the host's pending list until the first frame's physics step, which comes
		// after the scripts' Start calls.
		Host.Enter(player, checkpoints[0]);
	}

	/// <summary>
	/// The GameObject constructor adds each object to Host.scene. The host delivers a contact or
	/// trigger only when both objects are in the scene and carry a Collider.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, float z = 0, bool solid = true) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		if (solid)
			g.AddComponent<Collider>();
		return g;
	}

	// A prefab lives under its resource path, not in the scene.
	static GameObject Prefab (string path, string name, bool solid) {
		var g = Make(name, solid: solid);
		Host.scene.Remove(g);
		Resources.prefabs[path] = g;
		return g;
	}

	/// <summary>
	/// Worked example: "hit Player Spinner -1 0 0" has six words and uses the normal (-1, 0, 0);
	/// "hit Player Floor", or any hit with fewer than six words, uses up.
	/// </summary>
	public static void Command (string line) {
		var word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (word.Length > 0 ? word[0] : "") {
			case "":
				break;
			case "axis":
				Input.axes[word[1]] = Number(word[2]);
				break;
			case "press":
				Input.presses.Add(word[1]);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(word[1]), Number(word[2]), 0);
				break;
			case "touch":
				Input.touches.Add(new Touch { phase = TouchPhase.Began });
				break;
			case "hit":
				var normal = word.Length > 5 ? new Vector3(Number(word[3]), Number(word[4]), Number(word[5])) : Vector3.up;
				Host.Touch(Find(word[1]), Find(word[2]), normal);
				break;
			case "enter":
				Host.Enter(Find(word[1]), Find(word[2]));
				break;
			case "run":
				// With no count, one frame runs. A level load happens inside Host.Frame, so the
				// rest of the count plays the rebuilt level.
				for (int i = word.Length > 1 ? int.Parse(word[1]) : 1; i > 0 && !Host.quit; i--)
					Host.Frame();
				break;
			case "show":
				// Uses the whole rest of the line, so names with spaces such as "You Win Text"
				// work.
				Show(Find(line.Trim().Substring(4).Trim()));
				break;
			case "edit":
				// As the editor's scene view draws them, before play.
				foreach (var g in Host.scene.ToList()) {
					Host.Send(g, "OnDrawGizmos");
					Host.Send(g, "OnDrawGizmosSelected");
				}
				break;
			default:
				Console.WriteLine("unknown command: " + word[0]);
				break;
		}
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static GameObject Find (string name) {
		var g = GameObject.Find(name);
		if (g == null)
			throw new ArgumentException("no object named " + name);
		return g;
	}

	static void Show (GameObject g) {
		var t = g.transform;
		Console.WriteLine(g.name + ": position " + t.position + ", rotation " + t.rotation + ", scale " + t.localScale + ", children " + t.childCount);
		foreach (var c in g.components)
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields().Select(f => Field(f.Name, f.GetValue(c)))));
	}

	// A value of one field (a material, a rect) shows that field; a component, its object's name.
	static string Field (string name, object value) {
		// Worked examples: a Collider prints "material.bounciness = 0.5"; a Renderer's one-field
		// Material recurses to "material.color = RGBA(...)", because Color has four fields; a
		// Transform field prints its object's name; null prints nothing after "= ".
		var fields = value is ValueType ? value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance) : null;
		if (fields != null && fields.Length == 1)
			return Field(name + "." + fields[0].Name, fields[0].GetValue(value));
		if (value is Component)
			value = ((Component)value).gameObject.name;
		if (value is ICollection)
			value = ((ICollection)value).Count + " items";
		return name + " = " + Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
