/// <summary>
/// Facing of a battle troop. The order matters: sprite sheets and the AI cast it to and from int.
/// </summary>
public enum Directions
{
    North,
    East,
    South,
    West
}
