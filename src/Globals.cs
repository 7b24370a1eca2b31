/*
 * Holds shared score, the player's health fraction and lives in the static instance I, and writes
 * them to three UI texts every frame. It also runs delayed respawns as coroutines on itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Globals : MonoBehaviour
{
	public static Globals I;
	public int Score;
	public float Health;
	public int Lives;

	public Text ScoreText;
	public Text HealthText;
	public Text LivesText;

	void Start()
	{
		I = this;
		Lives = 3;
	}

	void Update()
	{
		ScoreText.text = "Score: " + Score;
		// Health is a 0–1 fraction. For example, 0.456 shows as "HP: 45%" because the int cast
		// truncates.
		HealthText.text = "HP: " + (int)(Health*100)+ "%";
		LivesText.text = "Lives: " + Lives;
	}

	internal void RespawnObject(HealthComponent healthComponent, float delay)
	{
		StartCoroutine(DoRespawnObject(healthComponent, delay));
	}

	/// <summary>
	/// The wait runs on Globals because the respawning object is deactivated when it is queued.
	/// </summary>
	IEnumerator DoRespawnObject(HealthComponent healthComponent, float delay)
	{
		yield return new WaitForSeconds(delay);
		healthComponent.gameObject.SetActive(true);
		StartCoroutine(healthComponent.Respawned());
	}
}
