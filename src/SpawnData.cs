using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SpawnData
{
	public GameObject prefab;
	public Vector3 position;
	public int amount; //This is the number of spawns.
	public Vector3 positionOffset;
	public float spawnDelay; //This is the time between the spawn of each amount.

	public float spawnTime;

	public Gradient color;

	public IEnumerator Spawn()
	{
		// An amount of zero counts as one spawn and is written back.
		if (amount == 0)
		{
			amount = 1;
		}
		Vector3 spawnPos = position;
		for (int i = 0; i < amount; i++)
		{
			var spw = (GameObject)GameObject.Instantiate(prefab, spawnPos, Quaternion.identity);
			// Gradient samples are 1/amount apart, ending at 1: amount 4 gives 0.25, 0.5, 0.75,
			// 1.0.
			float perc = (1f/amount)*(i+1);
			// The prefab must have a HealthComponent.
			spw.GetComponent<HealthComponent>().color = color.Evaluate(perc);
			spawnPos += positionOffset;
			if (spawnDelay > 0)
				yield return new WaitForSeconds(spawnDelay);
		}

	}
}
