using System.Collections.Generic;
using UnityEngine;

// Outline around board cells (or a rect), drawn as pooled board meshes; cell (0, 0) sits at this
// object's origin and each cell is blockScale large.
public class DashBound : MonoBehaviour
{
    public Vector2 blockScale = Vector2.one;

    List<BoardMeshHandler> meshes = new List<BoardMeshHandler>();

    public void RemoveMeshMasks()
    {
        for (int i = 0; i < meshes.Count; i++)
        {
            if (meshes[i] == null)
                continue;
            meshes[i].transform.parent = null;
            BMPool.Abandon(meshes[i].gameObject);
        }
        meshes.Clear();
    }

    /// <summary>
    /// One mesh per closed outline of the cells' union; the corners are kept, points along a
    /// straight edge are dropped.
    /// </summary>
    public void SetBlockPositions(Point[] points, bool isMask)
    {
        HashSet<Point> cells = new HashSet<Point>(points);
        // Boundary edges in cell-corner units, each running counter-clockwise around its cell.
        Dictionary<Point, List<Point>> edges = new Dictionary<Point, List<Point>>();
        foreach (Point p in cells)
        {
            if (!cells.Contains(new Point(p.x, p.y - 1))) AddEdge(edges, new Point(p.x, p.y), new Point(p.x + 1, p.y));
            if (!cells.Contains(new Point(p.x + 1, p.y))) AddEdge(edges, new Point(p.x + 1, p.y), new Point(p.x + 1, p.y + 1));
            if (!cells.Contains(new Point(p.x, p.y + 1))) AddEdge(edges, new Point(p.x + 1, p.y + 1), new Point(p.x, p.y + 1));
            if (!cells.Contains(new Point(p.x - 1, p.y))) AddEdge(edges, new Point(p.x, p.y + 1), new Point(p.x, p.y));
        }

        while (edges.Count > 0)
        {
            Point start = First(edges.Keys);
            List<Point> loop = new List<Point>();
            Point current = start;
            do
            {
                loop.Add(current);
                List<Point> next = edges[current];
                Point to = next[next.Count - 1];
                next.RemoveAt(next.Count - 1);
                if (next.Count == 0)
                    edges.Remove(current);
                current = to;
            }
            while (current != start && edges.ContainsKey(current));

            List<Vector3> outline = new List<Vector3>();
            for (int i = 0; i < loop.Count; i++)
            {
                Point prev = loop[(i + loop.Count - 1) % loop.Count];
                Point next = loop[(i + 1) % loop.Count];
                // A corner changes direction; (next - p) parallel to (p - prev) is a straight run.
                if ((loop[i].x - prev.x) * (next.y - loop[i].y) - (loop[i].y - prev.y) * (next.x - loop[i].x) != 0)
                    outline.Add(new Vector3((loop[i].x - 0.5f) * blockScale.x, (loop[i].y - 0.5f) * blockScale.y, 0f));
            }
            if (outline.Count < 3)
                continue;
            outline.Add(outline[0]);
            AddMesh(outline, isMask);
        }
    }

    /// <summary>
    /// A rectangle in this object's local units.
    /// </summary>
    public void SetRect(Rect rect)
    {
        List<Vector3> outline = new List<Vector3>();
        outline.Add(new Vector3(rect.x, rect.y, 0f));
        outline.Add(new Vector3(rect.x + rect.width, rect.y, 0f));
        outline.Add(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
        outline.Add(new Vector3(rect.x, rect.y + rect.height, 0f));
        outline.Add(outline[0]);
        AddMesh(outline, false);
    }

    /// <summary>
    /// The dash pattern scrolls in the art only; nothing to move here.
    /// </summary>
    public void AnimateTex()
    {
    }

    void AddMesh(List<Vector3> outline, bool isMask)
    {
        BoardMeshHandler mesh = BMPool.GetItem<BoardMeshHandler>("BoardMesh");
        mesh.transform.parent = transform;
        mesh.transform.localScale = Vector3.one;
        mesh.SetMesh(outline, isMask);
        meshes.Add(mesh);
    }

    static void AddEdge(Dictionary<Point, List<Point>> edges, Point from, Point to)
    {
        if (!edges.ContainsKey(from))
            edges[from] = new List<Point>();
        edges[from].Add(to);
    }

    static Point First(IEnumerable<Point> points)
    {
        foreach (Point p in points)
            return p;
        return new Point();
    }
}
