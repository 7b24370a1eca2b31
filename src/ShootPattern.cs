/*
 * A shooting component for a game object that fires coloured bullets in set patterns. Fire takes a
 * ShootData and dispatches on its pattern, either firing at once or starting a coroutine that
 * spaces shots out with WaitForSeconds. Every single shot goes through FireBullet, which spawns,
 * colours, aims and sounds one bullet. Start must run before any firing so the colour and the
 * fallback prefab are set. Update advances timeSoFar each frame, and subclasses override
 * UpdateShoot to decide when to call Fire.
 */
using System;
using UnityEngine;

public class ShootPattern : MonoBehaviour {
    /// <summary>
    /// Seconds of scaled game time since this component began updating, read by subclasses to
    /// schedule shots.
    /// </summary>
    public float timeSoFar = 0.0f;
    public GameObject bulletPrefab;
    Color color;

    SetColorComponent c;
    public virtual bool HasFinishedShoot() {
        return false;
    }
    public void Update() {
        // The time is added before UpdateShoot runs, so subclasses see a total that already
        // includes this frame.
        timeSoFar += Time.deltaTime;
        this.UpdateShoot(Time.deltaTime);
    }
    /// <summary>
    /// Each later source overrides the earlier one, so a HealthComponent colour beats the material
    /// colour. The prefab from SickEnemy is used only when none was set here.
    /// </summary>
    public virtual void Start() {
        if (this.renderer != null && this.renderer.material != null) {
           color =  this.renderer.material.color;
        }
        if (this.GetComponent<HealthComponent>()) {
            color = this.GetComponent<HealthComponent>().color;
        }
        if (this.GetComponent<SickEnemy>() && bulletPrefab == null) {
            bulletPrefab = this.GetComponent<SickEnemy>().AwesomeBulletPrefabThatsSuperCoolAndStuff;
        }
        if (this.GetComponent<SetColorComponent>()) {
            c = this.GetComponent<SetColorComponent>();
        }
    }
    /// <summary>
    /// The SetColorComponent is read on every shot, so later changes to its colour show on new
    /// bullets. Without it, the colour cached in Start is used.
    /// </summary>
    Color GetColor() {
        if (c) {
            return c.color;
        }
        return color;
    }

