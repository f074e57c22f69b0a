/// <summary>
/// A tile's colour; (int) type - 1 indexes the robots, and none is an empty tile anyone may step on.
/// </summary>
public enum eTileType
{
    none,
    red,
    green,
    blue
}
