// The host's part, as Unity's scene and project settings would do it: builds level 0 on the engine
// stand-in, presses Start, plays 90 s with fire held, then presses Restart.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level by hand and drives the frames itself; the only output is the seconds, the HUD
/// texts and the panel messages.
/// </summary>
static class Program
{
	const int PlayerLayer = 8, PlayerBullets = 9, Enemies = 10, EnemyBullets = 11;
	static StartGameButton menu;
	static GameObject winPanel, losePanel;
	static Text score, hp, lives;

	static void Main()
	{
		// The ship never collides with its own shots, and enemies never collide with theirs.
		Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerBullets);
		Physics2D.IgnoreLayerCollision(Enemies, EnemyBullets);
		// LoadLevel(0) runs Build. RestartGame loads level 0 again, and because Build reassigns
		// menu and the other statics, they then point at the rebuilt scene.
		Application.levels[0] = Build;
		Application.LoadLevel(0);
		// One frame lets the new objects start. After it the menu holds time frozen (timeScale 0)
		// until StartGame.
		Engine.Frame(1f/60);
		menu.StartGame();
		// Fire stays held for the whole run, and the mouse never moves, so the aim is fixed.
		Input.mouseButtons[0] = true;
		Input.mousePosition = new Vector3(640, 600, 0);
		bool won = false, lost = false;
		// 5400 frames of 1/60 s make 90 s. The last wave starts at 65 s on the director's clock,
		// which stops while the boss lives.
		for (int f = 1; f <= 90*60; f++)
		{
			Engine.Frame(1f/60);
			if (f%60 == 0)
			{
				Console.WriteLine($"{f/60,2} s  {score.text}  {hp.text}  {lives.text}");
			}
			// Each flag latches, so each panel is reported only on the first frame it shows.
			if (!won && (won = winPanel.activeSelf))
			{
				Console.WriteLine("The win panel shows.");
			}
			if (!lost && (lost = losePanel.activeSelf))
			{
				Console.WriteLine("The lose panel shows.");
			}
		}
		// A frame must pass before the reload takes effect and menu points at the rebuilt one.
		menu.RestartGame();
		Engine.Frame(1f/60);
		Console.WriteLine($"Restart: the menu is back ({menu.gameObject.activeSelf}) and time is frozen (timeScale {Time.timeScale}).");
	}

	static void Build()
	{
		// A half-height of 11.25 makes the view 22.5 units tall. Centred at y 11.25, it spans y 0
		// to 22.5.
		Make("Camera").AddComponent<Camera>().orthographicSize = 11.25f;
		Camera.main.transform.position = new Vector3(20, 11.25f, -10);
		var globals = Make("Globals").AddComponent<Globals>();
		globals.ScoreText = score = Make("Score").AddComponent<Text>();
		globals.HealthText = hp = Make("HP").AddComponent<Text>();
		globals.LivesText = lives = Make("Lives").AddComponent<Text>();
		menu = Make("Menu").AddComponent<StartGameButton>();
		// StartGame hides UIToDisable, so the menu hides itself.
		menu.UIToDisable = menu.gameObject;
		// The panels start hidden. The director shows the win panel and the ship shows the lose
		// panel.
		winPanel = Make("Win Panel", 0, false);
		losePanel = Make("Lose Panel", 0, false);

		// The templates (explosion, shots, shock wave, enemies) are built inactive, so they never
		// update or collide themselves.
		var explosion = Make("Explosion", 0, false);
		explosion.AddComponent<ParticleSystem>();
		var playerBullet = Shot("Player Bullet", PlayerBullets, Bullet.BulletTeam.Player, 18);
		var enemyBullet = Shot("Enemy Bullet", EnemyBullets, Bullet.BulletTeam.Enemy, 6);
		var shockWave = Make("ShockWave", 0, false);
		shockWave.AddComponent<ShockWave>();
		shockWave.AddComponent<GenerateCircleMesh>();
		shockWave.AddComponent<MeshFilter>();
		shockWave.AddComponent<Renderer>();
		// The wave starts with no reach. ShockWave sets this radius to its size as it grows.
		shockWave.AddComponent<CircleCollider2D>().radius = 0;
		shockWave.AddComponent<Rigidbody2D>();

		var ship = Make("Player", PlayerLayer);
		ship.transform.position = new Vector3(20, 5, 0);
		var player = ship.AddComponent<Player>();
		var health = ship.AddComponent<HealthComponent>();
		// With Respawn set, a lost life brings the ship back after a pause instead of removing it.
		health.Respawn = true;
		health.ExplosionPrefab = explosion;
		ship.AddComponent<Rigidbody2D>();
		ship.AddComponent<CircleCollider2D>();
		ship.AddComponent<AudioSource>();
		ship.AddComponent<Renderer>();
		player.MoveSpeed = 8;
		player.bullet = playerBullet;
		player.ShockWave = shockWave;
		player.LosePanel = losePanel;
		player.aimer = Make("Aimer", PlayerLayer);
		player.aimer.transform.parent = ship.transform;
		Band(player.aimer, 8, 40, 1.2f, 0.9f);
		// Keep this name: a player bullet named "Laser" survives its hits, as the enemy tests
		// check, so the beam is never used up.
		var laser = Make("Laser", PlayerBullets);
		laser.transform.parent = player.aimer.transform;
		laser.transform.localPosition = new Vector3(0, 12, 0);
		var beam = laser.AddComponent<Bullet>();
		beam.team = Bullet.BulletTeam.Player;
		beam.damage = 5;
		Band(laser, 2, 2, 14, 1);
		laser.AddComponent<Laser>();
		var beamCollider = laser.AddComponent<CircleCollider2D>();
		beamCollider.radius = 1;
		beamCollider.isTrigger = true;
		var floor = Make("Floor");
		floor.AddComponent<SpriteRenderer>();
		var tile = floor.AddComponent<Tile>();
		tile.gfx = new Sprite();
		tile.Make();

		var drone = Enemy("Drone", explosion, enemyBullet);
		var path = drone.AddComponent<LerpPosMovement>();
		// These are offsets from where the drone spawns, because LerpPosMovement is relative
		// unless Relative is turned off.
		path.positions = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, -6, 0), new Vector3(24, -6, 0), new Vector3(24, 12, 0) };
		path.speed = 0.1f;
		drone.AddComponent<ShootAtPoint>().shots = new List<ShootData>
		{
			new ShootData { startTime = 1, pattern = ShootData.ShootPatternE.FireBulletsAtPlayer, amount = 3, angle = 30, shotDelay = 0.2f },
			new ShootData { startTime = 2, pattern = ShootData.ShootPatternE.FireBulletCircle, amount = 8 },
		};
		var swayer = Enemy("Swayer", explosion, enemyBullet);
		var sine = swayer.AddComponent<SineMovement>();
		sine.speed = 3;
		sine.SineHeight = 1;
		sine.Angle = -90;
		swayer.AddComponent<TimedShootPattern>().shots = new List<ShootData>
		{
			new ShootData { startTime = 1, pattern = ShootData.ShootPatternE.SlowFireSpin, amount = 8, shotDelay = 0.1f },
			new ShootData { startTime = 3, pattern = ShootData.ShootPatternE.FireArcAtPlayer, amount = 5, angle = 60, repeats = 2, repeatTime = 1 },
		};
		var chaser = Enemy("Chaser", explosion, enemyBullet);
		chaser.AddComponent<FlyAtPlayerMovement>().speed = 300;
		var rainbow = chaser.AddComponent<SetColorComponent>();
		rainbow.Rainbow = true;
		rainbow.H2S = true;
		var curver = Enemy("Curver", explosion, enemyBullet);
		curver.AddComponent<BezierMovement>().movement = new Bezier { duration = 8, points = new List<Vector3> { new Vector3(-2, 20, 0), new Vector3(20, 0, 0), new Vector3(42, 20, 0), new Vector3(45, 30, 0) } };
		var lurker = Enemy("Lurker", explosion, enemyBullet);
		lurker.AddComponent<MovementPatternTowardsPlayer>();
		var boss = Enemy("Boss", explosion, enemyBullet);
		boss.AddComponent<Boss>();
		// Enemy already added a HealthComponent; this raises its health from 30 to 600.
		var bossHealth = boss.GetComponent<HealthComponent>();
		bossHealth.InitialHealth = 600;
		bossHealth.Score = 5000;
		boss.GetComponent<CircleCollider2D>().radius = 2;
		boss.AddComponent<TimedShootPattern>().shots = new List<ShootData>
		{
			new ShootData { startTime = 1, pattern = ShootData.ShootPatternE.SlowFireSpinx4, amount = 12, shotDelay = 0.15f, repeats = 6, repeatTime = 3 },
			new ShootData { startTime = 2, pattern = ShootData.ShootPatternE.FireBulletsAtPlayer, amount = 4, angle = 40, shotDelay = 0.3f, repeats = 5, repeatTime = 3 },
		};

		var director = Make("Director").AddComponent<MrDirectorMan>();
		director.WinPanel = winPanel;
		// Waves run by startTime, not list order. The boss wave waits for its kill: the director's
		// clock stops until the boss dies, so the waves at 55 and 65 s come later in real time by
		// however long the fight lasts.
		director.SpawnPatterns = new List<SpawnPatternStr>
		{
			Wave(1, drone, 4, new Vector3(8, 24, 0), new Vector3(4, 0, 0), 0.5f),
			Wave(8, swayer, 3, new Vector3(14, 24, 0), new Vector3(6, 0, 0), 1),
			Wave(18, chaser, 2, new Vector3(5, 22, 0), new Vector3(30, 0, 0), 0),
			Wave(28, curver, 3, Vector3.zero, Vector3.zero, 1.5f),
			Wave(35, lurker, 3, new Vector3(12, 15, 0), new Vector3(8, 0, 0), 0),
			Wave(45, boss, 1, new Vector3(20, 18, 0), Vector3.zero, 0, true),
			Wave(55, drone, 4, new Vector3(8, 24, 0), new Vector3(4, 0, 0), 0.5f),
			Wave(65, swayer, 3, new Vector3(14, 24, 0), new Vector3(6, 0, 0), 1),
		};
	}

	static GameObject Make(string name, int layer = 0, bool active = true)
	{
		var g = new GameObject(name) { layer = layer };
		g.SetActive(active);
		return g;
	}

	static GameObject Shot(string name, int layer, Bullet.BulletTeam team, float speed)
	{
		var g = Make(name, layer, false);
		var b = g.AddComponent<Bullet>();
		b.team = team;
		b.sSpeed = speed;
		// At 10 per hit, three hits kill a 30-health enemy.
		b.damage = 10;
		var c = g.AddComponent<CircleCollider2D>();
		c.radius = 0.2f;
		c.isTrigger = true;
		g.AddComponent<Renderer>();
		return g;
	}

	static void Band(GameObject g, int segments, float angle, float front, float back)
	{
		var b = g.AddComponent<BestBulletEver>();
		b.segments = segments;
		b.frontAngle = b.backAngle = angle;
		b.frontDist = front;
		b.backDist = back;
		g.AddComponent<MeshFilter>();
		g.AddComponent<Renderer>();
	}

	static GameObject Enemy(string name, GameObject explosion, GameObject bullet)
	{
		// Inactive template; the director spawns its copies.
		var g = Make(name, Enemies, false);
		g.AddComponent<Renderer>();
		var h = g.AddComponent<HealthComponent>();
		h.InitialHealth = 30;
		// This is what a ram costs the player's health, and the ram destroys the rammer.
		h.DmgOnRam = 40;
		h.ExplosionPrefab = explosion;
		g.AddComponent<SickEnemy>().AwesomeBulletPrefabThatsSuperCoolAndStuff = bullet;
		g.AddComponent<CircleCollider2D>().radius = 0.6f;
		g.AddComponent<Rigidbody2D>();
		return g;
	}

	static SpawnPatternStr Wave(float start, GameObject prefab, int amount, Vector3 position, Vector3 offset, float delay, bool waitForDed = false)
	{
		// Spawn i of n (counting from 1) takes the colour at i/n. Four drones get 0.25, 0.5, 0.75
		// and 1, and a lone boss gets the blue end.
		var color = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0.3f, 0.2f), 0), new GradientColorKey(new Color(0.2f, 0.5f, 1), 1) } };
		// The k-th spawn (counting from 0) stands at position + k·offset, spawnDelay apart. For
		// example, drones appear at x 8, 12, 16 and 20, 0.5 s between them.
		var spawn = new SpawnData { prefab = prefab, amount = amount, position = position, positionOffset = offset, spawnDelay = delay, color = color };
		return new SpawnPatternStr { startTime = start, waitForDed = waitForDed, pattern = new EnemyPattern { Spawns = new List<SpawnData> { spawn } } };
	}
}
