using UnityEngine;

/// <summary>
/// One tile of a row; a coloured tile must be met by the robot of its colour.
/// </summary>
public class Tile : MonoBehaviour
{
    public eTileType type;

    /// <summary>
    /// Lights the tile as a robot lands on it; true for a coloured tile.
    /// </summary>
    public bool OnStep()
    {
        renderer.material.color = Color.Lerp( renderer.material.color, Color.white, 0.5f );
        return type != eTileType.none;
    }
}
