/*
 * Drives whole game flows frame by frame through the engine loop and checks what they leave
 * behind: the menu and time scale, the ship's movement, aim and fire rate, the HUD text, death and
 * respawn, and the director's spawn schedule. Each test builds its objects with the Scene helpers,
 * then alternates Engine.Frame or Run with assertions. Because of that, every timing assertion
 * depends on how many 1/60 s frames have passed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Scene
{
	/// <summary>
	/// Assigned by the level builder each time level 0 loads. After a restart it points at the new
	/// menu, while the test keeps the old one in a local.
	/// </summary>
	static StartGameButton menu;

	[Fact]
	public void MenuFreezesTimeStartsAndRestartsFrozen()
	{
		// The assertions after RestartGame expect this builder to have run again, giving a fresh
		// menu.
		Application.levels[0] = () =>
		{
			menu = Make("Menu").AddComponent<StartGameButton>();
			menu.UIToDisable = menu.gameObject;
		};
		Application.LoadLevel(0);
		Engine.Frame(Dt);
		Assert.Equal(0, Time.timeScale);
		var first = menu;
		first.StartGame();
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		first.RestartGame();
		Engine.Frame(Dt);
		// A destroyed Unity object compares as false, so this checks that the reload removed the
		// old menu.
		Assert.False(first);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ShipMovesAimsAtTheMouseAndFiresAtMostOncePerDelay()
	{
		var player = Ship();
		Input.axes["Horizontal"] = 1;
		// The assertion on aimer.transform.up expects this screen point to map to the ship's
		// right.
		Input.mousePosition = new Vector3(1280, 360, 0);
		Input.mouseButtons[0] = true;
		Engine.Frame(Dt);
		// MoveSpeed 4 times a Horizontal axis of 1 gives an x velocity of 4.
		Assert.Equal(4, player.rigidbody2D.velocity.x);
		Near(1, player.aimer.transform.up.x);
		var shot = Assert.Single(Object.FindObjectsOfType<Bullet>());
		Assert.Equal(Bullet.BulletTeam.Player, shot.team);
		Assert.Equal(10, shot.damage);
		// Heading counts counter-clockwise from up, so 270 means the bullet faces +x, the same way
		// as the aimer.
		Assert.Equal(270, Heading(shot));
		Near(0, shot.transform.position.x);
		Assert.True(player.aimer.GetComponent<BestBulletEver>().distGain > 0);
		// The first shot is fired on frame 1. This adds 6 frames (frame 7) and the next Run adds 9
		// (frame 16), so the fire delay must end after frame 7 but by frame 16.
		Run(0.1f);
		Assert.Single(Object.FindObjectsOfType<Bullet>());
		Run(0.15f);
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
	}

	[Fact]
	public void HudShowsScoreTruncatedHealthAndLives()
	{
		Engine.Frame(Dt);
		globals.Score = 250;
		globals.Health = 0.756f;
		globals.Lives = 2;
		Engine.Frame(Dt);
		Assert.Equal("Score: 250", globals.ScoreText.text);
		// 0.756 shows as 75 rather than 76, so the percentage is expected to be truncated, not
		// rounded.
		Assert.Equal("HP: 75%", globals.HealthText.text);
		Assert.Equal("Lives: 2", globals.LivesText.text);
	}

	[Fact]
	public void ShipHitDiesRespawnsInvulnerableAndLosesWithNoLivesLeft()
	{
		var player = Ship();
		var health = player.GetComponent<HealthComponent>();
		Engine.Frame(Dt);
		// 30 damage leaving 0.7 means the ship is expected to start with 100 health.
		var shot = Shot(Bullet.BulletTeam.Enemy, 30, Vector3.zero);
		Engine.Frame(Dt);
		Assert.False(shot);
		Near(0.7f, health.HealthPercent);
		Shot(Bullet.BulletTeam.Enemy, 100, Vector3.zero);
		Engine.Frame(Dt);
		Assert.False(player.gameObject.activeSelf);
		Assert.Equal(2, player.lives);
		Assert.Equal(100, globals.Score);
		Assert.Equal(1, MrDirectorMan.MrMan.paused);
		Assert.Single(Object.FindObjectsOfType<ShockWave>());
		// Respawn is expected between 4.9 and 5.1 seconds (294 to 306 frames) after death. The
		// invulnerability it brings must end within 5 more seconds.
		Run(4.9f);
		Assert.False(player.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(player.gameObject.activeSelf);
		Assert.True(health.isInv);
		Assert.Equal(1, health.HealthPercent);
		Assert.Equal(0, MrDirectorMan.MrMan.paused);
		Run(5);
		Assert.False(health.isInv);
		player.lives = 0;
		// With no lives left, a single explosion is expected to stop time and show the lose panel
		// at once, with no frame in between.
		health.Explode();
		Assert.Equal(0, Time.timeScale);
		Assert.True(player.LosePanel.activeSelf);
	}

	[Fact]
	public void DirectorSpawnsWavesInOrderAlongTheGradientHoldsForTheBossAndWins()
	{
		var grunt = Enemy(Vector3.zero, false).gameObject;
		var boss = Enemy(Vector3.zero, false).gameObject;
		boss.AddComponent<Boss>();
		var director = Make("Director").AddComponent<MrDirectorMan>();
		director.WinPanel = Make("Win", active: false);
		var black = new GradientColorKey(Color.black, 0);
		var white = new GradientColorKey(Color.white, 1);
		// Three grunts 0.5 s apart, starting at x 1 and stepping by 2, coloured along a
		// black-to-white gradient.
		var grunts = new SpawnData { prefab = grunt, amount = 3, position = new Vector3(1, 2, 0), positionOffset = new Vector3(2, 0, 0), spawnDelay = 0.5f, color = new Gradient { colorKeys = new[] { black, white } } };
		var bosses = new SpawnData { prefab = boss, color = new Gradient() };
		// Listed out of start order; the director is expected to order them by startTime, so the
		// grunts start at 1 s and the boss at 3 s.
		director.SpawnPatterns = new List<SpawnPatternStr>
		{
			new SpawnPatternStr { startTime = 3, waitForDed = true, pattern = new EnemyPattern { Spawns = new List<SpawnData> { bosses } } },
			new SpawnPatternStr { startTime = 1, pattern = new EnemyPattern { Spawns = new List<SpawnData> { grunts } } },
		};
		Run(1.1f);
		// At 1.1 s only the first grunt exists. The inactive prefabs carry HealthComponents too,
		// but FindObjectsOfType skips inactive objects.
		Assert.Single(Object.FindObjectsOfType<HealthComponent>());
		Run(1);
		var spawned = Object.FindObjectsOfType<HealthComponent>();
		Assert.Equal(new[] { 1f, 3f, 5f }, spawned.Select(h => h.transform.position.x));
		// Spawn i of 3 samples the gradient at i/3, so even the first grunt is not black.
		Assert.Equal(new[] { 0.33f, 0.67f, 1f }, spawned.Select(h => (float)System.Math.Round(h.color.r, 2)));
		Run(1);
		// The boss wave has waitForDed set, so the director pauses and timeSoFar is held until the
		// boss dies.
		Assert.Equal(1, director.paused);
		float held = director.timeSoFar;
		Run(1);
		Assert.Equal(held, director.timeSoFar);
		Object.FindObjectsOfType<Boss>().Single().GetComponent<HealthComponent>().Explode();
		Assert.Equal(0, director.paused);
		// From the held time, 76.8 more seconds must not yet reach the win, but 0.2 s more must.
		Run(76.8f);
		Assert.False(director.WinPanel.activeSelf);
		Run(0.2f);
		Assert.True(director.WinPanel.activeSelf);
	}
}
