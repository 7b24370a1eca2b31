/*
 * Base for movement behaviours. Update adds to moveTime, calls the subclass's UpdateMovement, then
 * checks HasFinishedMovement and acts on OnFinishMovement. Only Die has an effect, destroying the
 * object. The default finish test ends movement after 30 s and logs a warning on every call.
 */
using System;
using UnityEngine;

public abstract partial class MovementPattern : MonoBehaviour {

	public OnFinishMovement OnFinishMovement = OnFinishMovement.Die;
	public float moveTime;

	// Use this for initialization
	public virtual void Start () {
        

	}

	public virtual bool HasFinishedMovement()
	{
		Debug.LogWarning("Shitty hasfinishedmovement");
		if (moveTime > 30)
		{
			return true;
		}
		return false;
	}

	public void Update()
	{
		moveTime += Time.deltaTime;
		UpdateMovement(Time.deltaTime);
		if (HasFinishedMovement())
		{
			FinishedMovement();
		}
	}

	/// <summary>
	/// For options other than Die, nothing resets the state, so this runs again on every later
	/// frame.
	/// </summary>
	void FinishedMovement()
	{
		switch (OnFinishMovement)
		{
			case OnFinishMovement.Stop:
				break;
			case OnFinishMovement.Loop:
				break;
			case OnFinishMovement.PingPong:
				break;
			case OnFinishMovement.Explode:
				break;
			case OnFinishMovement.Die:
				Destroy(gameObject);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
}
