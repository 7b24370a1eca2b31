using System;
using UnityEngine;

/// <summary>
/// Base for enemy movement. Update passes deltaTime to UpdateMovement.
/// </summary>
public partial class MovementPattern : MonoBehaviour 
{
    /// <summary>
    /// Is true for one update, then resets to false.
    /// </summary>
    public bool isDirty;
    public Action<GameObject> onMovementEnd = ((g) => { });

    public Vector3 direction = Vector3.one;
    public float speed = 50f;

    public OnFinishMovement onFinish = OnFinishMovement.Stop;
    /// <summary>
    /// Delta time, for all your movement needs
    /// </summary>
    public virtual void UpdateMovement(float dt)
    {
        // The dirty flag is cleared here, so overrides must call base.UpdateMovement or it stays
        // set.
        if(isDirty)
            isDirty = false;
    }
}
