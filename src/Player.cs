/*
 * Player ship. Each frame it aims the aimer at the mouse, sets velocity from the input axes, fires
 * while Jump or the left mouse button is held at most once per fireDelay, and copies health and
 * lives into Globals. Bullets touching its trigger deal their damage through HealthComponent.
 * Died, sent by HealthComponent, holds the director's clock, spawns a shockwave and, when no lives
 * remain, stops time and shows the lose panel. UnDied releases that hold.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public static Player player;
	public GameObject aimer;
	public float MoveSpeed;
	public float fireDelay = 0.2f;
	public GameObject bullet;
	public AudioClip shoot;
	public int lives = 3;

	private BestBulletEver gun;

	public float lastFire;

	private HealthComponent health;
	public GameObject ShockWave;
	public GameObject LosePanel;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.GetComponent<Bullet>() != null)
		{
			var b = coll.gameObject.GetComponent<Bullet>();
			health.TakeDamage(b.damage);
			Destroy(b.gameObject);
		}
	}


	void Start()
	{
		player = this;
		gun = aimer.GetComponent<BestBulletEver>();
		health = GetComponent<HealthComponent>();
	}

	void UpdateGun()
	{
		var mp = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		Debug.DrawLine(transform.position, transform.position + mp);
		// The -90° offset makes the aimer's local up point at the mouse.
		aimer.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg*Mathf.Atan2(mp.y, mp.x) - 90f);
	}

	void UpdatePosition()
	{

		var v = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		// Diagonal input of (1, 1) gives √2 × MoveSpeed.
		rigidbody2D.velocity = v*MoveSpeed;
	}

	void UpdateFiring()
	{
		// Cooldown: with fireDelay 0.2, at most 5 shots per second.
		if (lastFire > 0)
		{
			lastFire -= Time.deltaTime;
		}

		if (lastFire <= 0)
		{

			if (Input.GetButton("Jump") || Input.GetMouseButton(0))
			{
				audio.Play();
				lastFire = fireDelay;
				var b = ((GameObject)Instantiate(bullet, aimer.transform.position, aimer.transform.rotation)).GetComponent<Bullet>();

				// Lengthens the gun mesh briefly; see BestBulletEver.Fired.
				gun.Fired();
				b.team = Bullet.BulletTeam.Player;
				b.damage = 10;
			}
		}
	}

	void Update()
	{
		UpdateGun();
		UpdatePosition();
		UpdateFiring();
		Globals.I.Health = health.HealthPercent;
		Globals.I.Lives = lives;
	}

	void Died()
	{
		Globals.I.Health = 0;
		Globals.I.Lives = lives;
		// Paired with the Unpause in UnDied.
		MrDirectorMan.MrMan.Pause();
		Instantiate(ShockWave, transform.position, Quaternion.identity);
		if (lives <= 0)
		{
			// A timeScale of 0 zeroes deltaTime, which halts every time-driven update.
			Time.timeScale = 0;
			LosePanel.SetActive(true);
		}
	}

	void UnDied()
	{
		MrDirectorMan.MrMan.Unpause();
	}
}
