/// <summary>
/// DrawTile's modes, stored as int; -1 there means no mode.
/// </summary>
public enum TypeDraw
{
    Tile,
    Actor,
    Coord,
    Edit,
    Rotate,
    Move
}
