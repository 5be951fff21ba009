/*
 * Shows the cup contest battle result as a timed popup. When it is shown with battle data on the
 * model, it fills up to four player cards per team, lists the awards and picks win or loss
 * artwork. Awards with a positive add_amount get a two-stage effect scheduled through TimerUtils;
 * when the second stage starts, DoEffectTween writes a start time into mNumStartTime, and Update
 * then counts that slot's label up from mBaseNums to mEndNums. Update also counts down from
 * mTotTime and closes the panel at zero. Closing calls the model's battle end callback and
 * destroys the award effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Interface.Base;
using pb;

public class CupContestResultDetailPanel : CupContestBaseInjectPopView
{
	/// <summary>
	/// Cards per team; the second team's cards start at index TEAM_NUM.
	/// </summary>
	private const int TEAM_NUM = 4;

	public float totEffectDelay = 0.2f;
	public float effect1DelayTime = 0.2f;
	public float effect1z = 2f;
	public float effect2z = 0.5f;
	public float numStartDelay = 0f;
	public float flyingTime = 0.5f;
	public float stayTime = 0.25f;
	public bool isDestroyEffect = true;
	public float mNumTotTime = 0.5f;
	System.Random mRandom;

	private List<UISprite> mAwardIcons;
	private List<UILabel> mAwardNum;
	private List<UIEffectDisplay> mAwardEffect1;
	private List<UIEffectDisplay> mAwardEffect2;
	private List<CupContestEffect> mCupEffect;
	private UISprite mCupIcon;
	private UILabel mCupNum;
	private UILabel mAwardTip;
	private List<CupContestResultDetailPanelCard> mPlayerCards;
	private List<GameObject> mAwards = new List<GameObject>();
	private UILabel mTime;
	private UISprite mResultSp;
	private UISprite mMyTeamBg;
	private UISprite mTheirTeamBg;

	/// <summary>
	/// Realtime at which the popup was shown; the countdown in Update is measured from it.
	/// </summary>
	private float mStartTime = 0;
	private float mTotTime = 5.8f;
	private int mPointNum = 0;
	private float mLastTime = 0;
	private float mAddPointTimeGap = 0.6f;
	private string[] pointStr = new string[3] { ".", "..", "..." };

	private List<int> mBaseNums; // 用于计数
	/// <summary>
	/// These lists run parallel to mAwardNum, one entry per slot. mEndNums holds the final value,
	/// and mNumStartTime holds the whole second the count starts, where -1 or 0 means no count is
	/// running.
	/// </summary>
	private List<int> mEndNums;
	private List<int> mNumStartTime;

	private List<CupContestResultDetailPanelAwardCard> mAwardCards;

	public override void InjectOtherModels(List<IModel> modelsI)
	{
		mCupContestModel = modelsI[0] as CupContestModel;
		mGuideModel = modelsI[3] as GuideModel;

		// The models can arrive after the panel is already showing, so DoShow is rerun to make the
		// data appear.
		if (isShowing)
		{
			DoShow();
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	protected override void ToShow()
	{
		coverAlpha = 0.01f;
		isShowCoverPanel = true;
		base.ToShow();
		if (isShowing)
		{
			// Restarts the countdown on every new show.
			mStartTime = Time.realtimeSinceStartup;
		    DoShow();
		}
		else
			DoClose();
	}

	protected void DoShow()
	{
		if (mCupContestModel != null && mCupContestModel.battleResultData != null)
		{
			UpdateCards();
			UpdateAwards();
			UpdateResult();
		}
	}

	private void UpdateResult()
	{
		bool isWin = mCupContestModel.battleResultData.result == (int)BattleConst.BattleResultType.WIN;

		if(isWin)
		{
			mResultSp.spriteName = "panel_shengli";
			mMyTeamBg.spriteName = "panel_shenglilansedi";
			mTheirTeamBg.spriteName = "panel_shibaihongsesedi";
		}
		else
		{
			mResultSp.spriteName = "panel_shibai";
			mMyTeamBg.spriteName = "panel_shibaihongsesedi";
			mTheirTeamBg.spriteName = "panel_shenglilansedi";
		}

	}

	private void UpdateCards()
	{
		List<fight_result> teamOne = mCupContestModel.GetBattleResultTeam(0);
		List<fight_result> teamTwo = mCupContestModel.GetBattleResultTeam(1);
		int i;
		for (i = 0; i < mPlayerCards.Count; i++)
			mPlayerCards[i].SetEmpty();

		// Team one fills cards 0 to 3, and the local player's card plays its effect after
		// totEffectDelay. index is copied so each closure keeps its own value.
		for (i = 0; i < teamOne.Count && i < mPlayerCards.Count && i < TEAM_NUM; i++)
		{
			// 玩家自己
			mPlayerCards[i].SetData(teamOne[i]);
			if(SelfPlayer.inst != null && teamOne[i].user_id == SelfPlayer.inst.id)
			{
				int index = i;
				TimerUtils.ins.AddTask(totEffectDelay, () => {
					mPlayerCards[index].PlayEffect();
				});
			}
		}
		// Team two goes into cards 4 to 7, which is the second grid built in Awake.
		for (i = 0; i < teamTwo.Count && i + TEAM_NUM < mPlayerCards.Count && i < TEAM_NUM; i++)
			mPlayerCards[i + TEAM_NUM].SetData(teamTwo[i]);
	}

	private void UpdateAwards()
	{
		int i;
		for (i = 0; i < mAwardIcons.Count; i++) mAwardIcons[i].gameObject.SetActive(false);
		for (i = 0; i < mAwardNum.Count; i++) mAwardNum[i].gameObject.SetActive(false);

		List<award_info> awardInfos = mCupContestModel.battleResultData.award;

		for (i = 0; i < mAwards.Count; i++)
			mAwards[i].SetActive(i < awardInfos.Count);

		for (i = 0; i < mAwardCards.Count; i++)
			mAwardCards[i].SetEmpty();

		mCupIcon.gameObject.SetActive(false);
		mCupNum.gameObject.SetActive(false);

		Dictionary<int, int> awardTIds = new Dictionary<int, int>();
		bool hasGet9 = false;

		// index only advances for non-cup awards, so they pack into slots from 0 while template 20
		// goes to the separate cup slot.
		int index = 0, len = Mathf.Min(mAwardIcons.Count, mAwardNum.Count, mAwardEffect1.Count, mAwardEffect2.Count);
		for (i = 0; i < awardInfos.Count; i++)
		{
			// 排除试炼值
			if (awardInfos[i].template_id == 20)
			{
				// 送试炼值
					mCupIcon.gameObject.SetActive(true);
					mCupNum.gameObject.SetActive(true);
					IconUtils.LoadItemIcon(mCupIcon, awardInfos[i].template_id);	
					// The sign is written out explicitly: an amount of 5 shows +5 and an amount of
					// -3 shows -3.
					if(awardInfos[i].amount >= 0)
						mCupNum.text = "+" + awardInfos[i].amount;
					else
						mCupNum.text = "-" + (-awardInfos[i].amount);
			}
			else
			{
					mAwardIcons[index].gameObject.SetActive(true);
					mAwardNum[index].gameObject.SetActive(true);

				IconUtils.LoadItemIcon(mAwardIcons[index], awardInfos[i].template_id);
				ItemData item = new ItemData(awardInfos[i].template_id);

				int add_amount = awardInfos[i].add_amount;

				// Only non-box items with a bonus get the flying effect and the count-up. For
				// example, amount 10 with add_amount 20 counts the label from 10 to 30.
				if (add_amount > 0 && !item.IsTreasureBox())
				{
					showAddNumEffect(index, add_amount);
				}

				mBaseNums[index] = awardInfos[i].amount;
				mEndNums[index] = awardInfos[i].amount + add_amount;
				// The -1 keeps Update from counting until the effect chain sets a real start time.
				mNumStartTime[index] = -1;

					mAwardNum[index++].text = item.name + "X" + awardInfos[i].amount;
					if(!awardTIds.ContainsKey(awardInfos[i].template_id))
						awardTIds.Add(awardInfos[i].template_id, awardInfos[i].amount);

				if(item.IsTreasureBox())
					hasGet9 = true;
			}
		}

		bool isWin = mCupContestModel.battleResultData.result == (int)BattleConst.BattleResultType.WIN;
		if(isWin)
		{
			// On a win, the cards after the real awards show limit tips: for templates 3 and 5
			// when they were not awarded, and for 13 when no treasure box came. The lambda
			// advances the shared index.
			Action<int> addAward = tid =>
			{
				if(index < mAwardCards.Count)
					mAwardCards[index ++].SetItemFull(tid);
			};

			if(!awardTIds.ContainsKey(3))
				addAward(3);
			if(!awardTIds.ContainsKey(5))
			    addAward(5);
			if(!hasGet9)
				addAward(13);
		}
		
		mAwardTip.gameObject.SetActive(awardInfos != null && awardInfos.Count > 0);
	}

	private void showAddNumEffect(int i, int num)
	{
		TimerUtils.ins.AddTask(effect1DelayTime + totEffectDelay, () =>
		{
			// 第一段特效
			if(i < mAwardEffect1.Count)
			{
				// 播放第一段特效
				mAwardEffect1[i].PlayEffect(11040, new Vector3(0, 0, 1.5f), ob =>
				{
					DoEffectTween(ob, i);
				}, false);
			}
		});
	}

	private void DoEffectTween(GameObject ob, int i = -1)
	{
		// Both points scale with effect1z / 1.5. With effect1z 2 and slot 1, from is (-0.4, about
		// 0.83, 2) and to is (0.36, about -0.69, 2).
		Vector3 from = new Vector3((0.1f - i * 0.4f) * effect1z / 1.5f, 0.62f * effect1z / 1.5f, effect1z);
		Vector3 to = new Vector3(27 * effect1z / 1.5f / 100, -52 * effect1z / 1.5f / 100, effect1z);

		float v = to.y - from.y;
		// 增加随机洗
		if(mRandom == null) mRandom = new System.Random();
		// ra / 1000 is 1, 2 or 3, and 1 takes the default three-point curve.
		int ra = mRandom.Next(1000, 3999);
		TweenBezier posTween1;
		switch(ra / 1000)
		{
			case 2:
				posTween1 = TweenBezier.Begin(ob, flyingTime, new Vector3[6]{ 
					from, 
					from, 
					from, 
					new Vector3(to.x + 2, from.x + v / 5, effect1z), 
					new Vector3(from.x - 1, from.x + v / 4, effect1z), 
					to
				});
				break;
			case 3:	
				posTween1 = TweenBezier.Begin(ob, flyingTime, new Vector3[6]{ 
					from, 
					from, 
					from, 
					new Vector3(to.x + 2, from.x - v, effect1z), 
					new Vector3(from.x, from.x + v / 2, effect1z), 
					to
				});
				break;
			default:
				posTween1 = TweenBezier.Begin(ob, flyingTime, new Vector3[3]{ 
					from, 
					new Vector3(0, 0, effect1z), 
					to
				});
				break;
		}
		posTween1.SetOnFinished(() => {
			// Holds the effect still for stayTime by tweening between three equal points.
			TweenBezier posTween2 = TweenBezier.Begin(ob, stayTime, new Vector3[3]{ 
				ob.transform.localPosition, 
				ob.transform.localPosition, 
				ob.transform.localPosition
			});
			if(i > -1)
				posTween2.SetOnFinished(() => {
					if(isDestroyEffect)
						mAwardEffect1[i].DestroyEffect();
					
					// 第二段特效
					if(i < mAwardEffect2.Count)
					{
						mAwardEffect2[i].PlayEffect(11037, new Vector3(0, 0, effect2z), null, false, false, 1);
						TimerUtils.ins.AddTask(numStartDelay, () =>
						{
							// Adding 0.5 before flooring rounds to the nearest whole second, which
							// Update then uses as the count start.
							mNumStartTime[i] = Mathf.FloorToInt(Time.realtimeSinceStartup + 0.5f);
						});
					}
				});
		});
	}

	protected void DoClose()
	{
		// The callback fires on every close, including the automatic one when the countdown ends.
		if(mCupContestModel != null && mCupContestModel.battleEndCallBack != null)
			mCupContestModel.battleEndCallBack();
		
		for (int i = 0; i < mAwardEffect1.Count; i++)
				mAwardEffect1[i].DestroyEffect();
		for (int i = 0; i < mAwardEffect2.Count; i++)
				mAwardEffect2[i].DestroyEffect();
	}

	private void Awake()
	{
		mAwardTip = Find<UILabel>("awardLabel");
		mTime = Find<UILabel>("btnClose/btnTime");
		mResultSp = Find<UISprite>("resultSp");
		mMyTeamBg = Find<UISprite>("team1");
		mTheirTeamBg = Find<UISprite>("team2");

		mAwards = new List<GameObject>();
		mAwardIcons = new List<UISprite>();
		mAwardNum = new List<UILabel>();
		mAwardEffect1 = new List<UIEffectDisplay>();
		mAwardEffect2 = new List<UIEffectDisplay>();
		mCupEffect = new List<CupContestEffect>();
		mPlayerCards = new List<CupContestResultDetailPanelCard>();

		mAwardCards = new List<CupContestResultDetailPanelAwardCard>();

		mCupIcon = Find<UISprite>("cupAward/icon");
		mCupNum = Find<UILabel>("cupAward/name");

		mBaseNums = new List<int>();
		mEndNums = new List<int>();
		mNumStartTime = new List<int>();

		GameObject awardPre = Find("awards/awardPre");
		UIGrid awards = Find<UIGrid>("awards");
		int i;
		// Builds five award slots from the prefab. Each pass adds one entry to every per-slot
		// list, so the indexes line up across them.
		for (i = 1; i <= 5; i++)
		{
			GameObject item = GameUITools.AddNewChild(awards.gameObject, awardPre);
			mAwards.Add(item);
			mAwardCards.Add(NGUITools.AddMissingComponent<CupContestResultDetailPanelAwardCard>(item));
			mAwardIcons.Add(GameUITools.FindChild<UISprite>(item, "icon"));
			mAwardNum.Add(GameUITools.FindChild<UILabel>(item, "name"));
			mAwardEffect1.Add(GameUITools.FindChild<UIEffectDisplay>(item, "awardEffect1"));
			mAwardEffect2.Add(GameUITools.FindChild<UIEffectDisplay>(item, "awardEffect2"));
			mCupEffect.Add(GameUITools.FindChild<CupContestEffect>(item, "effectHodle"));

			mBaseNums.Add(0);
			mEndNums.Add(0);
			mNumStartTime.Add(-1);
		}
		awardPre.SetActive(false);
		awards.repositionNow = true;
		awards.Reposition();

		GameObject cardPre = Find("card");
		// Two team grids of TEAM_NUM cards each, with team one first.
		for (i = 1; i <= 2; i++)
		{
			UIGrid cards = Find<UIGrid>("team" + i + "/cards");
			for (int j = 1; j <= TEAM_NUM; j++)
			{
				GameObject card = GameUITools.AddNewChild(cards.gameObject, cardPre);
				mPlayerCards.Add(NGUITools.AddMissingComponent<CupContestResultDetailPanelCard>(card));
			}
			awards.repositionNow = true;
			awards.Reposition();
		}
		cardPre.SetActive(false);

		UIEventListener.Get(Find("btnClose")).onClick = OnClickClose;
	}

	private void OnClickClose(GameObject go = null)
	{
		Show(false);
	}

	private void Update()
	{
		if(isShowing)
		{
			float curTime = (Time.realtimeSinceStartup - mStartTime);
			float leftTime = Mathf.Max(0, mTotTime - curTime);

			if(Time.realtimeSinceStartup > mLastTime + mAddPointTimeGap)
			{
				mPointNum ++;
				if(mPointNum >= pointStr.Length)
					mPointNum = 0;
				mLastTime = Time.realtimeSinceStartup;
			}
			mPointNum = pointStr.Length - 1;

			if(mTime != null)
				mTime.text = "(" + Mathf.Floor(leftTime) + "\u79D2" + pointStr[mPointNum] + ")";

			// Closes through the same path as the close button.
			if((mTotTime - curTime) <= 0)
			{
				OnClickClose();
			}
			else
			{
				// 数值效果
				for(int i = 0; i < mNumStartTime.Count; i ++)
				{
					// For example, base 10, end 30, mNumTotTime 0.5 and 0.25 s since the start
					// gives 10 + floor(20 * 0.5) = 20. The Min holds the value at 30 once the time
					// has passed.
					if(mNumStartTime[i] > 0)
					{
						float effectTime = Time.realtimeSinceStartup - mNumStartTime[i];
						effectTime = Mathf.Max(0, effectTime);
						
						float per = effectTime / mNumTotTime;
						int curNum = mBaseNums[i] + Mathf.FloorToInt((mEndNums[i] - mBaseNums[i]) * per);
						curNum = Mathf.Min(curNum, mEndNums[i]);

						// Replaces only the text after the last X, keeping the item name prefix.
						int e = mAwardNum[i].text.LastIndexOf("X");
						if(e >= 0)
							mAwardNum[i].text = mAwardNum[i].text.Substring(0, e) + "X" + curNum;
					}
				}
			}
		}
	}
}
