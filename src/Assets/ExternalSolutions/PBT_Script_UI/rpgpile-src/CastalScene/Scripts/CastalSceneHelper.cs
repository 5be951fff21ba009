/*
 * Tweens the castle camera's local position with an NGUI TweenPosition added in Awake, and keeps
 * one player object per PlayerType, of which only the last one shown stays active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CastalSceneHelper : MonoBehaviour
{
	protected TweenPosition cameraTweenPosition;
	public enum PlayerType
	{
		main,
		bag,
		cloth
	}
	
	public CastalSceneHelper inst;
	
	private Dictionary<PlayerType, GameObject > mPlayers = new Dictionary<PlayerType, GameObject >();

	void Awake()
	{
		inst = this;

		cameraTweenPosition  = NGUITools.AddMissingComponent<TweenPosition>(gameObject);
    }
    	
	public void MoveCastalCamera(Vector3 newPosition,Vector3 toPosition,float duration = 0.65f,Action callBack = null)
	{ 
		Vector3 toXNewPos = toPosition;
		// Both ends take the current z, so the tween moves only in x and y.
		toPosition.z = newPosition.z = transform.localPosition.z;

		cameraTweenPosition.from = newPosition;
		cameraTweenPosition.to = toPosition;
		cameraTweenPosition.duration = duration;
		cameraTweenPosition.SetStartToCurrentValue();
		cameraTweenPosition.ResetToBeginning();
		cameraTweenPosition.method = UITweener.Method.EaseInOut;
		// Clearing first stops a callback from an earlier move from firing when this move
		// finishes.
		cameraTweenPosition.onFinished.Clear();
		cameraTweenPosition.AddOnFinished(() =>
		{
            if(callBack != null)
                callBack();
        });
		cameraTweenPosition.PlayForward();
	}

	public void ShowPlayer(PlayerType type,GameObject player)
	{
		if(mPlayers.ContainsKey(type))
			mPlayers[type] = player;
		else
			mPlayers.Add(type,player);
		
		// Only the object just given stays active; every other stored player, of any type, is
		// deactivated.
		foreach(GameObject go in mPlayers.Values)
			go.SetActive(go == player);
	}

	public void HidePlayer(PlayerType type)
	{
	}
}
