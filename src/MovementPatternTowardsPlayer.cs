using UnityEngine;

/// <summary>
/// Inherits the base behaviour: no motion, finished after 30 s, then Die by default.
/// </summary>
public class MovementPatternTowardsPlayer : MovementPattern
{
        
}
