/*
 * Checks the game's procedural visuals one component at a time: ring and band meshes built from
 * segment counts and radii, the band's reaction to health and to shot gain, the laser pulse, the
 * colour component's rainbow and HSV conversion, and tile placement. Most tests add components to
 * a bare object, set fields, and step frames. They then read the resulting mesh vertices or
 * material colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LookTests : Scene
{
	/// <summary>
	/// Angle in degrees between two vertices, seen from the origin. It uses Atan2(x, y), so 0 is
	/// up. It does not wrap, so both vertices must lie on the same side of the downward cut.
	/// </summary>
	static float Spread(Vector3 a, Vector3 b)
	{
		return System.Math.Abs(Mathf.Atan2(a.x, a.y) - Mathf.Atan2(b.x, b.y))*Mathf.Rad2Deg;
	}

	[Fact]
	public void GenerateCircleMeshBuildsAClosedRing()
	{
		var g = Make("Ring");
		var mesh = g.AddComponent<MeshFilter>();
		var ring = g.AddComponent<GenerateCircleMesh>();
		ring.segments = 5;
		ring.outsize = 2;
		ring.innersize = 1;
		ring.outsizeVaration = ring.innersizeVariation = 0;
		Engine.Frame(Dt);
		var v = mesh.mesh.vertices;
		// Five outer vertices at radius 2 come first, then five inner ones at radius 1. Vertex 4
		// lands on vertex 0, which closes the ring.
		Assert.Equal(10, v.Length);
		Assert.All(v.Take(5), p => Near(2, p.magnitude));
		Assert.All(v.Skip(5), p => Near(1, p.magnitude));
		Near(v[0].x, v[4].x);
		Near(v[0].y, v[4].y);
		// The first two triangles pair outer vertex i with inner vertex i+5: (1,5,0) and (6,5,1)
		// fill the quad between vertices 0 and 1.
		Assert.Equal(new[] { 1, 5, 0, 6, 5, 1 }, mesh.mesh.GetIndices(0).Take(6));
	}

	[Fact]
	public void BandIsRebuiltOnChangeItsBackArcShrinksWithHealthAndItsFrontGainDecays()
	{
		var g = Make("Gun");
		g.AddComponent<Renderer>();
		var health = g.AddComponent<HealthComponent>();
		var mesh = g.AddComponent<MeshFilter>();
		var band = g.AddComponent<BestBulletEver>();
		band.segments = 3;
		band.frontAngle = band.backAngle = 90;
		band.frontDist = 2;
		band.backDist = 1;
		Engine.Frame(Dt);
		var v = mesh.mesh.vertices;
		Near(2, v[0].magnitude);
		// With 3 segments, vertices 0 to 2 form the front arc and 3 to 5 the back arc.
		Near(90, Spread(v[0], v[2]), 0.1f);
		Near(90, Spread(v[3], v[5]), 0.1f);
		// Half health is expected to halve the back arc from 90° to 45°, while the front arc
		// follows its new 60° setting.
		health.TakeDamage(50);
		band.frontAngle = 60;
		Run(2*Dt);
		v = mesh.mesh.vertices;
		Near(60, Spread(v[0], v[2]), 0.1f);
		Near(45, Spread(v[3], v[5]), 0.1f);
		band.distGain = band.maxDistGain;
		Engine.Frame(Dt);
		// maxDistGain is expected to be 0.5, which lifts the front radius from 2 to 2.5. The gain
		// then decays by 2 per second and stops at 0: 16 frames would take 0.533 off 0.5.
		Near(2.5f, mesh.mesh.vertices[0].magnitude);
		Near(0.5f - 2*Dt, band.distGain, 0.001f);
		Run(0.25f);
		Assert.Equal(0, band.distGain);
	}

	[Fact]
	public void LaserPulsesItsFrontAngleAndBrightnessInStep()
	{
		var g = Make("Laser");
		var r = g.AddComponent<Renderer>();
		g.AddComponent<MeshFilter>();
		var band = g.AddComponent<BestBulletEver>();
		band.segments = 2;
		g.AddComponent<Laser>();
		// Over 30 frames the front angle stays within 2 ± 0.25, and red follows it as 0.8 +
		// 0.8·(angle − 2). For example, 2.25 gives 1.0 and 1.75 gives 0.6.
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame(Dt);
			Assert.InRange(band.frontAngle, 1.75f, 2.25f);
			Near(0.8f + (band.frontAngle - 2)*0.8f, r.material.color.r, 0.001f);
		}
	}

	[Fact]
	public void SetColorComponentColoursRendererAndHealthAndRainbowCyclesWithHealth()
	{
		var g = Make("Enemy");
		var r = g.AddComponent<Renderer>();
		var health = g.AddComponent<HealthComponent>();
		var paint = g.AddComponent<SetColorComponent>();
		paint.color = new Color(0.2f, 0.4f, 0.6f);
		Engine.Frame(Dt);
		Assert.Equal(paint.color, r.material.color);
		Assert.Equal(paint.color, health.color);
		paint.Rainbow = paint.H2S = true;
		paint.rainbowSpeed = 0.5f;
		// At rainbowSpeed 0.5, the expected colour after half a second equals HSVToRGB(0.25, 1, 1)
		// in the theory below.
		Run(0.5f);
		Near(0.5f, r.material.color.r);
		Near(1, r.material.color.g);
		Near(0, r.material.color.b);
		health.TakeDamage(50);
		Engine.Frame(Dt);
		Near(0.65f, r.material.color.g);
		Near(0.325f, r.material.color.b, 0.02f);
		Assert.Equal(r.material.color, health.color);
	}

	/// <summary>
	/// Hue rows step through quarter turns. Hue 1.1 checks wrapping to 0.1, which gives red 1 and
	/// green 0.6. The last two rows check that zero saturation gives grey at v and zero value gives
	/// black.
	/// </summary>
	[Theory]
	[InlineData(0f, 1f, 1f, 1f, 0f, 0f)]
	[InlineData(0.25f, 1f, 1f, 0.5f, 1f, 0f)]
	[InlineData(0.5f, 1f, 1f, 0f, 1f, 1f)]
	[InlineData(0.75f, 1f, 1f, 0.5f, 0f, 1f)]
	[InlineData(1.1f, 1f, 1f, 1f, 0.6f, 0f)]
	[InlineData(0.3f, 0f, 0.4f, 0.4f, 0.4f, 0.4f)]
	[InlineData(0.3f, 1f, 0f, 0f, 0f, 0f)]
	public void HsvToRgbCoversItsSectorsGreyAndBlack(float h, float s, float v, float r, float g, float b)
	{
		var c = SetColorComponent.HSVToRGB(h, s, v);
		Near(r, c.r);
		Near(g, c.g);
		Near(b, c.b);
	}

	[Fact]
	public void TileMakeStandsAtItsCellWithItsSpriteOnItsLayer()
	{
		var g = Make("Tile");
		var sprite = g.AddComponent<SpriteRenderer>();
		var tile = g.AddComponent<Tile>();
		tile.x = 3;
		tile.y = 2;
		tile.layer = TileLayer.Ground;
		tile.gfx = new Sprite();
		// Make is called directly, with no frame, so placement must not wait for Start or Update.
		tile.Make();
		Assert.Equal(3, tile.transform.position.x);
		Assert.Equal(2, tile.transform.position.y);
		Assert.Same(tile.gfx, sprite.sprite);
		Assert.Equal((int)TileLayer.Ground, sprite.sortingOrder);
	}
}
