/*
 * Builds and animates a fan-shaped 2D mesh. It has a front arc of `segments` vertices at radius
 * frontDist + distGain and a back arc at backDist, joined by quads. Start allocates the arrays and
 * assigns a new mesh. After that, Update rebuilds the mesh only when a tracked input has changed
 * since the last rebuild. Fired raises distGain, and Update decays it, so each shot briefly
 * lengthens the shape. When a HealthComponent sits on the same object, the back arc's spread
 * follows its health fraction.
 */
using UnityEngine;

public class BestBulletEver : MonoBehaviour
{
	public float baseAngle;
	public float frontAngle;
	public float backAngle;
	public float frontDist;
	public float backDist;
	public int segments;

	/// <summary>
	/// Upper bound for distGain. At the default 0.5, five Fired calls in quick succession reach the
	/// cap.
	/// </summary>
	public float maxDistGain = 0.5f;

	/// <summary>
	/// The first `segments` entries are the front arc; the second half is the back arc, in the same
	/// angular order.
	/// </summary>
	Vector3[] verts;
	Vector2[] tex;
	int[] ind;

	public float distGain;
	public float fireDecRate = 2f;

	private HealthComponent health;

	private float scale = 1f;

	void Start()
	{
		GenerateMesh();
		health = GetComponent<HealthComponent>();
	}

	/// <summary>
	/// Inputs used for the last rebuild. They start at 0 while scale starts at 1, so the first
	/// UpdateMesh call always rebuilds.
	/// </summary>
	private float lastScale;
	private float lastFrontAngle;
	private float lastBackAngle;
	private float lastDistGain;
	private float lastBackDist;
	private float lastFrontDist;
	private float lastBaseAngle;

	void Update()
	{
		UpdateMesh();
		// With fireDecRate 2, a full gain of 0.5 decays to 0 in 0.25 s.
		distGain = Mathf.Clamp(distGain - Time.deltaTime*fireDecRate, 0f, maxDistGain);
		if (health != null)
		{
			// Read after UpdateMesh, so the mesh shows the previous frame's health.
			scale = health.HealthPercent;
		}
		
	}

	void UpdateMesh()
	{
		if (lastScale != scale || lastFrontAngle != frontAngle || lastBackAngle != backAngle || lastDistGain != distGain || lastBackDist != backDist || lastFrontDist != frontDist || lastBaseAngle != baseAngle)
		{
			// frontAngle is in degrees, while baseAngle is added to the angle unconverted, so it
			// is in radians. Example: frontAngle 90 with 10 segments gives a step of about 0.1745
			// rad. Vertex i sits at baseAngle + step*(i - 4.5), spanning -45° to +45° around
			// baseAngle, with angle 0 pointing along +y.
			float step = (frontAngle*Mathf.PI/180)/(segments - 1);
			float stepB = (backAngle * Mathf.PI/180) / (segments - 1)*scale;
			for (int i = 0; i < segments; i++)
			{
				verts[i] = new Vector3(Mathf.Sin(baseAngle + step*(i - (segments - 1f)*0.5f)),
				                       Mathf.Cos(baseAngle + step*(i - (segments - 1f)*0.5f)), 0)*(frontDist + distGain);
			}
			// Subtracting `segments` maps back index k+segments to offset k, so each back vertex
			// lines up angularly with front vertex k.
			for (int i = verts.Length/2; i < verts.Length; i++)
			{
				verts[i] = new Vector3(Mathf.Sin(baseAngle + stepB * (i - (segments - 1f)*0.5f - segments)),
				                       Mathf.Cos(baseAngle + stepB * (i - (segments - 1f)*0.5f - segments)), 0)*backDist;
			}

			int iter = 0;
			// Each of the segments-1 gaps gets two triangles forming a quad between front k, k+1
			// and back k, k+1.
			for (int i = 0; i < segments - 1; i++)
			{
				ind[iter++] = i + 1;
				ind[iter++] = i + segments;
				ind[iter++] = i;
				ind[iter++] = i + segments + 1;
				ind[iter++] = i + segments;
				ind[iter++] = i + 1;
			}
			Mesh m = GetComponent<MeshFilter>().mesh;
			m.vertices = verts;
			m.SetIndices(ind, MeshTopology.Triangles, 0);
			m.RecalculateBounds();
			lastScale = scale;
			lastFrontAngle = frontAngle;
			lastBackAngle = backAngle;
			lastDistGain = distGain;
			lastBackDist = backDist;
			lastFrontDist = frontDist;
			lastBaseAngle = baseAngle;
		}
	}

	/// <summary>
	/// The arrays must exist before UpdateMesh runs, and the mesh must be on the MeshFilter,
	/// because UpdateMesh writes into GetComponent&lt;MeshFilter&gt;().mesh. The UVs stay all zero.
	/// </summary>
	Mesh GenerateMesh()
	{
		var m = new Mesh();
		verts = new Vector3[segments*2];
		ind = new int[segments*6];
		tex = new Vector2[segments*2];
		GetComponent<MeshFilter>().mesh = m;
		m.vertices = verts;
		m.uv = tex;
		
		UpdateMesh();
		m.RecalculateBounds();
		return m;
	}

	internal void Fired()
	{
		distGain += 0.1f;
		distGain = Mathf.Clamp(distGain, 0f, maxDistGain);
	}
}
