/*
 * Holds a destructible terrain outline as EdgeCollider2D loops, with a matching list of clipping
 * polygons. Awake closes each loop by repeating its first point and builds the polygons from it.
 * SetBrokenColliders takes a clipping result, reuses the existing colliders in order, destroys the
 * extras or adds new ones, and then rebuilds the polygons from the updated colliders.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class BattleDestructionUnit : MonoBehaviour
{
	List<EdgeCollider2D> ec2dList = new List<EdgeCollider2D>();
	List<List<IntPoint>> resultList = new List<List<IntPoint>>();
	void Awake()
	{
		List<EdgeCollider2D> l = new List<EdgeCollider2D>();
		GetComponents<EdgeCollider2D>(l);
		for (int i = 0; i < l.Count; i++)
		{
			List<Vector2> v2s = new List<Vector2>(l[i].points);
			v2s.Add(new Vector2(v2s[0].x, v2s[0].y));
			l[i].points = v2s.ToArray();
			ec2dList.Add(l[i]);
		}
		resultList.Clear();
		for (int i = 0; i < ec2dList.Count; i++)
		{
			resultList.Add(BattleClipper.CreatePolygon(ec2dList[i].points));
		}
	}

	/// <summary>
	/// Both getters return the live list, not a copy, so changes made by a caller alter this unit's
	/// state.
	/// </summary>
	public List<List<IntPoint>> GetBrokenCollidersTest()
	{
		return resultList;
	}


	public List<List<IntPoint>> GetBrokenColliders()
	{
		return resultList;
	}

	public void SetBrokenColliders(List<List<IntPoint>> solution)
	{
		List<EdgeCollider2D> list = new List<EdgeCollider2D>();
		// Example: with 3 colliders and 2 polygons, the first two are reused and the third is
		// destroyed. With 2 colliders and 3 polygons, one collider is added.
		if (ec2dList.Count >= solution.Count)
		{
			for (int i = 0; i < ec2dList.Count; i++)
			{
				if (solution.Count > i)
				{
					// Appending the first point closes the loop; this also modifies the caller's
					// solution list.
					solution[i].Add(solution[i][0]);
					ec2dList[i].points = BattleClipper.PolygonToArray(solution[i]);
					list.Add(ec2dList[i]);
				}
				else
				{
					// The destroyed collider is left out of the new list, so it is never read
					// again.
					GameObject.Destroy(ec2dList[i]);
				}
			}
		}
		else
		{
			for (int i = 0; i < solution.Count; i++)
			{
				if (ec2dList.Count > i)
				{
					solution[i].Add(solution[i][0]);
					ec2dList[i].points = BattleClipper.PolygonToArray(solution[i]);
					list.Add(ec2dList[i]);
				}
				else
				{
					var ec2d = gameObject.AddComponent<EdgeCollider2D>();
					solution[i].Add(solution[i][0]);
					ec2d.points = BattleClipper.PolygonToArray(solution[i]);
					list.Add(ec2d);
				}
			}

		}

		ec2dList = list;
		resultList.Clear();
		// Rebuilt from the collider points, which now include the closing point.
		for (int i = 0; i < ec2dList.Count; i++)
		{
			resultList.Add(BattleClipper.CreatePolygon(ec2dList[i].points));
		}
	}
}
