/*
 * Tracks hit points. On death it sends "Died" to the object's components, adds Score to Globals,
 * spawns an explosion tinted with color, and plays a sound. It then either deactivates the object
 * for a respawn through Globals after 5 s or destroys it. Respawned restores health, sends
 * "UnDied" and keeps the object invulnerable for InvTimer seconds. Touching the player deals
 * DmgOnRam to it and explodes this object.
 */
using System.Collections;
using UnityEngine;

public class HealthComponent : MonoBehaviour
{
	public float InitialHealth = 100;
	public float DmgOnRam = 125;

	public int Score = 100;

	private float health;
	public GameObject ExplosionPrefab;
	public AudioClip OnDeath;

	public float InvTimer = 5f;

	public float HealthPercent
	{
		// Max keeps overkill from going negative: health -25 of 100 gives 0, not -0.25.
		get { return Mathf.Max(health / InitialHealth, 0f); }
	}

	private Vector3 lastPos;
	private Vector3 prevPos;
	public Color color;
	public bool dead;
	public bool Respawn;
	public bool isInv;

	void Start()
	{
		health = InitialHealth;
		renderer.material.SetColor("_Color", color);
	}

	void Update()
	{
    
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.GetComponent<Player>() != null)
		{
			coll.gameObject.GetComponent<HealthComponent>().TakeDamage(DmgOnRam);
			Explode();
		}
	}

	/// <summary>
	/// Keeps the last two positions so Explode can push the explosion ahead by one frame of motion.
	/// For example, moving 0.2 units per frame spawns it 0.2 units further along.
	/// </summary>
	void LateUpdate()
	{
		prevPos = lastPos;
		lastPos = transform.position;
	}

	public void TakeDamage(float dmg)
	{
		// dead blocks damage between death and respawn. Explode itself checks only isInv, so
		// direct callers such as ShockWave bypass health.
		if (isInv || dead)
		{
			return;
		}
		health -= dmg;
		CheckIfDead();
	}

	void CheckIfDead()
	{
		if (health <= 0)
		{
			Explode();
		}
	}

	public void Explode()
	{
		if (isInv)
		{
			return;
		}
		// Reaches Player.Died and Boss.Died before the score changes and before the object is
		// deactivated or destroyed.
		SendMessage("Died", SendMessageOptions.DontRequireReceiver);
		Globals.I.Score += Score;
		dead = true;
		if (ExplosionPrefab != null)
		{


			GameObject par = (GameObject)Instantiate(ExplosionPrefab, transform.position, transform.rotation);
			par.transform.position += lastPos - prevPos;
			par.GetComponent<ParticleSystem>().startColor = color;
		}
		if (GetComponent<Player>() != null)
		{
			// Player.Update copies this count into Globals.
			GetComponent<Player>().lives--;
		}
		if (OnDeath != null)
			AudioSource.PlayClipAtPoint(OnDeath, transform.position);
		if (Respawn)
		{

			gameObject.SetActive(false);
			Globals.I.RespawnObject(this, 5);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Started by Globals after the object is reactivated.
	/// </summary>
	public IEnumerator Respawned()
	{
		dead = false;
		health = InitialHealth;
		SendMessage("UnDied", SendMessageOptions.DontRequireReceiver);
		isInv = true;
		yield return new WaitForSeconds(InvTimer);
		isInv = false;
	}
}
