/*
 * Lists the ways a movement can end once it has finished.
 */
using UnityEngine;

public enum OnFinishMovement {
    Stop,
    Loop,
    PingPong,
    Explode,
    Die,

}
