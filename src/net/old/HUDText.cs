/*
 * Plain data holder grouping a world position, two strings and a stay duration.
 */
using UnityEngine;

public class HUDAddData{
	public Vector3 worldPos;
	public string type;
	public string value;
	public float stayDuration;
}
