/*
 * Drives the example level only through Level.Command, with the same text commands as the console,
 * then checks components, Host.scene and printed output. Each test class derives from Play, and
 * xUnit makes a new instance for every test, so each test starts on a level just built by
 * Host.Start. Frame counts follow the stub's fixed 0.02 s step, so "run 50" is one second of play.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's level through its own command handler, built anew for each test.
/// </summary>
public abstract class Play {

	protected Play () {
		// Host.Start empties the scene, contacts, axes and tilt. It leaves Input.presses,
		// Input.touches and Screen.sleepTimeout as the last test left them.
		Host.Start(Level.Build);
	}

	// Runs the commands, one a line, and returns what they printed.
	protected static string Run (string commands) {
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var line in commands.Split('\n'))
			Level.Command(line);
		return output.ToString();
	}

	protected static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	/// <summary>
	/// Throws NullReferenceException when no scene object has the name, since Find then returns
	/// null.
	/// </summary>
	protected static T Get<T> (string name) where T : class {
		return Find(name).GetComponent<T>();
	}

	protected static JC_PlayerController Ball { get { return Get<JC_PlayerController>("Player"); } }
}

public class PlayerTests : Play {

	[Fact]
	public void RollPushesByAxesAndTiltWhileControlled () {
		Screen.sleepTimeout = 0;
		Run("tilt 0.5 -0.5\naxis Horizontal 1\naxis Vertical 1\nrun 10");
		// sleepTimeout is zeroed first because Host.Start does not reset it, so this proves a
		// script set it during these frames.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		var body = Get<Rigidbody>("Player");
		// 0.16 a step from the axis and 0.04 from the tilt; Vertical needs verticalControl.
		Assert.Equal(2f, body.velocity.x, 3);
		Assert.Equal(0f, body.velocity.z, 3);
		Ball.verticalControl = true;
		Run("run 10");
		// Worked: x gains 0.2 a step, reaching 4 after twenty frames; z gains only the axis's 0.16
		// a step over the last ten frames, giving 1.6.
		Assert.Equal(1.6f, body.velocity.z, 3);
		Ball.controlled = false;
		Run("run 10");
		// With control off, x stays at the 4 it had reached, so neither the axis nor the tilt
		// pushes any more.
		Assert.Equal(4f, body.velocity.x, 3);
	}

	[Fact]
	public void JumpByPressOrTouchAndLandingResetsTheCount () {
		Run("run\npress Jump\nrun 2");
		Assert.Equal(1, Ball.jumpCount);
		Assert.True(Get<Rigidbody>("Player").velocity.y > 5);
		Run("run 20\ntouch\nrun 2");
		Assert.Equal(2, Ball.jumpCount);
		// A new floor contact, delivered at the next frame's physics step, resets the count.
		Run("hit Player Floor\nrun");
		Assert.Equal(0, Ball.jumpCount);
	}

	[Fact]
	public void JumpsAreRefusedInsideTheDelayPastTheMaximumAndOffWalls () {
		Run("run\npress Jump\nrun 2\npress Jump\nrun 2");
		Assert.Equal(1, Ball.jumpCount);
		Run("run 20\npress Jump\nrun 20\npress Jump\nrun 2");
		Assert.Equal(2, Ball.jumpCount);
		// A contact whose normal is (1, 0, 0), a wall, leaves the count at 2.
		Run("hit Player Floor 1 0 0\nrun");
		Assert.Equal(2, Ball.jumpCount);
	}

	[Fact]
	public void CheckpointLightsGreenAndThePreviousWhite () {
		Run("run");
		Assert.Equal(Color.green, Get<Light>("Checkpoint1").color);
		Run("enter Player Checkpoint2\nrun");
		Assert.Equal(Color.white, Get<Light>("Checkpoint1").color);
		Assert.Equal(Color.green, Get<Light>("Checkpoint2").color);
	}

	[Fact]
	public void HitsTakeHealthAndDeathRespawnsAtTheCheckpoint () {
		// Two hits take health from 3 to 1. The clone exists because the spawners spawned on the
		// first frame.
		Run("run\nhit Player Spinner -1 0 0\nrun\nhit Player Enemy_1(Clone)\nrun");
		Assert.Equal(1, Ball.health);
		Run("enter Player Checkpoint2\nenter Player CameraStop\nenter Player OutOfBounds\nrun 10");
		var player = Find("Player").transform;
		Assert.True(Get<Rigidbody>("Player").isKinematic);
		Assert.True(player.localScale.x < 1);
		// 155 frames (3.1 s) after the fall, the ball is back at Checkpoint2's x of 20 with a life
		// gone and full health and size, and the camera follows again.
		Run("run 145");
		Assert.Equal(2, Ball.lives);
		Assert.Equal(3, Ball.health);
		Assert.Equal(20f, player.position.x, 0.5f);
		Assert.Equal(new Vector3(1, 1, 1), player.localScale);
		Assert.True(Get<FollowBall>("Camera").enabled);
	}

	[Fact]
	public void LastLifeReloadsTheLevel () {
		// Three falls with 160 frames each use up the lives without a reload; only the fourth fall
		// reloads.
		var output = Run("run\nhit Player OutOfBounds\nrun 160\nhit Player OutOfBounds\nrun 160\nhit Player OutOfBounds\nrun 160");
		Assert.Equal(0, Ball.lives);
		Assert.DoesNotContain("LoadLevel", output);
		Assert.Contains("LoadLevel 0", Run("hit Player OutOfBounds\nrun 160"));
	}

	[Fact]
	public void WinFloatsSpringsThePadAndWaitsForAPress () {
		Run("run\nenter Player WinPad\nrun");
		Assert.False(Ball.controlled);
		Assert.Equal(0, Get<Collider>("Player").material.bounciness);
		Run("run 75");
		Assert.False(Get<Rigidbody>("Player").useGravity);
		Assert.False(Get<FollowBall>("Camera").enabled);
		Assert.InRange(Find("WinPad").transform.position.y, -0.7f, -0.5f);
		var output = Run("run 60");
		Assert.True(Get<Rigidbody>("WinPad").isKinematic);
		Assert.True(Find("WinPad").transform.position.y > 1);
		Assert.True(Get<TextMesh>("You Win Text").color.a > 0);
		Assert.DoesNotContain("LoadLevel", output);
		Assert.Contains("LoadLevel Level_2", Run("press Fire1\nrun"));
	}

	[Fact]
	public void WinWithoutTextLoadsTheNextLevelAtOnce () {
		// Destroy queues removal for the end of the first frame of the run, so the text is gone
		// before the ball reaches the pad.
		UnityEngine.Object.Destroy(Find("You Win Text"));
		Assert.Contains("LoadLevel Level_2", Run("run\nenter Player WinPad\nrun 140"));
	}

	[Fact]
	public void EscapeLoadsTheMenuUntilTheBallHasWon () {
		// Escape counts because GetKeyDown compares the pressed word with the KeyCode's name.
		Assert.Contains("LoadLevel Menu_0", Run("run\npress Escape\nrun"));
		Assert.DoesNotContain("LoadLevel", Run("run\nenter Player WinPad\nrun\npress Escape\nrun"));
	}

	[Fact]
	public void CameraEasesTowardTheBallAndKeepsZoomBehind () {
		Run("axis Horizontal 1\nrun 100");
		Vector3 camera = Find("Camera").transform.position, ball = Find("Player").transform.position;
		// After 100 frames, the camera trails the ball by at least 1 in x yet has passed x 1, and
		// it keeps the zoom of 10 behind in z.
		Assert.InRange(camera.x, 1, ball.x - 1);
		Assert.Equal(ball.z - 10, camera.z, 0.2f);
	}
}

public class WorldTests : Play {

	[Fact]
	public void FloorKicksTheLeavingBallUp () {
		Run("run\npress Jump\nrun 2");
		// The jump's 6, less a step of gravity, and the floor's 10 as the ball lifts off.
		Assert.Equal(15.80f, Get<Rigidbody>("Player").velocity.y, 2);
	}

	[Fact]
	public void ZonesActOnThePlayer () {
		Run("run\nenter Player CameraStop\nenter Player ControlsStop\nenter Player LowCeiling\nrun");
		Assert.False(Get<FollowBall>("Camera").enabled);
		Assert.False(Ball.controlled);
		Assert.Equal(1, Ball.jumpCount);
		Assert.Contains("LoadLevel Menu_0", Run("enter Player MenuDoor\nrun"));
		Assert.Contains("Quit", Run("enter Player QuitDoor\nrun"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void ZonesLetOtherBodiesPass () {
		var output = Run("run\nenter Spinner CameraStop\nenter Spinner ControlsStop\nenter Spinner LowCeiling\n"
			+ "enter Spinner MenuDoor\nenter Spinner QuitDoor\nenter Spinner PlatformSwitch\nrun 2");
		Assert.True(Get<FollowBall>("Camera").enabled);
		Assert.True(Ball.controlled);
		Assert.Equal(0, Ball.jumpCount);
		// Nothing printed means no LoadLevel, no Quit and no exception from a script.
		Assert.Equal("", output);
		Assert.False(Get<MovingPlatform>("Platform").platformActive);
	}

	[Fact]
	public void SpawnersLineUpEnemiesOrTopUpOverTime () {
		Run("run");
		var spawner = Find("Spawner").transform;
		var enemies = Host.scene.FindAll(g => g.transform.parent == spawner);
		Assert.Equal(3, enemies.Count);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(new Vector3(5 + 2 * i, 1, 0), enemies[i].transform.position);
			// The bounds come from the minCapScaleFactor of 10 and maxCapScaleFactor of 20 set in
			// Build.
			Assert.InRange(enemies[i].GetComponent<Enemy_1>().captureScale, 10, 19);
		}
		var feeder = Find("Feeder").transform;
		Assert.Equal(0, feeder.childCount);
		Run("run 60");
		Assert.Equal(1, feeder.childCount);
		Run("run 120");
		Assert.Equal(2, feeder.childCount);
	}

	[Fact]
	public void FeederTopsUpAfterACapture () {
		// The Spawner is removed at the end of the first frame, after its Start has spawned, and
		// its clones go with it as children. After that, the only "Enemy_1(Clone)" left belongs to
		// the feeder.
		UnityEngine.Object.Destroy(Find("Spawner"));
		Run("run 120\nhit Player Enemy_1(Clone)\nrun");
		Assert.Equal(1, Find("Feeder").transform.childCount);
		Run("run 55");
		Assert.Equal(2, Find("Feeder").transform.childCount);
	}

	[Fact]
	public void Enemy1IsCapturedByThePlayer () {
		Run("run 2");
		var enemy = Find("Enemy_1(Clone)");
		Assert.Equal(Color.red, enemy.renderer.material.color);
		Run("hit Player Enemy_1(Clone)\nrun");
		var player = Find("Player").transform;
		Assert.Equal(1f / enemy.GetComponent<Enemy_1>().captureScale, enemy.transform.localScale.x);
		Assert.Same(player, enemy.transform.parent);
		Assert.Null(enemy.GetComponent<Collider>());
		Run("run 10");
		Assert.True(enemy.transform.position.x < 4.9f);
		Run("run 245");
		Assert.DoesNotContain(enemy, Host.scene);
		// After 256 frames the enemy is removed, and Remove clears its parent, leaving the player
		// with no children.
		Assert.Equal(0, player.childCount);
	}

	[Fact]
	public void Enemy2SpinsAndIsKnockedAway () {
		Run("run 50");
		var spinner = Find("Spinner");
		var body = spinner.GetComponent<Rigidbody>();
		Assert.Equal(Color.red, spinner.renderer.material.color);
		Assert.True(body.isKinematic);
		// A quarter turn about z in 50 frames at 90°/s.
		Assert.Equal(0.7071f, spinner.transform.rotation.z, 3);
		Run("hit Player Spinner -1 0 0\nrun");
		// The host hands each side the normal pointing toward it, so the Spinner gets (1, 0, 0)
		// and the ball (-1, 0, 0), matching the velocities asserted.
		Assert.Equal(1f, body.velocity.x, 3);
		Assert.Equal(-1f, Get<Rigidbody>("Player").velocity.x, 3);
		Assert.Null(spinner.GetComponent<Collider>());
		Run("run 10");
		Assert.True(body.velocity.y < 0);
		Run("run 245");
		Assert.DoesNotContain(spinner, Host.scene);
	}

	[Fact]
	public void HealthBarShrinksWithHealth () {
		Run("run");
		Assert.Equal(300, Get<GUITexture>("HealthBar").pixelInset.width);
		Run("hit Player Spinner\nrun");
		// One hit, taking health from 3 to 2, takes a third off the bar: 300 becomes 200.
		Assert.Equal(200, Get<GUITexture>("HealthBar").pixelInset.width, 3);
	}

	[Fact]
	public void LivesShowAsTurningCubes () {
		Run("run");
		var cubes = Get<HealthCubes>("Lives").cubes;
		Assert.Equal(3, Find("Lives").transform.childCount);
		for (int i = 0; i < 3; i++)
			Assert.Equal(new Vector3(0.3f * i, 0, 0), cubes[i].transform.position);
		// 2° a frame about y: a quarter turn in 45 frames.
		Run("run 45");
		Assert.Equal(0.7071f, cubes[0].transform.rotation.y, 3);
		Run("enter Player OutOfBounds\nrun 160");
		Assert.Equal(2, Find("Lives").transform.childCount);
	}

	[Fact]
	public void PlatformWaitsForItsSwitchThenMovesOneLeg () {
		Run("run 60");
		Assert.Equal(new Vector3(12, 0, 0), Find("Platform").transform.position);
		Run("enter Player PlatformSwitch\nrun 52");
		var position = Find("Platform").transform.position;
		// 52 frames after the switch, the platform has reached (17, 5, 0), its start plus the (5,
		// 5, 0) leg that the gizmo draws.
		Assert.Equal(17f, position.x, 0.01f);
		Assert.Equal(5f, position.y, 0.01f);
	}

	[Fact]
	public void PlatformStopsBackAtItsStartAfterOneRoundTrip () {
		Run("run\nenter Player PlatformSwitch\nrun 110");
		Assert.False(Get<MovingPlatform>("Platform").platformActive);
		Run("run 60");
		Assert.True(Find("Platform").transform.position == new Vector3(12, 0, 0));
	}

	[Fact]
	public void GizmosDrawAndFollowEdits () {
		var output = Run("edit");
		Assert.Contains("DrawLine (5.0, 1.0, 0.0) (7.0, 1.0, 0.0)", output);
		Assert.Contains("DrawLine (12.0, 0.0, 0.0) (17.0, 5.0, 0.0)", output);
		Assert.Contains("DrawWireCube (12.0, 0.0, 0.0) (1.0, 1.0, 1.0)", output);
		Find("Platform").transform.position = new Vector3(20, 0, 0);
		Get<MovingPlatform>("Platform").time = 0.5f;
		output = Run("edit");
		Assert.Contains("DrawLine (20.0, 0.0, 0.0) (25.0, 5.0, 0.0)", output);
		// Edit runs no frame, so the cube's point comes straight from time: 0.5 puts it halfway
		// from (20, 0, 0) to (25, 5, 0), at (22.5, 2.5, 0).
		Assert.Contains("DrawWireCube (22.5, 2.5, 0.0) (1.0, 1.0, 1.0)", output);
	}
}
