/*
 * Each frame, pushes the 2D rigidbody toward the player along the normalized direction and turns
 * the object to face it. It never reports finishing, so the pattern runs for the object's whole
 * life.
 */
using UnityEngine;

public class FlyAtPlayerMovement : MovementPattern
{
        

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
	}
        
	public override bool HasFinishedMovement()
	{
		return false;
	}

	public override void UpdateMovement(float dt)
	{
		Vector3 dir = Player.player.transform.position - transform.position;
		dir.Normalize();
		Vector3 force = dir*speed;
		rigidbody2D.AddForce(force*Time.deltaTime);
		// The -90° offset makes local up, not local right, point at the player.
		transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg*Mathf.Atan2(dir.y, dir.x) - 90f);
		base.UpdateMovement(dt);
	}
}
