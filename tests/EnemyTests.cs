using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	/// <summary>
	/// Records the GotToPos messages the walker sends.
	/// </summary>
	public class Arrivals : MonoBehaviour
	{
		public readonly List<int> reached = new List<int>();

		void GotToPos(int pos)
		{
			reached.Add(pos);
		}
	}

	[Fact]
	public void LerpPosMovementWalksItsPointsSendsGotToPosAndDiesAtTheEnd()
	{
		// Relative points are offsets from the start (10, 0). The absolute walker goes to the
		// points themselves and ignores its start.
		var relative = Make("Walker", new Vector3(10, 0, 0)).AddComponent<LerpPosMovement>();
		relative.positions = new List<Vector3> { Vector3.zero, new Vector3(0, 2, 0), new Vector3(2, 2, 0) };
		relative.speed = 0.5f;
		var arrivals = relative.gameObject.AddComponent<Arrivals>();
		var absolute = Make("Walker", new Vector3(10, 0, 0)).AddComponent<LerpPosMovement>();
		absolute.positions = relative.positions;
		absolute.speed = 0.5f;
		absolute.Relative = false;
		Engine.Frame(Dt);
		// Each frame moves the walker 0.5 along its path, so after one frame the absolute walker
		// is at (0, 0.5).
		Near(0.5f, absolute.transform.position.y);
		Near(0, absolute.transform.position.x);
		for (int i = 0; i < 4; i++)
		{
			Engine.Frame(Dt);
		}
		// Four frames reach the second point, and one more moves 0.5 toward the third: (10.5, 2).
		Near(10.5f, relative.transform.position.x);
		Near(2, relative.transform.position.y);
		Assert.Equal(new[] { 1 }, arrivals.reached);
		Run(0.1f);
		Assert.Equal(new[] { 1, 2 }, arrivals.reached);
		// A destroyed Unity object tests as false.
		Assert.False(relative);
	}

	[Fact]
	public void SineMovementSwaysForwardAndFinishesPastItsBounds()
	{
		var sine = Make("Swayer", new Vector3(20, 10, 0)).AddComponent<SineMovement>();
		sine.speed = 3;
		sine.SineHeight = 1;
		sine.Angle = -90;
		float sway = 0;
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame(Dt);
			sway = Mathf.Max(sway, System.Math.Abs(sine.transform.position.x - 20));
		}
		// An angle of -90 turns its forward motion downward: it goes from y 10 to 7, swaying
		// sideways and facing down.
		Near(7, sine.transform.position.y);
		Assert.True(sway > 0.2f);
		Assert.True(sine.transform.up.y < 0);
		Run(3);
		Assert.True(sine);
		Run(1.5f);
		Assert.False(sine);
	}

	[Fact]
	public void FlyAtPlayerMovementPushesTowardThePlayerAndFacesIt()
	{
		Ship();
		var chaser = Make("Chaser", new Vector3(0, 5, 0));
		chaser.AddComponent<Rigidbody2D>();
		chaser.AddComponent<FlyAtPlayerMovement>().speed = 600;
		Engine.Frame(Dt);
		Assert.True(chaser.GetComponent<Rigidbody2D>().velocity.y < 0);
		// The ship lies below, so both the push and the facing point down.
		Near(-1, chaser.transform.up.y);
	}

	[Fact]
	public void BezierMovementFollowsItsCurveByTimeAndHoldsAtItsEnd()
	{
		var curve = Make("Curver").AddComponent<BezierMovement>();
		curve.movement = new Bezier { duration = 2, points = new List<Vector3> { Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0) } };
		Run(1);
		Near(1, curve.transform.position.x);
		// At half time on a quadratic curve: 0.25·(0,0) + 0.5·(0,4) + 0.25·(4,4) = (1, 3).
		Near(3, curve.transform.position.y);
		Run(2);
		Near(4, curve.transform.position.x);
		Near(4, curve.transform.position.y);
	}

	[Fact]
	public void BaseMovementFinishesAfter30SecondsAndOnlyDieRemovesTheEnemy()
	{
		var dies = Make("Lurker").AddComponent<MovementPatternTowardsPlayer>();
		var stays = Make("Lurker").AddComponent<MovementPatternTowardsPlayer>();
		// By default, finishing the movement removes the enemy; Stop keeps it.
		stays.OnFinishMovement = OnFinishMovement.Stop;
		Run(29.9f);
		Assert.True(dies);
		Run(0.2f);
		Assert.False(dies);
		Assert.True(stays);
	}

	static T Shooter<T>(Vector3 position, params ShootData[] shots) where T : ShootPattern, new()
	{
		var g = Make("Shooter", position);
		g.AddComponent<Renderer>();
		var h = g.AddComponent<HealthComponent>();
		// The bullets this shooter fires take its red colour.
		h.color = new Color(1, 0, 0);
		g.AddComponent<SickEnemy>().AwesomeBulletPrefabThatsSuperCoolAndStuff = Shot(Bullet.BulletTeam.Enemy, 10, Vector3.zero, "Enemy Bullet", false).gameObject;
		var s = g.AddComponent<T>();
		// The field is looked up by name on T, so every shooter type needs a public field named
		// shots.
		typeof(T).GetField("shots").SetValue(s, shots.ToList());
		return s;
	}

	[Fact]
	public void TimedShootPatternFiresItsShotsAtTheirTimesInTheShootersColour()
	{
		var shooter = Shooter<TimedShootPattern>(Vector3.zero,
			new ShootData { startTime = 1, angle = 0 },
			new ShootData { startTime = 0.5f, angle = 90 });
		Run(0.55f);
		var first = Assert.Single(Object.FindObjectsOfType<Bullet>());
		Assert.Equal(90, Heading(first));
		Assert.Equal(1, first.renderer.material.color.r);
		Assert.False(shooter.HasFinishedShoot());
		Run(0.5f);
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
		Assert.True(shooter.HasFinishedShoot());
	}

	[Fact]
	public void ShootAtPointFiresWhenThePathReachesAShotsPoint()
	{
		var shooter = Shooter<ShootAtPoint>(Vector3.zero, new ShootData { startTime = 1.5f });
		var path = shooter.gameObject.AddComponent<LerpPosMovement>();
		path.positions = new List<Vector3> { Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 2, 0), new Vector3(0, 3, 0) };
		path.speed = 0.25f;
		Run(4*Dt);
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		Engine.Frame(Dt);
		Assert.Single(Object.FindObjectsOfType<Bullet>());
	}

	[Fact]
	public void FirePatternsGiveTheirAnglesAndCounts()
	{
		// The ship is straight below the shooter, so aimed shots centre on heading 180.
		Ship();
		// Aimed spreads split their angle by amount: 60/4 = 15 apart starting at 150, and an arc
		// of 90 over 2 gives 135 and 180. Spins and circles split 360. Rev and x2 give each
		// heading twice, and x4 gives 4·amount headings, 45 apart.
		var cases = new (ShootData shot, int[] headings)[]
		{
			(new ShootData { pattern = ShootData.ShootPatternE.FireBullet, angle = 30 }, new[] { 30 }),
			(new ShootData { pattern = ShootData.ShootPatternE.FireBulletsAtPlayer, amount = 4, angle = 60, shotDelay = 0.1f }, new[] { 150, 165, 180, 195 }),
			(new ShootData { pattern = ShootData.ShootPatternE.SlowFireSpin, amount = 4, shotDelay = 0.1f }, new[] { 0, 90, 180, 270 }),
			(new ShootData { pattern = ShootData.ShootPatternE.FireArcAtPlayer, amount = 2, angle = 90 }, new[] { 135, 180 }),
			(new ShootData { pattern = ShootData.ShootPatternE.SlowFireSpinRev, amount = 2, shotDelay = 0.1f }, new[] { 0, 0, 180, 180 }),
			(new ShootData { pattern = ShootData.ShootPatternE.SlowFireSpinx2, amount = 2, shotDelay = 0.1f }, new[] { 0, 0, 180, 180 }),
			(new ShootData { pattern = ShootData.ShootPatternE.SlowFireSpinx4, amount = 2, angle = 90, shotDelay = 0.1f }, new[] { 0, 45, 90, 135, 180, 225, 270, 315 }),
			(new ShootData { pattern = ShootData.ShootPatternE.FireBulletCircle, amount = 3 }, new[] { 0, 120, 240 }),
		};
		foreach (var (shot, headings) in cases)
		{
			// Bullets from earlier cases are still alive, so only the new ones are compared.
			var before = Object.FindObjectsOfType<Bullet>();
			Shooter<TimedShootPattern>(new Vector3(0, 10, 0), shot);
			Run(0.5f);
			var fired = Object.FindObjectsOfType<Bullet>().Except(before).Select(Heading).OrderBy(h => h);
			Assert.Equal(headings, fired);
		}
	}

	[Fact]
	public void ShotsRepeatEveryRepeatTimeAndZeroRepeatsFiresOnce()
	{
		// repeats counts every firing: 3 fires at 0, 0.5 and 1 s, and 0 still fires once, for 3 +
		// 1 = 4 bullets in all.
		Shooter<TimedShootPattern>(Vector3.zero, new ShootData { repeats = 3, repeatTime = 0.5f });
		Shooter<TimedShootPattern>(Vector3.zero, new ShootData { repeats = 0 });
		Engine.Frame(Dt);
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
		Run(0.55f);
		Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Length);
		Run(2);
		Assert.Equal(4, Object.FindObjectsOfType<Bullet>().Length);
	}

	[Fact]
	public void PlayerShotsHurtEnemiesAndAKillScoresAndExplodesInItsColour()
	{
		var enemy = Enemy(Vector3.zero);
		enemy.color = new Color(0, 1, 0);
		enemy.ExplosionPrefab = Make("Explosion", active: false);
		enemy.ExplosionPrefab.AddComponent<ParticleSystem>();
		Engine.Frame(Dt);
		var shot = Shot(Bullet.BulletTeam.Player, 10, Vector3.zero);
		var laser = Shot(Bullet.BulletTeam.Player, 10, Vector3.zero, "Laser");
		var foe = Shot(Bullet.BulletTeam.Enemy, 10, Vector3.zero);
		Engine.Frame(Dt);
		// Two 10-damage player hits on 30 health leave a third. The enemy-team bullet does nothing
		// to it and stays.
		Near(1/3f, enemy.HealthPercent);
		Assert.False(shot);
		Assert.True(laser);
		Assert.True(foe);
		Shot(Bullet.BulletTeam.Player, 10, Vector3.zero);
		Engine.Frame(Dt);
		Assert.False(enemy);
		// A kill scores 100, and the explosion takes the enemy's colour.
		Assert.Equal(100, globals.Score);
		Assert.Equal(1, Assert.Single(Object.FindObjectsOfType<ParticleSystem>()).startColor.g);
	}

	[Fact]
	public void RammingHurtsThePlayerAndInvulnerableObjectsDoNotExplode()
	{
		var player = Ship();
		var rammer = Enemy(new Vector3(0, 5, 0));
		Engine.Frame(Dt);
		rammer.transform.position = new Vector3(0, 0.5f, 0);
		Engine.Frame(Dt);
		Assert.False(rammer);
		// The ram leaves the ship at 60% health and destroys the rammer.
		Near(0.6f, player.GetComponent<HealthComponent>().HealthPercent);
		var tough = Enemy(new Vector3(5, 5, 0));
		// Explode does nothing to an invulnerable object.
		tough.isInv = true;
		tough.Explode();
		Engine.Frame(Dt);
		Assert.True(tough);
	}

	[Fact]
	public void BulletsSpeedUpAlongTheirUpAndLeaveOnlyAfter5SecondsOutOfBounds()
	{
		var fast = Shot(Bullet.BulletTeam.Enemy, 0, Vector3.zero);
		fast.sSpeed = 2;
		fast.accel = 1;
		fast.transform.rotation = Quaternion.Euler(0, 0, 90);
		var still = Shot(Bullet.BulletTeam.Enemy, 0, Vector3.zero);
		Run(1);
		// The distance is 2·1 + ½·1·1² = 2.5 along its up, which is turned 90° to -x. The
		// tolerance covers the frame stepping.
		Near(-2.5f, fast.transform.position.x, 0.02f);
		Near(0, fast.transform.position.y);
		// A bullet is removed only once it has been out of bounds for 5 s. The still bullet never
		// leaves the bounds, so it stays.
		Run(3.9f);
		Assert.True(fast);
		Run(0.2f);
		Assert.False(fast);
		Assert.True(still);
	}

	[Fact]
	public void ShockWaveGrowsExplodesWhatItReachesAndIsGonePast58()
	{
		var wave = Make("ShockWave");
		var shock = wave.AddComponent<ShockWave>();
		wave.AddComponent<GenerateCircleMesh>();
		wave.AddComponent<MeshFilter>();
		wave.AddComponent<CircleCollider2D>().radius = 0;
		wave.AddComponent<Rigidbody2D>();
		// The enemy 5 away survives 0.5 s and is exploded by 1.5 s, once the growing ring reaches
		// it.
		var enemy = Enemy(new Vector3(5, 0, 0));
		Run(0.5f);
		Assert.Equal(shock.size, wave.GetComponent<CircleCollider2D>().radius);
		Assert.True(enemy);
		Run(1);
		Assert.False(enemy);
		Run(4.7f);
		Assert.True(shock);
		Run(0.2f);
		Assert.False(shock);
	}
}
