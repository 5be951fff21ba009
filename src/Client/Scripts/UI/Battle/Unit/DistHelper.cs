/*
 * Wraps Vector3.Distance to give the straight-line distance between two points.
 */
using UnityEngine;

public class DistHelper
{
	public static float Distance3D(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b);
	}
}
