/*
 * Places the object on the Bezier curve at the accumulated moveTime each frame and keeps the base
 * finish rule.
 */
using UnityEngine;

public class BezierMovement : MovementPattern
{
	public Bezier movement;

	public override bool HasFinishedMovement()
	{
		return base.HasFinishedMovement();
	}

	public override void UpdateMovement(float dt)
	{
		transform.position = movement.GetPointAtTime(moveTime);
	}
}
