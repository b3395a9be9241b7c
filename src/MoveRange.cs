using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Control the unit move path and recursion limit.
/// </summary>
public  class MoveRange
{
    /// <summary>
    /// Move cost left.
    /// </summary>
    public int moveLeft;

    /// <summary>
    /// Move from.
    /// </summary>
    public Point previous = new Point(-1, -1);

    /// <summary>
    /// The previous tile given here replaces the (-1, -1) default, so that default is only seen if
    /// a caller passes it.
    /// </summary>
    public MoveRange(Point pre, int left)
    {
        previous = pre;
        moveLeft = left;
    }

}
