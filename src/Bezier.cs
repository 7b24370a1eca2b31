using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Bezier curve through its control points, travelled in duration seconds.
/// </summary>
[System.Serializable]
public class Bezier
{
	public List<Vector3> points;
	public float duration = 1f;

	public Vector3 GetPointAtTime(float t)
	{
		// De Casteljau: lerp each pair of points until one is left; held at the last point after
		// duration.
		float f = Mathf.Clamp(t/duration, 0f, 1f);
		var p = new List<Vector3>(points);
		for (int n = p.Count - 1; n > 0; n--)
		{
			for (int i = 0; i < n; i++)
			{
				p[i] = Vector3.Lerp(p[i], p[i + 1], f);
			}
		}
		return p[0];
	}
}
