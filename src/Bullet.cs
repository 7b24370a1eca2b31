/*
 * Flies along local up with speed growing linearly with age. After 5 s it is destroyed once
 * outside a fixed rectangle.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	private float speed;
	public float accel;
	public float sSpeed;
	public float tElap;
	public float damage;
	public BulletTeam team;

	void Start()
	{
	}

	void Update()
	{
		tElap += Time.deltaTime;
		// Example: sSpeed 10 and accel 2 give 13 units/s at 1.5 s.
		speed = sSpeed + accel*tElap;
		transform.Translate(Vector3.up * speed * Time.deltaTime, Space.Self);
		if (tElap > 5f)
		{
			if (transform.position.x > 50f || transform.position.x < -10f || transform.position.y < -10f || transform.position.y > 32.5f)
			{
				Destroy(gameObject);
			}
		}
	}

	public enum BulletTeam
	{
		Player,
		Enemy,
	}
}
