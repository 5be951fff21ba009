/*
 * Builds one mesh from several polygons and supplies circular cut outlines. GetCircleCollider
 * scales and offsets a fixed 40-point outline and returns it both as Vector2s and as IntPoints for
 * clipping. CreateNewPolygonMesh triangulates each polygon and appends it to the component's mesh,
 * keeping the earlier polygons.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class BattleCullingUnit :MonoBehaviour
{
	/// <summary>
	/// Shared by all instances and built once on first request. The points run clockwise from the
	/// top with radii close to 1, so the outline is a slightly uneven circle.
	/// </summary>
	static List<Vector2> circleRandomList = null;
	public static List<Vector2> GetCircleRandomList()
	{
		if (circleRandomList == null)
		{
			circleRandomList = new List<Vector2>();
			circleRandomList.Add(new Vector2(0.000f, 1.031000f));
			circleRandomList.Add(new Vector2(0.156000f, 0.977000f));
			circleRandomList.Add(new Vector2(0.309000f, 0.980000f));
			circleRandomList.Add(new Vector2(0.434000f, 0.880000f));
			circleRandomList.Add(new Vector2(0.588000f, 0.822000f));
			circleRandomList.Add(new Vector2(0.650000f, 0.696000f));
			circleRandomList.Add(new Vector2(0.809000f, 0.607000f));
			circleRandomList.Add(new Vector2(0.851000f, 0.450000f));
			circleRandomList.Add(new Vector2(0.951000f, 0.352000f));
			circleRandomList.Add(new Vector2(0.938000f, 0.208000f));
			circleRandomList.Add(new Vector2(1.020000f, 0.100000f));
			circleRandomList.Add(new Vector2(0.988000f, -0.100000f));
			circleRandomList.Add(new Vector2(0.901000f, -0.254000f));
			circleRandomList.Add(new Vector2(0.910000f, -0.409000f));
			circleRandomList.Add(new Vector2(0.790000f, -0.560000f));
			circleRandomList.Add(new Vector2(0.747000f, -0.691000f));
			circleRandomList.Add(new Vector2(0.588000f, -0.820000f));
			circleRandomList.Add(new Vector2(0.454000f, -0.860000f));
			circleRandomList.Add(new Vector2(0.309000f, -0.966000f));
			circleRandomList.Add(new Vector2(0.156000f, -0.939000f));
			circleRandomList.Add(new Vector2(0.000000f, -1.023000f));
			circleRandomList.Add(new Vector2(-0.156000f, -0.968000f));
			circleRandomList.Add(new Vector2(-0.309000f, -0.967000f));
			circleRandomList.Add(new Vector2(-0.454000f, -0.880000f));
			circleRandomList.Add(new Vector2(-0.588000f, -0.839000f));
			circleRandomList.Add(new Vector2(-0.707000f, -0.687000f));
			circleRandomList.Add(new Vector2(-0.809000f, -0.620000f));
			circleRandomList.Add(new Vector2(-0.891000f, -0.421000f));
			circleRandomList.Add(new Vector2(-0.921000f, -0.262000f));
			circleRandomList.Add(new Vector2(-0.988000f, -0.150000f));
			circleRandomList.Add(new Vector2(-0.950000f, 0.000000f));
			circleRandomList.Add(new Vector2(-0.988000f, 0.120000f));
			circleRandomList.Add(new Vector2(-0.921000f, 0.284000f));
			circleRandomList.Add(new Vector2(-0.891000f, 0.447000f));
			circleRandomList.Add(new Vector2(-0.789000f, 0.580000f));
			circleRandomList.Add(new Vector2(-0.767000f, 0.685000f));
			circleRandomList.Add(new Vector2(-0.588000f, 0.75f));
			circleRandomList.Add(new Vector2(-0.540000f, 0.875000f));
			circleRandomList.Add(new Vector2(-0.329000f, 0.905000f));
			circleRandomList.Add(new Vector2(-0.156000f, 0.970000f));
		}
		return circleRandomList;
	}

	MeshFilter meshFilter;
	Mesh nextMesh;
	PolygonCollider2D pc2d;
	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();
		// This 20-sided collider is disabled, so it takes no part in collisions.
		pc2d = gameObject.AddComponent<PolygonCollider2D>();
		pc2d.CreatePrimitive(20, new Vector2(0.5f, 0.5f));
		pc2d.enabled = false;
		// Empties the mesh at start so that later polygons are appended to nothing.
		PrePolygonMesh();
	}
	public Vector2[] GetCircleCollider(Vector2 offset,float radius,out List<IntPoint> outList)
	{
		outList = new List<IntPoint>();
		List<Vector2> v2List = GetCircleRandomList();
		Vector2[] keyPoints = new Vector2[v2List.Count];
		for (int i = 0; i < v2List.Count; i++)
		{
			// Scale is 0.5·radius/100. With radius 200 and offset (3,2), the point (0,1.031)
			// becomes (3, 3.031).
			keyPoints[i] = new Vector2(v2List[i].x * 0.5f * (radius / 100) + offset.x, v2List[i].y * 0.5f * (radius / 100) + offset.y);
			outList.Add(BattleClipper.Vector2ToIntPoint(keyPoints[i]));
		}
		return keyPoints;
	}

	/// <summary>
	/// Both this method and CreateNewPolygonMesh prepare the mesh only when nextMesh is null, so
	/// whichever runs first takes meshFilter.mesh and empties it.
	/// </summary>
	public void PrePolygonMesh()
	{
		if (nextMesh == null)
		{
			nextMesh = meshFilter.mesh;
			// Triangles are cleared before vertices because Unity rejects triangle indices that
			// point past the vertex array.
			nextMesh.triangles = new int[0];
			nextMesh.vertices = new Vector3[0];
		}
	}

	public void CreateNewPolygonMesh(Vector2[] points)
	{
		if (nextMesh == null)
		{
			nextMesh = meshFilter.mesh;
			nextMesh.triangles = new int[0];
			nextMesh.vertices = new Vector3[0];
		}
		// New triangle indices are offset by the existing vertex count. If the mesh already holds
		// 40 vertices, local index 0 becomes 40.
		int _oldPointsCount = nextMesh.vertices.Length;
		Triangulator tr = new Triangulator(points);
		int[] ts = tr.Triangulate();
		List<int> triangles = new List<int>(nextMesh.triangles);
		List<Vector3> vtes = new List<Vector3>(nextMesh.vertices);

		for (int i = 0; i < points.Length; i++)
		{
			vtes.Add(new Vector3(points[i].x, points[i].y, 0));
		}
		for (int i = 0; i < ts.Length; i++)
		{
			triangles.Add(ts[i] + _oldPointsCount);
		}
		// Vertices are assigned before triangles so the new indices are already in range.
		nextMesh.vertices = vtes.ToArray();
		nextMesh.triangles = triangles.ToArray();


	}
}
