/*
 * An enemy that takes damage from player-team bullets that enter its trigger and removes those
 * bullets. Bullets named "Laser" stay alive so they can pass through.
 */
using UnityEngine;

/// <summary>
/// The required HealthComponent ensures the lookup for TakeDamage finds one.
/// </summary>
[RequireComponent(typeof(HealthComponent))]
public class SickEnemy : MonoBehaviour {
    public GameObject AwesomeBulletPrefabThatsSuperCoolAndStuff;
	void Start () {
	
	}
	
	void Update () {
	
	}
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.GetComponent<Bullet>() != null) {
            Bullet b = coll.gameObject.GetComponent<Bullet>();
            if (b.team == Bullet.BulletTeam.Player) {
                GetComponent<HealthComponent>().TakeDamage(b.damage);
                if (b.name != "Laser") {
                    Destroy(b.gameObject);
                }
            }
        }
    }
}
