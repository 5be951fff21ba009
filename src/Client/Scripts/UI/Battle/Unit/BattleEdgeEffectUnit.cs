/*
 * Stamps copies of the object's original mesh into one combined mesh. Awake saves the mesh as a
 * template and empties the live one. Each CreateNewSimpleMesh call adds the template scaled and
 * moved to a given spot, with UVs shifted into one cell of a 4×4 atlas chosen by edgeId. Each
 * stamp sits slightly deeper in z than the one before.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleEdgeEffectUnit : MonoBehaviour
{
	MeshFilter meshFilter;
	Mesh original;
	Mesh nextMesh;
	float depthBegin = 0;
	/// <summary>
	/// Static, so every instance uses the same depth step.
	/// </summary>
	public static float depthDelta = 0.01f;

	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();
		// The template is a separate copy because nextMesh is the same mesh instance and gets
		// emptied.
		original = new Mesh();
		original.vertices = meshFilter.mesh.vertices;
		original.triangles = meshFilter.mesh.triangles;
		original.uv = meshFilter.mesh.uv;
		PreSimpleMesh();
	}
	public void PreSimpleMesh()
	{
		if (nextMesh == null)
		{
			nextMesh = meshFilter.mesh;
			nextMesh.triangles = new int[0];
			nextMesh.vertices = new Vector3[0];
			nextMesh.uv = new Vector2[0];
		}
	}


	public void CreateNewSimpleMesh(Vector3 pos,float radius,int edgeId)
	{
		if (nextMesh == null)
		{
			nextMesh = meshFilter.mesh;
			nextMesh.triangles = new int[0];
			nextMesh.vertices = new Vector3[0];
			nextMesh.uv = new Vector2[0];
		}
		int _oldPointsCount = nextMesh.vertices.Length;
		List<Vector3> vtes = new List<Vector3>(nextMesh.vertices);

		for (int i = 0; i < original.vertices.Length; i++)
		{
			Vector3 point = original.vertices[i];
			// Scale is 1.618·radius/100, so radius 100 gives the template at 1.618 times its size.
			vtes.Add(new Vector3(point.x * 1.618f * (radius / 100) + pos.x, point.y * 1.618f * (radius / 100) + pos.y, depthBegin));
		}
		// Each stamp is 0.01 deeper than the last, so overlapping stamps never share a depth.
		depthBegin += depthDelta;
		List<int> triangles = new List<int>(nextMesh.triangles);
		for (int i = 0; i < original.triangles.Length; i++)
		{
			triangles.Add(original.triangles[i] + _oldPointsCount);
		}
		List<Vector2> uv2s = new List<Vector2>(nextMesh.uv);
		// edgeId 1 gives col 0, row 3, an offset of (0, 0.75). edgeId 6 gives col 1, row 2, an
		// offset of (0.25, 0.5). Ids 1–16 fill the grid.
		int subIndex = edgeId - 1;
		int _col = subIndex % 4;
		int _row = 3 - subIndex / 4;
		for (int i = 0; i < original.uv.Length; i++)
		{
			uv2s.Add(new Vector2(original.uv[i].x + _col * 0.25f, original.uv[i].y + _row * 0.25f));
		}
		// Vertices are set first so the triangle indices and UV count match the new vertex array.
		nextMesh.vertices = vtes.ToArray();
		nextMesh.triangles = triangles.ToArray();
		nextMesh.uv = uv2s.ToArray();
		nextMesh.RecalculateBounds();
		nextMesh.RecalculateNormals();
	}
}
