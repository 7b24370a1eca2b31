/*
 * Moves along a polyline of positions, offset by the start position when Relative is set. Progress
 * currentL runs 0–1 within each segment. Passing a point sends "GotToPos" with the new index.
 * Finishing is reported once the last point is reached, which lets the base Update apply
 * OnFinishMovement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class LerpPosMovement : MovementPattern
{
        

	public List<Vector3> positions;
	public float currentL = 0;
	public int currentPos = 0;
	public Vector3 startPos;
	public bool Relative = true;

	// Use this for initialization
	public override void Start()
	{
		// Relative uses the position at Start as the origin for every point.
		if (Relative)
		{
			startPos = transform.position;
		}
		else
		{
			startPos = Vector3.zero;
		}
		base.Start();
	}
        
	public override bool HasFinishedMovement()
	{
		if (currentPos >= positions.Count - 1)
		{
			return true;
		}
		return false;
	}

	public override void UpdateMovement(float dt)
	{
		if (currentPos >= positions.Count - 1)
			return;
		Vector3 startPosition = startPos + positions[currentPos];
		Vector3 endPosition = startPos + positions[currentPos + 1];
		float dist = Vector3.Distance(startPosition, endPosition);

		// Progress grows by speed/dist each frame, so speed is in units per frame, and dt is not
		// used. Example: dist 4 and speed 0.1 give 0.025 per frame, or 40 frames per segment.
		float step = 1/dist;
        
		currentL += step*speed;
		// The overshoot carries over: currentL 1.02 becomes 0.02 on the next segment.
		if (currentL > 1 && currentPos < positions.Count)
		{
			currentPos++;
			currentL -= 1;
			startPosition = startPos + positions[currentPos];
			if (currentPos < positions.Count - 1)
				endPosition = startPos + positions[currentPos + 1];
			else
				endPosition = startPos + positions[currentPos];
			SendMessage("GotToPos", currentPos, SendMessageOptions.DontRequireReceiver);
		}
		Vector3 dir = endPosition - startPosition;
		transform.position = Vector3.Lerp(startPosition, endPosition, currentL);
		// Faces along the current segment, with -90° so that local up leads.
		transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg*Mathf.Atan2(dir.y, dir.x) - 90f);
		base.UpdateMovement(dt);
	}
}
