/*
 * Runs one enemy pattern as a coroutine. It sorts the spawns by spawnTime, then starts each one
 * whose time has passed, launching its SpawnData coroutine on the caller. timeSoFar and
 * currentSpawn belong to the instance and are never reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpawnPatternStr
{
	public EnemyPattern pattern;
	public float startTime;
	private float timeSoFar;
	private int currentSpawn = 0;
	public bool waitForDed;

	public IEnumerator Spawn(MonoBehaviour caller)
	{
		pattern.Spawns.Sort((a, b) => a.spawnTime.CompareTo(b.spawnTime));
		// Adding one frame's time first lets spawns at time 0 start without waiting.
		timeSoFar += Time.deltaTime;
		while (currentSpawn < pattern.Spawns.Count)
		{
			// The loop yields only when the next spawn is not yet due, so several overdue spawns
			// start in the same frame.
			if (timeSoFar > pattern.Spawns[currentSpawn].spawnTime)
			{
				caller.StartCoroutine(pattern.Spawns[currentSpawn].Spawn());
				currentSpawn++;
			}
			else
			{
				yield return null;
				timeSoFar += Time.deltaTime;
			}
		}
	}
}
