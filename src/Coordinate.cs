using UnityEngine;

// The 9 by 9 board: cell (4, 4) sits at the board's local origin, x grows right and y grows up.
public static class Coordinate
{
    public const int width = 9;
    public const int height = 9;

    // Cell size in board units; the play scenes set them from the screen size.
    public static float sizeX = 1f;
    public static float sizeY = 1.04f;

    public static Vector3 PuzzleToWorld(Point point)
    {
        return PuzzleToWorld(point.x, point.y);
    }

    public static Vector3 PuzzleToWorld(int x, int y)
    {
        return new Vector3((x - (width - 1) / 2f) * sizeX, (y - (height - 1) / 2f) * sizeY, 0f);
    }

    public static Point WorldToPuzzle(Vector3 position)
    {
        return new Point((int)System.Math.Floor(position.x / sizeX + (width - 1) / 2f + 0.5f),
            (int)System.Math.Floor(position.y / sizeY + (height - 1) / 2f + 0.5f));
    }
}
