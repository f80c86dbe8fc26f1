// A board cell: column x (0 left) and row y (0 bottom).
public struct Point
{
    public int x;
    public int y;

    public Point(int _x, int _y)
    {
        x = _x;
        y = _y;
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        // Matches only when obj is a Point; any other object, null included, compares unequal.
        return obj is Point && this == (Point)obj;
    }

    public override int GetHashCode()
    {
        // x is scaled by 397 before the XOR so that swapped cells differ: (1,2) gives 399 and
        // (2,1) gives 795.
        return x * 397 ^ y;
    }
}
