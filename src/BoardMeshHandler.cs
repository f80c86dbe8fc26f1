/*
 * Builds a flat board or mask mesh from an outline of points. It swaps the new mesh into the
 * filter and places it on z 0.1 for masks or 0.2 otherwise.
 */
using System.Collections.Generic;

using UnityEngine;

public class BoardMeshHandler : BMRecycler
{
	[SerializeField]
	MeshFilter filter;
	
	public void SetMesh (List<Vector3> vec, bool isMask) {
		// Keeps all points but the first, in reverse order: for p0..p4 the outline is p4, p3, p2,
		// p1. The same points feed Triangulator as 2D coordinates.
		Vector3[] outline = new Vector3[(vec.Count - 1)];
		Vector2[] outlineUV = new Vector2[vec.Count - 1];
		for (int i = 0; i < vec.Count - 1; i++)
		{
			outline[i] = vec[(vec.Count - (i + 1))];
			outlineUV[i] = outline[i];
		}
		
		Triangulator triangulator = new Triangulator (outlineUV);
		int[] cuttedIndices = triangulator.Triangulate ();
		
		Mesh mesh = new Mesh();
		mesh.vertices = outline;
		mesh.triangles = cuttedIndices;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		// The previous mesh is destroyed before assignment so replaced meshes do not pile up.
		Destroy(filter.mesh);
		filter.mesh = mesh;

		Vector3 orderZ = isMask ? new Vector3(0, 0, 0.1f) : new Vector3(0, 0, 0.2f);
		transform.localPosition = orderZ;
	}
}
