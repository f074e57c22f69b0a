/// <summary>
/// A track row at a distance, with three tiles and a checked flag.
/// </summary>
public class Row
{
    public float distance;
    public Tile[] tiles = new Tile[3];
    public bool isChecked;
}
