using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootAtPoint : ShootPattern {
	public List<ShootData> shots;
	private int currentPos;

    public override void Start()
    {
        // GotToPos only checks the next volley, so the list must be ordered before base.Start
        // runs.
        shots.Sort((a, b) => a.startTime.CompareTo(b.startTime));
        base.Start();

    }

    public override bool HasFinishedShoot() {
		return (currentPos >= shots.Count);
	}

	public void GotToPos(int pos)
	{
        // Starts at most one volley per call, and only when pos equals its start time truncated,
        // e.g. 3.7 matches 3.
        if (currentPos < shots.Count && pos == (int)shots[currentPos].startTime)
        {
            StartCoroutine(shots[currentPos].Shoot(this));
            currentPos++;
        }
	}
}

[System.Serializable]
public class ShootData
{
	public float startTime;
	public enum ShootPatternE { FireBullet, FireBulletsAtPlayer, SlowFireSpin, FireArcAtPlayer,
                                SlowFireSpinRev, SlowFireSpinx2, SlowFireSpinx4, FireBulletCircle};
	public ShootPatternE pattern;
	public int amount; //Number of total bullets shot over time
	public float angle; //Angle apart shot shot, 0 for all at once
	public int repeats; //Repeat over time period. If no time period, repeat over pattern
	public float shotDelay; //Time in between shots- used for SlowSpinFire
	public float repeatTime; //Time in between repeats
	private float timeSoFar;
	public GameObject bullet;

	public IEnumerator Shoot(ShootPattern caller)
	{
		// Zero repeats still fires once; the field itself is overwritten.
		if (repeats == 0)
			repeats = 1;
		for(int i = 0; i < repeats; i++)
		{
			caller.Fire(this);
			if(repeatTime > 0)
				yield return new WaitForSeconds(repeatTime);
		}
	}

	public void Update(float dt)
	{
		timeSoFar += dt;
	}
}
