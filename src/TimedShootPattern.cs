/*
 * Fires a list of ShootData entries in order of startTime as timeSoFar passes each one. The list
 * is sorted once in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimedShootPattern : ShootPattern
{
    public List<ShootData> shots;

    int currentPos = 0;

    public override void Start() {
        shots.Sort((a,b)=> a.startTime > b.startTime ? 1 : a.startTime < b.startTime ? -1 : 0);
        base.Start();
    }
    public override bool HasFinishedShoot() {
        if (currentPos >= shots.Count)
            return true;
        return false;
    }
    public override void UpdateShoot(float dt) {
        // At most one shot starts per frame, so shots sharing a startTime begin on successive
        // frames.
        if (currentPos < shots.Count && timeSoFar > shots[currentPos].startTime) {
            StartCoroutine(shots[currentPos].Shoot(this));
            currentPos++;
        }
        base.UpdateShoot(dt);
    }
}
