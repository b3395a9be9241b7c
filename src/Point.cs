using UnityEngine;

/// <summary>
/// A cell of the strategy or battle grid. Up is the larger y, matching
/// DirectionsExtensions.GetDirection. Points compare by value, so they serve as dictionary keys.
/// </summary>
public struct Point
{
    public int x;
    public int y;

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Point Up { get { return new Point(x, y + 1); } }
    public Point Down { get { return new Point(x, y - 1); } }
    public Point Left { get { return new Point(x - 1, y); } }
    public Point Right { get { return new Point(x + 1, y); } }

    /// <summary>
    /// Straight-line distance. Callers truncate it with (int) for arrival turns and compare it with
    /// ranges such as 8 or 16.
    /// </summary>
    public float Distance(Point other)
    {
        int dx = x - other.x;
        int dy = y - other.y;
        return (float)System.Math.Sqrt(dx * dx + dy * dy);
    }

    public static Point operator -(Point a, Point b)
    {
        return new Point(a.x - b.x, a.y - b.y);
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public static implicit operator Vector2(Point p)
    {
        return new Vector2(p.x, p.y);
    }

    public override bool Equals(object obj)
    {
        return obj is Point && this == (Point)obj;
    }

    public override int GetHashCode()
    {
        return x * 397 ^ y;
    }
}
