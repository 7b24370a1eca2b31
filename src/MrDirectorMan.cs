/*
 * Drives the level timeline. It sorts spawn patterns by startTime, advances timeSoFar only while
 * no pause holds remain, and starts each pattern's spawn coroutine once its time has passed. It
 * shows the win panel after 80 s. paused is a counter, so every Pause needs a matching Unpause.
 */
using System.Collections.Generic;
using UnityEngine;

using Random = System.Random;

public class MrDirectorMan : MonoBehaviour 
{
	public List<SpawnPatternStr> SpawnPatterns;
	public float timeSoFar;
	private int currentSpawn;

	public static MrDirectorMan MrMan;
	public int paused;
	public GameObject WinPanel;
	
	void Start()
	{
		MrMan = this;
		SpawnPatterns.Sort((a, b) => a.startTime.CompareTo(b.startTime));
	}

	public void Unpause()
	{
		paused--;
	}

	public void Pause()
	{
		paused++;
	}

	void Update ()
	{
		if (paused == 0)
		{
			timeSoFar += Time.deltaTime;
		}
		// At most one pattern starts per frame.
		if (currentSpawn < SpawnPatterns.Count && timeSoFar > SpawnPatterns[currentSpawn].startTime)
		{
			// Such patterns hold the clock until an Unpause, for example from Boss.Died.
			if (SpawnPatterns[currentSpawn].waitForDed)
			{
				Pause();
			}
			StartCoroutine(SpawnPatterns[currentSpawn].Spawn(this));
			currentSpawn++;
		}
		// Win runs again on every frame after 80 s.
		if (timeSoFar > 80f)
		{
			Win();
		}
	}

	void Win()
	{
		WinPanel.SetActive(true);
	}
}
