/*
 * Shows an animated status word on the background layer, built from pooled sprites chosen by
 * SignType. Setting a new SignType after Awake rebuilds the row. Clear returns the sprites to the
 * pool and stops any tween or pending timer, RefreshView lays the new sprites out in the grid, and
 * a 0.1 s timer then starts a looping jump animation.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AutoSignView : PopContainer
{
	private UIGrid grid;
	private UISprite word;
	private ObjectPool<UISprite> wordPool;
	private AutoSignType mSignType;
	private bool inited;

	/// <summary>
	/// Indexed by (int)SignType; a null entry or an out-of-range index shows no sprites.
	/// </summary>
	public List<List<string>> strList = new List<List<string>>()
	{
		null,new List<string>
		{
			"word_z","word_d","word_x","word_l","word_zhong","word_dian","word_dian","word_dian"
		},
		new List<string>
		{

			"panel-guan",

			"word_zh",
			"word_zhong","word_dian","word_dian","word_dian"
		},
		new List<string>
		{
			"word_z",
			"word_d",
			"word_zh",
			"word_dou",
			"word_zhong",
			"word_dian",
			"word_dian",
			"word_dian"
		}
	};
	private List<UISprite> cacheList = new List<UISprite>();
	private Sequence sequence;
	private int timerId;
	
	public AutoSignType SignType
	{
		get { return mSignType; }
		set
		{
			if(mSignType==value)
				return;
			mSignType = value;
			if(inited)
				RefreshView();
		}
	}

	private void Clear()
	{
		foreach (var uiSprite in cacheList)
		{
			uiSprite.gameObject.SetActive(false);
			wordPool.ReturnObject(uiSprite);
		}
		cacheList.Clear();
		if (sequence != null)
		{
			sequence.Kill(false);
			sequence = null;
		}
		// A timerId of 0 means no task is pending, and the task callback resets it to 0 before
		// starting the tween.
		if (timerId != 0)
		{
			TimerUtils.ins.DelTask(timerId);
			timerId = 0;
		}
	}

	public override void Dispose()
	{
		Clear();
		base.Dispose();
	}

	
	private UISprite AddSprite(string sprName)
	{
		var wordSprite = wordPool.GetObject();
		wordSprite.gameObject.SetActive(true);
		wordSprite.spriteName = sprName;
		wordSprite.MakePixelPerfect();
		wordSprite.transform.parent = grid.transform;
		wordSprite.transform.localScale = Vector3.one * 0.8f;
		cacheList.Add(wordSprite);
		return wordSprite;
	}

	private void RefreshView()
	{
		Clear();
		if (SignType == AutoSignType.None)
			return;
		var typeInt = (int)SignType;
		if (typeInt < strList.Count)
		{
			var list = strList[typeInt];
			if (list != null)
			{
				foreach (var signWord in list)
				{
					AddSprite(signWord);
				}
				grid.cellWidth = 30f;
				grid.Reposition();
			}
		}
		// The tween starts 0.1 s later and reads each sprite's position at that moment as its jump
		// target.
		timerId = TimerUtils.ins.AddTask(0.1f, () =>
		{
			timerId = 0;
			InitTween();
		}, 1);
	}

	private void InitTween()
	{
		if(cacheList.Count == 0)
			return;
		sequence = DOTween.Sequence();
		// autoKill is off, so the looping sequence survives until Clear kills it.
		sequence.autoKill = false;
		for (int i = 0; i < cacheList.Count; i++)
		{
			var go = cacheList[i];
			var to = go.transform.localPosition;
			// Each sprite jumps in place to its own position, height 10, once per 0.44 s. Join
			// runs all the jumps in parallel with the same 0.08 s delay.
			sequence.Join(go.transform.DOLocalJump(to, 10, 1, 0.44f).SetDelay(0.08f));
		}
		
		sequence.Play().SetLoops(-1);
		sequence.OnKill(() => { sequence = null; });
	}

	void Awake()
	{
		parent = GameUITools.background.gameObject;
		hideOutScreen = true;
		grid = Find<UIGrid>("Grid");
		grid.transform.position = new Vector3(0f, 234f, 0f);
		word = Find<UISprite>("word");
		word.gameObject.SetActive(false);
		wordPool = new ObjectPool<UISprite>(word, 1, 7);
		inited = true;
		RefreshView();
	}
}
