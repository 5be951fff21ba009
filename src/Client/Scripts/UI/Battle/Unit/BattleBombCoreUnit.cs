/*
 * Small square trigger inside the bomb that reports the first terrain piece
 * (BattleDestructionUnit) or player (BattlePlayerUnit) it touches to the callback set by
 * BattleBombAOEUnit.
 */
using System;
using ClipperLib;
using UnityEngine;

public class BattleBombCoreUnit : MonoBehaviour
{
	private Action<GameObject> explosionCallBack = null;

	void Awake()
	{
		var bc2d = NGUITools.AddMissingComponent<BoxCollider2D>(this.gameObject);
		bc2d.isTrigger = true;
		bc2d.size = new Vector2(0.3f,0.3f);
	}

	public void SetExplosionCallBack(Action<GameObject> a)
	{
		explosionCallBack = a;
	}

	/// <summary>
	/// Terrain is checked first; a player is considered only when the collider has no destruction
	/// unit. The hit object is passed on so the parent can ignore its own launcher.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{

		var bdu = other.GetComponent<BattleDestructionUnit>();
		if (bdu != null)
		{
			if (explosionCallBack != null)
			{
				DebugUtil.Log("导弹撞到了地面 = " + other.gameObject);
				explosionCallBack(other.gameObject);
			}
		}
		else
		{
			var u = other.GetComponent<BattlePlayerUnit>();
			if (u != null)
			{
				if (explosionCallBack != null)
				{
					DebugUtil.Log("导弹撞到了人 = " + other.gameObject);
					explosionCallBack(other.gameObject);
				}
			}	
		}
	}
}
