/*
 * Triangulates a simple polygon by ear clipping. The constructor copies the points; Triangulate
 * walks the vertices in the order that makes the signed Area positive, then repeatedly asks Snip
 * whether corner u, v, w is a convex ear with no other remaining vertex inside it, records that
 * triangle and removes v. The result lists point indices three per triangle, and is empty for
 * fewer than three points.
 */
using System.Collections.Generic;
using UnityEngine;

//简单多边形的耳切三角化, 返回points的下标
public class Triangulator
{
	private List<Vector2> m_points;

	public Triangulator(Vector2[] points)
	{
		m_points = new List<Vector2>(points);
	}

	public int[] Triangulate()
	{
		List<int> indices = new List<int>();

		int n = m_points.Count;
		if (n < 3)
			return indices.ToArray();

		int[] V = new int[n];
		if (Area() > 0)
		{
			for (int v = 0; v < n; v++)
				V[v] = v;
		}
		else
		{
			for (int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}

		int nv = n;
		// Bounds the search: if 2 * nv tries pass without finding an ear, as with degenerate or
		// self-intersecting input, the triangles found so far are returned.
		int count = 2 * nv;
		for (int v = nv - 1; nv > 2; )
		{
			if ((count--) <= 0)
				return indices.ToArray();

			int u = v;
			if (nv <= u)
				u = 0;
			v = u + 1;
			if (nv <= v)
				v = 0;
			int w = v + 1;
			if (nv <= w)
				w = 0;

			if (Snip(u, v, w, nv, V))
			{
				indices.Add(V[u]);
				indices.Add(V[v]);
				indices.Add(V[w]);
				for (int s = v, t = v + 1; t < nv; s++, t++)
					V[s] = V[t];
				nv--;
				count = 2 * nv;
			}
		}

		indices.Reverse();
		return indices.ToArray();
	}

	private float Area()
	{
		int n = m_points.Count;
		float A = 0.0f;
		for (int p = n - 1, q = 0; q < n; p = q++)
		{
			Vector2 pval = m_points[p];
			Vector2 qval = m_points[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f);
	}

	private bool Snip(int u, int v, int w, int n, int[] V)
	{
		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];
		// A cross product below float.Epsilon marks a reflex or collinear corner, which cannot be
		// an ear.
		if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;
		for (int p = 0; p < n; p++)
		{
			if ((p == u) || (p == v) || (p == w))
				continue;
			if (InsideTriangle(A, B, C, m_points[V[p]]))
				return false;
		}
		return true;
	}

	private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float cCROSSap = (C.x - B.x) * (P.y - B.y) - (C.y - B.y) * (P.x - B.x);
		float bCROSScp = (A.x - C.x) * (P.y - C.y) - (A.y - C.y) * (P.x - C.x);
		float aCROSSbp = (B.x - A.x) * (P.y - A.y) - (B.y - A.y) * (P.x - A.x);
		return ((cCROSSap >= 0.0f) && (bCROSScp >= 0.0f) && (aCROSSbp >= 0.0f));
	}
}
