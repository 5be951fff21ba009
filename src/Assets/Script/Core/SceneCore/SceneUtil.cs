/*
 * Scene helpers: recursive layer setting, parsing template strings into vectors, bounds and rects,
 * XZ-plane distance, random points, and picking random list elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneUtil
{
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach(Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}
		
		
	public static Vector3 Multiply(Vector3 v1, Vector3 v2)
	{
		return new Vector3(v1.x * v2.x, v1.y * v2.y, v1.z * v2.z);
	}

	public static Vector3 Template2DToVector(string raw)
	{
		string[,] data = TemplateUtil.ParseFieldTo2DArray(raw);
		return new Vector3(float.Parse(data[0, 0]), float.Parse(data[0, 1]), float.Parse(data[0, 2]));
	}

	public static Vector3[] Template2DToVectors(string raw)
	{
		List<Vector3> vecList = new List<Vector3>();
		string[,] data = TemplateUtil.ParseFieldTo2DArray(raw);
		int count = data.GetLength(0);
		for (int i = 0; i < count; i++)
		{
			vecList.Add(new Vector3(float.Parse(data[i, 0]), float.Parse(data[i, 1]), float.Parse(data[i, 2])));
		}
		return vecList.ToArray();
	}

	public static Bounds[] Template2DToBounds(string raw)
	{
		List<Bounds> boundsList = new List<Bounds>();
		string[,] data = TemplateUtil.ParseFieldTo2DArray(raw);
		int count = data.GetLength(0);
		// Rows are read in pairs, row i as min and row i+1 as max. With an odd row count, the last
		// max read goes out of range and throws.
		for (int i = 0; i < count; i += 2)
		{
			Bounds bounds = new Bounds();
			bounds.min = new Vector3(float.Parse(data[i, 0]), float.Parse(data[i, 1]), float.Parse(data[i, 2]));
			bounds.max = new Vector3(float.Parse(data[i + 1, 0]), float.Parse(data[i + 1, 1]), float.Parse(data[i + 1, 2]));
			boundsList.Add(bounds);
		}
		return boundsList.ToArray();
	}
		
	public static Rect Template2DToRect(string raw)
	{
		Rect rect = new Rect();
		string[,] data = TemplateUtil.ParseFieldTo2DArray(raw);
		// Only columns 0 and 2 are read, so the template's x and z become the rect's x and y, with
		// one corner per row.
		rect.min = new Vector3(float.Parse(data[0, 0]), float.Parse(data[0, 2]));
		rect.max = new Vector3(float.Parse(data[1, 0]), float.Parse(data[1, 2]));
		return rect;
	}

	public static float DistanceXZ(Vector3 v1, Vector3 v2)
	{
		// Ignores y: (0,5,0) to (3,0,4) gives 5.
		return Mathf.Sqrt(Mathf.Pow(v1.x - v2.x, 2) + Mathf.Pow(v1.z - v2.z, 2));
	}

	public static Vector3 LerpTerminal(Vector3 current, Vector3 terminal, float stopDistance)
	{
		// Returns the point stopDistance short of terminal on the way from current, clamped at
		// current. For example, current (0,0,0), terminal (10,0,0) and stop 2 give (8,0,0).
		return Vector3.MoveTowards(terminal, current, stopDistance);
	}
		
	public static Vector3 RandomPointInRadius(Vector3 center, float radius)
	{
		radius = UnityEngine.Random.Range(0, radius);
		// The int overload of Random.Range excludes 360, so the angle is a whole degree from 0 to
		// 359. The distance from center is drawn uniformly in [0, radius].
		float angle = UnityEngine.Random.Range(0, 360) * Mathf.Deg2Rad;
		return new Vector3(center.x + Mathf.Cos(angle) * radius, center.y, center.z + Mathf.Sin(angle) * radius);
	}

	public static Vector3 RandomPointInBounds(Bounds[] bounds)
	{
		Bounds bound = bounds[UnityEngine.Random.Range(0, bounds.Length)];
		Vector3 min = bound.min;
		Vector3 max = bound.max;
		return min + new Vector3((max.x - min.x) * UnityEngine.Random.Range(0, 1f), (max.y - min.y) * UnityEngine.Random.Range(0, 1f), (max.z - min.z) * UnityEngine.Random.Range(0, 1f));
	}

	public static string MoveEnableToTip(BitBool moveEnable)
	{
		string tip = null;
		return tip;
	}
		
	public static List<T> GetMaxDifferent<T>(List<T> list, int n)
	{
		List<T> arr = new List<T>();
		int m = list.Count;
		if (n == 0 || m == 0)
		{
			return arr;
		}
		// When n is at most the list size, one random element is taken and the rest is recursed on
		// without it, so nothing repeats. When n is larger, all elements are taken first and the
		// remainder is recursed. A list of 3 with n 5 yields 3 distinct elements, then 2 distinct
		// ones.
		if (n <= m)
		{
			int r = UnityEngine.Random.Range(0, m);
			arr.Add(list[r]);
			List<T> temp = list.GetRange(0, r);
			temp.AddRange(list.GetRange(r + 1, m - r - 1));
			arr.AddRange(GetMaxDifferent(temp, n - 1));
		}
		else
		{
			arr.AddRange(GetMaxDifferent(list, m));
			arr.AddRange(GetMaxDifferent(list, n - m));
		}
		return arr;
	}
}