    /// <summary>
    /// Delta time, for all your movement needs
    /// </summary>
    public virtual void UpdateShoot(float dt) {
        
    }
    /// <summary>
    /// A bullet given in shootData takes priority over this component's prefab. Any pattern not
    /// handled here throws.
    /// </summary>
    internal void Fire(ShootData shootData) {

        GameObject bullet = shootData.bullet;
        if (bullet == null) {
            bullet = bulletPrefab;
        }
        switch (shootData.pattern) {
            case ShootData.ShootPatternE.FireBullet:
                FireBullet(bullet, shootData.angle);
                break;
            case ShootData.ShootPatternE.FireBulletsAtPlayer:
                StartCoroutine(FireBulletsAtPlayer(bullet, shootData.amount, shootData.angle, shootData.shotDelay));
                break;
            case ShootData.ShootPatternE.SlowFireSpin:
                StartCoroutine(SlowFireSpin(bullet, shootData.amount, shootData.shotDelay));
                break;
            case ShootData.ShootPatternE.FireArcAtPlayer:
                StartCoroutine(FireBulletsAtPlayer(bullet, shootData.amount, shootData.angle, shootData.shotDelay));
                break;
            case ShootData.ShootPatternE.SlowFireSpinRev:
                StartCoroutine(SlowFireSpinRev(bullet, shootData.amount, shootData.shotDelay));
                break;
            case ShootData.ShootPatternE.SlowFireSpinx2:
                StartCoroutine(SlowFireSpinx2(bullet, shootData.amount, shootData.shotDelay));
                break;
            case ShootData.ShootPatternE.SlowFireSpinx4:
                StartCoroutine(SlowFireSpinx4(bullet, shootData.amount, shootData.shotDelay, shootData.angle));
                break;
            case ShootData.ShootPatternE.FireBulletCircle:
                FireBulletCircle(bullet, shootData.amount);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The bullet spawns at this object's position. Its rotation is set only when it has a Bullet
    /// component, and the sound plays only when an AudioSource with a clip is present.
    /// </summary>
    void FireBullet(GameObject bulletPrefab, float angle) {
        GameObject bullet = (GameObject) Instantiate(bulletPrefab, transform.position, Quaternion.identity);
        bullet.renderer.material.SetColor("_Color", GetColor());
        Bullet b= bullet.GetComponent<Bullet>();
        if (b != null) {
            b.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else {
            Debug.Log(gameObject.name + " fired a bullet that's not a bullet? " + bullet.gameObject.name);
        }
        if (this.audio != null && this.audio.clip != null) {
            audio.Play();
        }
    }

    /// <summary>
    /// The angle to the player is measured from the player toward this object, then 90 is added.
    /// For a player directly below, atan2 gives 90 and the result is 180, which turns the bullet's
    /// up axis downward toward the player. The spread is centred on that angle: with angle 60 and 3
    /// bullets, the offsets are -30, -10 and +10.
    /// </summary>
    System.Collections.IEnumerator FireBulletsAtPlayer(GameObject bulletPrefab, int numBullets, float angle, float delay) {
        Vector3 playerPos = Player.player.transform.position;

        Vector3 vecToPlayer = transform.position - playerPos;

        float angleToPlayer = (float) (Math.Atan2(vecToPlayer.y, vecToPlayer.x) * 180 / Math.PI) + 90f;

        float startAngle = angleToPlayer - angle / 2;
        float angDif = angle / numBullets;

        for (int i = 0; i < numBullets; i++) {
            FireBullet(bulletPrefab, startAngle + angDif * i);
            if (delay > 0)
                yield return new WaitForSeconds(delay);
        }
    }
    /// <summary>
    /// This fires one bullet per step around the full circle. For 4 bullets the angles are 0, 90,
    /// 180 and 270, with shotDelay seconds between them.
    /// </summary>
    System.Collections.IEnumerator SlowFireSpin(GameObject bulletPrefab, int numBullets, float shotDelay) {
        for (int i = 0; i < numBullets; i++) {

            FireBullet(bulletPrefab, (360f / numBullets) * i);
            yield return new WaitForSeconds(shotDelay);
        }
    }
    void FireArcAtPlayer(GameObject bulletPrefab, float angle, int numBullets) {
        Vector3 playerPos = Player.player.transform.position;

        Vector3 vecToPlayer = transform.position - playerPos;

        float angleToPlayer = (float)(Math.Atan2(vecToPlayer.y, vecToPlayer.x) * 180 / Math.PI ) + 90f;

        float startAngle = angleToPlayer - angle / 2;
        float angDif = angle / numBullets;
        for (int i = 0; i < numBullets; i++)
        {
            FireBullet(bulletPrefab, startAngle + angDif * i );
        }
    }
    /// <summary>
    /// Each step fires a mirrored pair, one at +step and one at -step, so the two bullets at i = 0
    /// share angle 0.
    /// </summary>
    System.Collections.IEnumerator SlowFireSpinRev(GameObject bulletPrefab, int numBullets, float shotDelay)
    {
        for (int i = 0; i < numBullets; i++)
        {
            FireBullet(bulletPrefab, (360f / numBullets) * i);
            FireBullet(bulletPrefab, -(360f / numBullets) * i);
            yield return new WaitForSeconds(shotDelay);
        }
    }
    /// <summary>
    /// Each step fires two bullets on opposite sides, 180 degrees apart.
    /// </summary>
    System.Collections.IEnumerator SlowFireSpinx2(GameObject bulletPrefab, int numBullets, float shotDelay)
    {
        for (int i = 0; i < numBullets; i++)
        {
            FireBullet(bulletPrefab, (360f / numBullets) * i);
            FireBullet(bulletPrefab, (360f / numBullets) * i + 180);
            yield return new WaitForSeconds(shotDelay);
        }
    }
    System.Collections.IEnumerator SlowFireSpinx4(GameObject bulletPrefab, int numBullets, float shotDelay, float angle)
    {
        // An angle of zero is taken to mean a full circle. Each step then fires four bullets 90
        // degrees apart.
        if (angle == 0f) angle = 360f;
        for (int i = 0; i < numBullets; i++)
        {
            FireBullet(bulletPrefab, (angle / numBullets) * i);
            FireBullet(bulletPrefab, (angle / numBullets) * i + 90);
            FireBullet(bulletPrefab, (angle / numBullets) * i + 180);
            FireBullet(bulletPrefab, (angle / numBullets) * i + 270);
            yield return new WaitForSeconds(shotDelay);
        }
    }

    /// <summary>
    /// Fires all bullets in the same frame, evenly spaced around 360 degrees. With zero bullets
    /// nothing fires.
    /// </summary>
    void FireBulletCircle(GameObject bulletPrefab, int numBullets) {
        for (int i = 0; i < numBullets; i++)
        {
            FireBullet(bulletPrefab, (360f / numBullets) * i);
        }
    }

}
