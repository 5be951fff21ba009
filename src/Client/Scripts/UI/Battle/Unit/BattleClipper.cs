/*
 * Extends the Clipper polygon library with helpers that convert Unity Vector2 points to its
 * integer IntPoint coordinates and back by scaling by 10000, so 1.23456 becomes 12346 and returns
 * as 1.2346.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class BattleClipper : Clipper
{
	//世界坐标与Clipper整数坐标的比例
	private const float SCALE = 10000f;

	public static IntPoint Vector2ToIntPoint(Vector2 v2)
	{
		// Rounding keeps four decimal places; finer detail is lost.
		return new IntPoint(Mathf.RoundToInt(v2.x * SCALE), Mathf.RoundToInt(v2.y * SCALE));
	}

	private static Vector2 IntPointToVector2(IntPoint ip)
	{
		return new Vector2(ip.X / SCALE, ip.Y / SCALE);
	}

	public static List<IntPoint> CreatePolygon(Vector2[] points)
	{
		List<IntPoint> polygon = new List<IntPoint>(points.Length);
		for (int i = 0; i < points.Length; i++)
		{
			polygon.Add(Vector2ToIntPoint(points[i]));
		}
		return polygon;
	}

	public static Vector2[] PolygonToArray(List<IntPoint> polygon)
	{
		Vector2[] points = new Vector2[polygon.Count];
		for (int i = 0; i < polygon.Count; i++)
		{
			points[i] = IntPointToVector2(polygon[i]);
		}
		return points;
	}
}
