/*
 * Builds a ring from an outer and an inner circle of `segments` vertices each and rebuilds it
 * every frame. Both radii oscillate with sin(Time.time) around the base values outsize_ and
 * innersize_, which Start copies from the inspector fields. Other scripts, such as ShockWave,
 * write those base values and the variation amplitudes to reshape the ring.
 */
using UnityEngine;

public class GenerateCircleMesh : MonoBehaviour
{
	public float outsize = 1f;
	public float innersize = .8f;

	public float innersizeVariation = 0.1f;
	public float outsizeVaration = 0.05f;
	public int segments = 20;

	public float outsize_;
	public float innersize_;

	Vector3[] verts;
	Vector2[] tex;
	int[] ind;

	void Start()
	{
		outsize_ = outsize;
		innersize_ = innersize;
		GenerateMesh();
	}

	void Update()
	{
		// innersize and outsize are overwritten every frame, so changes after Start must go to the
		// underscored fields.
		innersize = innersize_ + Mathf.Sin(Time.time) * innersizeVariation;
		outsize = outsize_ + Mathf.Sin(Time.time) * outsizeVaration;
		UpdateMesh();
	}

	void UpdateMesh()
	{
		// Dividing 2π by segments-1 puts the last vertex back on the first, which closes the ring.
		// Example: 20 segments give about 0.3307 rad per step over 19 gaps.
		float step = (2 * Mathf.PI) / (segments - 1);
		for (int i = 0; i < verts.Length/2; i++)
		{
			verts[i] = new Vector3(Mathf.Sin(step * i), Mathf.Cos(step*i), 0)*outsize;
		}
		for (int i = verts.Length/2; i < verts.Length; i++)
		{
			// i - segments maps inner index k+segments to k, so inner vertex k lies radially under
			// outer vertex k.
			verts[i] = new Vector3(Mathf.Sin(step*(i - segments)), Mathf.Cos(step * (i - segments)), 0)*innersize;
		}

		int iter = 0;
		// Two triangles per gap form the quad between outer k, k+1 and inner k, k+1.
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
	}

	/// <summary>
	/// Builds the same vertices and indices inline so the mesh is complete before it is assigned.
	/// The UVs stay zeroed.
	/// </summary>
	Mesh GenerateMesh()
	{
		var m = new Mesh();
		verts = new Vector3[segments*2];
		ind = new int[segments*6];
		tex = new Vector2[segments*2];
		float step = (2 * Mathf.PI) / (segments - 1);
		for (int i = 0; i < verts.Length/2; i++)
		{
			verts[i] = new Vector3(Mathf.Sin(step*i), Mathf.Cos(step*i), 0)*outsize;
		}
		for (int i = verts.Length/2; i < verts.Length; i++)
		{
			verts[i] = new Vector3(Mathf.Sin(step * (i-segments)), Mathf.Cos(step * (i-segments)), 0)*innersize;
		}

		int c = 0;
		for (int i = 0; i < segments - 1; i++)
		{
			ind[c++] = i + 1;
			ind[c++] = i + segments;
			ind[c++] = i;
			ind[c++] = i + segments + 1;
			ind[c++] = i + segments;
			ind[c++] = i + 1;
		}

		m.vertices = verts;
		m.SetIndices(ind, MeshTopology.Triangles, 0);
		m.uv = tex;
		m.RecalculateBounds();
		GetComponent<MeshFilter>().mesh = m;
		return m;
	}
}
