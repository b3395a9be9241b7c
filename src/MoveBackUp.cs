/// <summary>
/// A troop's position, facing, move and energy saved before a move, so the move can be undone.
/// </summary>
public class MoveBackUp
{
    public Point point;
    public Directions dir;
    public int move;
    public int energy;

    public MoveBackUp(Point point, Directions dir, int move, int energy)
    {
        this.point = point;
        this.dir = dir;
        this.move = move;
        this.energy = energy;
    }
}
