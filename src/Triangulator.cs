/*
 * Cuts a simple 2D polygon into triangles by ear clipping. The ring is first put in
 * counter-clockwise order by the sign of the shoelace area. Then each corner that turns left and
 * holds no other remaining vertex is cut off. The result is flat triples of input indices, empty
 * for fewer than three points.
 */
using System.Collections.Generic;
using UnityEngine;

// Ear-clipping triangulation of a simple 2D polygon; returns vertex index triples.
public class Triangulator
{
    List<Vector2> points;

    public Triangulator(Vector2[] _points)
    {
        points = new List<Vector2>(_points);
    }

    public int[] Triangulate()
    {
        List<int> indices = new List<int>();
        int n = points.Count;
        if (n < 3)
            return indices.ToArray();

        // V holds the remaining vertices in counter-clockwise order.
        int[] V = new int[n];
        // A clockwise square gives a negative area and V = {3, 2, 1, 0}.
        bool ccw = Area() > 0f;
        for (int i = 0; i < n; i++)
            V[i] = ccw ? i : (n - 1) - i;

        int nv = n;
        int count = 2 * nv;
        for (int v = nv - 1; nv > 2; )
        {
            // No ear found in a full round: the polygon is not simple.
            if ((count--) <= 0)
                break;

            // u, v and w are three neighbours on the ring, wrapping at nv: with nv = 4 and v = 3
            // they become 3, 0, 1.
            int u = v;
            if (nv <= u) u = 0;
            v = u + 1;
            if (nv <= v) v = 0;
            int w = v + 1;
            if (nv <= w) w = 0;

            if (Snip(u, v, w, nv, V))
            {
                indices.Add(V[u]);
                indices.Add(V[v]);
                indices.Add(V[w]);
                // Drops the ear's middle vertex by shifting the rest left.
                for (int s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;
                count = 2 * nv;
            }
        }

        // Reversed so the triangles face the same way as the input outline.
        indices.Reverse();
        return indices.ToArray();
    }

    float Area()
    {
        float a = 0f;
        for (int p = points.Count - 1, q = 0; q < points.Count; p = q++)
            a += points[p].x * points[q].y - points[q].x * points[p].y;
        return a * 0.5f;
    }

    bool Snip(int u, int v, int w, int n, int[] V)
    {
        Vector2 A = points[V[u]];
        Vector2 B = points[V[v]];
        Vector2 C = points[V[w]];
        // Reflex or nearly straight corners are never ears.
        if ((B.x - A.x) * (C.y - A.y) - (B.y - A.y) * (C.x - A.x) < 0.000001f)
            return false;

        for (int p = 0; p < n; p++)
        {
            if (p == u || p == v || p == w)
                continue;
            if (InsideTriangle(A, B, C, points[V[p]]))
                return false;
        }
        return true;
    }

    static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float c1 = (C.x - B.x) * (P.y - B.y) - (C.y - B.y) * (P.x - B.x);
        float c2 = (A.x - C.x) * (P.y - C.y) - (A.y - C.y) * (P.x - C.x);
        float c3 = (B.x - A.x) * (P.y - A.y) - (B.y - A.y) * (P.x - A.x);
        // Zero counts as inside, so a vertex lying on an edge blocks the ear.
        return c1 >= 0f && c2 >= 0f && c3 >= 0f;
    }
}
