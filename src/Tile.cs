using UnityEngine;

/// <summary>
/// Represents a 1x1 tile.
/// </summary>
public class Tile : MonoBehaviour {
    /// <summary>
    /// Grid coordinates of this 1x1 tile. Layer picks Floor or Ground.
    /// </summary>
    public int x, y;
    public TileLayer layer;
    public Sprite gfx;
    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }
    public void Make () {
        // The tile stands at its grid cell and draws gfx in its layer's order.
        transform.position = new Vector3(x, y, 0);
        var sr = GetComponent<SpriteRenderer>();
        sr.sprite = gfx;
        sr.sortingOrder = (int)layer;
    }
}

public enum TileLayer { 
    Floor,
    Ground,
}
