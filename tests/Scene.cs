/*
 * Gives the test classes a common base. Its constructor resets static engine state, time scale and
 * input, then builds the HUD. Its static helpers create ready-wired objects and step time in fixed
 * 1/60 s frames. Since that state is static, the assembly attribute makes tests run one at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh level on the engine stand-in for each test, with the HUD's Globals in it, as the game's
/// scene has.
/// </summary>
public abstract class Scene
{
	/// <summary>
	/// Fixed frame length; the tests' timing assertions are counted in these frames.
	/// </summary>
	protected const float Dt = 1f/60;
	protected readonly Globals globals;

	protected Scene()
	{
		// xUnit creates a new instance for each test, so this removes objects left by the previous
		// test before anything new is made.
		Engine.Clear();
		Time.timeScale = 1;
		Input.axes.Clear();
		Input.buttons.Clear();
		Input.mouseButtons[0] = false;
		globals = Make("Globals").AddComponent<Globals>();
		globals.ScoreText = Make("Score").AddComponent<Text>();
		globals.HealthText = Make("HP").AddComponent<Text>();
		globals.LivesText = Make("Lives").AddComponent<Text>();
	}

	/// <summary>
	/// The position defaults to the origin. Passing active false gives a template that
	/// FindObjectsOfType skips.
	/// </summary>
	protected static GameObject Make(string name, Vector3 position = default, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	protected static void Run(float seconds)
	{
		// Rounds the time to whole frames, so 0.1 s is 6 frames and 0.25 s is 15.
		for (int i = 0; i < Math.Round(seconds/Dt); i++)
		{
			Engine.Frame(Dt);
		}
	}

	protected static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	/// <summary>
	/// A trigger collider of radius 0.2 makes the bullet report overlaps without a physical
	/// collision response.
	/// </summary>
	protected static Bullet Shot(Bullet.BulletTeam team, float damage, Vector3 position, string name = "Bullet(Clone)", bool active = true)
	{
		var g = Make(name, position, active);
		g.AddComponent<Renderer>();
		var b = g.AddComponent<Bullet>();
		b.team = team;
		b.damage = damage;
		var c = g.AddComponent<CircleCollider2D>();
		c.radius = 0.2f;
		c.isTrigger = true;
		return b;
	}

	/// <summary>
	/// Callers pass active false to get a template for the director to copy.
	/// </summary>
	protected static HealthComponent Enemy(Vector3 position, bool active = true)
	{
		var g = Make("Enemy", position, active);
		g.AddComponent<Renderer>();
		var h = g.AddComponent<HealthComponent>();
		h.InitialHealth = 30;
		h.DmgOnRam = 40;
		g.AddComponent<SickEnemy>();
		g.AddComponent<CircleCollider2D>();
		g.AddComponent<Rigidbody2D>();
		return h;
	}

	/// <summary>
	/// The player's ship at the origin, as the game's scene holds it, with a camera and a director.
	/// </summary>
	protected static Player Ship()
	{
		Make("Camera").AddComponent<Camera>();
		var director = Make("Director").AddComponent<MrDirectorMan>();
		director.SpawnPatterns = new List<SpawnPatternStr>();
		director.WinPanel = Make("Win", active: false);
		var ship = Make("Player");
		// The ship is on layer 8 and its bullet template on layer 9, with collisions between those
		// layers turned off so the ship's own shots pass through it.
		ship.layer = 8;
		var player = ship.AddComponent<Player>();
		ship.AddComponent<HealthComponent>().Respawn = true;
		ship.AddComponent<Rigidbody2D>();
		ship.AddComponent<CircleCollider2D>();
		ship.AddComponent<AudioSource>();
		ship.AddComponent<Renderer>();
		player.MoveSpeed = 4;
		player.aimer = Make("Aimer");
		player.aimer.transform.parent = ship.transform;
		player.aimer.AddComponent<MeshFilter>();
		player.aimer.AddComponent<BestBulletEver>().segments = 4;
		// The template has the enemy team and no damage, yet the fire test expects fired copies to
		// have team Player and damage 10, so firing must set both.
		player.bullet = Shot(Bullet.BulletTeam.Enemy, 0, Vector3.zero, "Player Bullet", false).gameObject;
		player.bullet.layer = 9;
		Physics2D.IgnoreLayerCollision(8, 9);
		var wave = Make("ShockWave", active: false);
		wave.AddComponent<ShockWave>();
		wave.AddComponent<GenerateCircleMesh>();
		wave.AddComponent<MeshFilter>();
		wave.AddComponent<CircleCollider2D>().radius = 0;
		wave.AddComponent<Rigidbody2D>();
		player.ShockWave = wave;
		player.LosePanel = Make("Lose", active: false);
		return player;
	}

	/// <summary>
	/// A bullet's heading in whole degrees, counter-clockwise from up.
	/// </summary>
	protected static int Heading(Bullet b)
	{
		var up = b.transform.up;
		// Atan2(−x, y) gives −180..180 counter-clockwise from up. Adding 360 and taking the
		// remainder maps that to 0..359, so a bullet facing +x gives −90, which becomes 270.
		return ((int)Math.Round(Mathf.Atan2(-up.x, up.y)*Mathf.Rad2Deg) + 360)%360;
	}
}
