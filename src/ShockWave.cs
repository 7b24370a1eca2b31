/*
 * Expanding ring. Each frame the size grows at speed plus accel × elapsed time. The new size is
 * written into GenerateCircleMesh's base radii and wobble amplitudes and into the collider radius.
 * The object is destroyed once the size passes 58. Anything with a HealthComponent that it touches
 * is exploded outright.
 */
using UnityEngine;

public class ShockWave : MonoBehaviour
{
	public GenerateCircleMesh circle;
	private CircleCollider2D col;
	public float size;
	private float timesofar;
	public float speed = 3f;
	public float accel = 2f;

	void Start()
	{
		circle = GetComponent<GenerateCircleMesh>();
		col = GetComponent<CircleCollider2D>();
	}

	void Update()
	{
		timesofar += Time.deltaTime;
		// With speed 3 and accel 2, the growth rate at 2 s is 7 units/s.
		size += (speed + accel*timesofar)*Time.deltaTime;
		circle.outsize_ = size;
		circle.outsizeVaration = size*0.01f;
		// The inner radius at 93% makes the ring 7% of size thick.
		circle.innersize_ = size*0.93f;
		circle.innersizeVariation = size*0.05f;
		col.radius = size;
		if (size > 58f)
		{
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.GetComponent<HealthComponent>())
		{
			var h = coll.gameObject.GetComponent<HealthComponent>();
			h.Explode();
		}
	}
}
