using UnityEngine;

/// <summary>
/// Moves an object forward along a direction set by Angle while swaying it sideways on a sine wave.
/// It counts as finished once it has moved past the field edge it is facing toward.
/// </summary>
public class SineMovement : MovementPattern {
    public float SineHeight = 4.0f, SinSpeed = 2.0f;
    public float Phase;
    public float Angle;
    public float sinMoveSpeed = 0.0f;
    /// <summary>
    /// When sinMoveSpeed is zero, the sideways speed falls back to the forward speed.
    /// </summary>
    public override void Start() {
        if (sinMoveSpeed == 0) {
            sinMoveSpeed = speed;
        }
    }
    public override bool HasFinishedMovement() {
        Vector3 vel = transform.up;
        if (vel.x > 0 && transform.position.x > 45) {
            return true;
        }
        if (vel.y > 0 && transform.position.y > 25) {
            return true;
        }
        if (vel.y < 0 && transform.position.y < -2.5) {
            return true;
        }
        if (vel.x < 0 && transform.position.x < -5) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The sine is driven by Time.time plus Phase, so objects with the same Phase sway in step. The
    /// base direction is up, rotated by Angle - 90: Angle 90 keeps it moving up, while Angle 0
    /// turns it to move along +x.
    /// </summary>
    public override void UpdateMovement(float dt) {
        float theta = (Time.time + Phase) * SinSpeed;

        float sine = Mathf.Sin(theta) * SineHeight;
        Vector3 velocity = Vector2.up;
        velocity.x = sine * sinMoveSpeed;
        velocity.y *= speed;
        velocity = Quaternion.Euler(0, 0, Angle - 90) * velocity;
        transform.position += velocity * Time.deltaTime;

        // The enemy faces its travel direction.
        transform.rotation = Quaternion.Euler(0,0,Mathf.Rad2Deg*Mathf.Atan2(velocity.y, velocity.x) - 90);
        base.UpdateMovement(dt);

    }
}
