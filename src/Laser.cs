/*
 * Swings the sibling BestBulletEver's front angle between 1.75° and 2.25° and pulses the material
 * grey in step with it.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
	BestBulletEver b;

	void Start()
	{
		b = GetComponent<BestBulletEver>();
	}

	void Update()
	{
		b.frontAngle = 2 + Mathf.Sin(Time.time*4)*.25f;
		float c = 0.8f + Mathf.Sin(Time.time*4)*.2f;
		renderer.material.color = new Color(c,c,c,1);
	}
}
