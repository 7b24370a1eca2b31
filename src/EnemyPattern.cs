using System.Collections.Generic;

/// <summary>
/// Serializable, so Unity can store and show it inside the component that holds it.
/// </summary>
[System.Serializable]
public class EnemyPattern
{
	public List<SpawnData> Spawns;
}
