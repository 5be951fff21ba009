/*
 * Shows the guide battle's result popup. Once the guide model is injected and the panel is
 * showing, it builds a 3D avatar copied from the player's own avatar, plays a victory or defeat
 * animation, switches between the win and lose layouts, and fills the award slots on a win. A
 * repeating timer counts down from 15 and then closes the panel. Closing removes the animation
 * listener, disposes the avatar, stops the timer and invokes the guide model's battle-end
 * callback.
 */
using System;
using Module.Log;
using System.Collections.Generic;
using Interface.Base;
using pb;
using UnityEngine;
using Object = UnityEngine.Object;

public class GuideBattleResultDetailPanel : PopContainer
{
	#region fields
	protected CupContestModel mCupContestModel;
	protected BattleModel mBattleModel;
	protected ChatModel mChatModel;
	protected GuideModel mGuideModel;

    /// <summary>
    /// Five award slots cloned from awardPre in Awake; mAwardIcons and mAwardNum hold the icon and
    /// label of the slot at the same index.
    /// </summary>
    private List<GameObject> mAwards = new List<GameObject>();

    private GameObject modelTex;
    private GameObject awardPre;
    private List<UISprite> mAwardIcons;
    private List<UILabel> mAwardNum;
    private GameObject winHoder;
    private GameObject loseHoder;

    private UILabel btnTime;

    private GameObject wingObj;
    private UISprite resultSp;

    /// <summary>
    /// Handle of the countdown task; -1 means no task was added, and StopTimerHandler deletes only
    /// positive handles.
    /// </summary>
    private int timerHandler = -1;

    private readonly Vector3 Rotation = new Vector3(0, 177, 0);
    private readonly Vector3 Position = new Vector3(0, -92.2f, -86.81f);

    private AvatarView view;
    private AnimateAvatarInfo info;
	#endregion

	#region override methods
	public override int[] OtherModelId { get { return new int[] { 24, 20, 7, 2 }; } }
	/// <summary>
	/// Only the first and fourth injected models are kept. If the panel is already showing when
	/// they arrive, DoShow runs now, because it does nothing while mGuideModel is null.
	/// </summary>
	public override void InjectOtherModels(List<IModel> modelsI)
	{
	    mCupContestModel = modelsI[0] as CupContestModel;
        mGuideModel = modelsI[3] as GuideModel;

        if (isShowing)
        {
            DoShow();
        }
	}
    /// <summary>
    /// Builds five award slots under the awards grid from the awardPre template, then hides the
    /// template so it is not laid out as an extra item, and repositions the grid at once.
    /// </summary>
    private void Awake()
    {
        modelTex = Find("modelHoder");
        awardPre = Find("winHoder/awards/awardPre");
        mAwardIcons = new List<UISprite>();
        mAwardNum = new List<UILabel>();

        UIGrid grid = Find<UIGrid>("winHoder/awards");
        for (int i = 1; i <= 5; ++i)
        {
            GameObject award = GameUITools.AddNewChild(grid.gameObject,awardPre);
            mAwards.Add(award);
            mAwardIcons.Add(GameUITools.FindChild<UISprite>(award,"icon"));
            mAwardNum.Add(GameUITools.FindChild<UILabel>(award,"name"));
        }
        awardPre.SetActive(false);
        grid.repositionNow = true;
        grid.Reposition();
        winHoder=Find("winHoder");
        loseHoder=Find("loseHoder");

        btnTime= Find<UILabel>("btnTime");

        wingObj = Find("wing");
        resultSp = Find<UISprite>("resultSp");
    }
    public override void Dispose()
    {
        base.Dispose();
    }
	protected override void ToShow()
    {
        coverAlpha = 0.01f;
        isShowCoverPanel = true;
        isClickCoverClose = true;

		base.ToShow();
		// This branch runs both on opening and on closing, so DoShow and DoClose each handle one
		// direction.
		if (isShowing) 
		{
		    DoShow();
		}
		else 
		{
			DoClose();
		}
	}

    private void StopTimerHandler()
    {
        if(timerHandler > 0) TimerUtils.ins.DelTask(timerHandler);
    }

    private void OnAnimationStateChange(IEvent e)
    {
        // When the entry animation reaches Stop, the avatar returns to idle. This listener is
        // added only on victory, so a defeat never switches to idle here.
        if (info != null && info.ActionState == ActionState.Stop) view.Play("CommonState.idle");
    }

    private void ShowResults()
    {
        info = new AnimateAvatarInfo();
        info.Layer = 8;

        view = new AvatarView();
        info.ScaleRatio = 0.7f * Vector3.one;
        view.Setup(info, modelTex);
        
        Type type = typeof(AvatarPartsType);
        // Copies every avatar part and its colour from the player's own avatar info, so the result
        // model matches the player.
        foreach (object item in Enum.GetValues(type))
        {
            AvatarPartsType index = (AvatarPartsType)Enum.ToObject(type, item);
            info[index] = SelfPlayer.inst.animateAvatarInfo[index];
            info.SetColor(index, SelfPlayer.inst.animateAvatarInfo.GetColorInfo(index).Color);          
        }

        // A result of 1 is a victory; any other value takes the defeat branch.
        var isVictory = mGuideModel.battleResultData.result == 1;
        var currentState = isVictory ?
            "CommonState.enter" : "CommonState.dead";
        view.Play(currentState);

        winHoder.SetActive(isVictory);
        loseHoder.SetActive(!isVictory);

        // Removing the handler first stops a second ShowResults call from subscribing it twice.
        info.RemoveEventListener("StateChange", OnAnimationStateChange);
        if (isVictory)
        {
            modelTex.transform.localPosition = Position;
            modelTex.transform.localEulerAngles = Rotation;
            UpdateAwards();
            wingObj.SetActive(true);
            resultSp.spriteName = "panel_shengli";
            info.AddEventListener("StateChange", OnAnimationStateChange);
        }
        else
        {
            modelTex.transform.localPosition = new Vector3(94f, -72f, -185f);
            modelTex.transform.localEulerAngles = new Vector3(20f, 107f, -9.4f);
            wingObj.SetActive(false);
            resultSp.spriteName = "panel_shibai";
        }


        // Each tick decrements before checking, so the label shows 14 down to 0. The tick after 0
        // (totalTime -1) stops the task and closes the panel, on the 16th tick.
        int totalTime = 15;
        timerHandler = TimerUtils.ins.AddTask(1,delegate
        {
            totalTime--;

            if (totalTime < 0)
            {
                StopTimerHandler();
                Show(false);
            }
            else
                btnTime.text = totalTime + "秒后自动关闭";
        }, -1);
    }

    protected void DoShow ()
    {
        if (mGuideModel != null && mGuideModel.battleResultData != null)
        {
            ShowResults();
        } 
    }
    private void UpdateAwards()
    {
        List<award_info> awards = mGuideModel.battleResultData.award;
        // Slots beyond the award count are hidden. Below, temp advances only for awards whose
        // template_id isn't 20, so those awards take no slot and the rest fill the first slots in
        // order.
        for (int i = 0; i < mAwards.Count; i++) mAwards[i].SetActive(i < awards.Count);
        int temp = 0;
        for (int i = 0; i < awards.Count; i++)
        {
            if (awards[i].template_id != 20)
            {
                mAwardIcons[temp].gameObject.SetActive(true);
                mAwardNum[temp].gameObject.SetActive(true);
                IconUtils.LoadItemIcon(mAwardIcons[temp], awards[i].template_id);
                ItemData data = new ItemData(awards[i].template_id);
                mAwardNum[temp++].text = data.name + "X" + awards[i].add_amount;
            }
        }
        // More than two awards moves the win layout to x 207 instead of 176.
        winHoder.transform.localPosition= awards.Count > 2 ? new Vector3(207,0,0) : new Vector3(176, 0, 0);
    }
	protected void DoClose ()
    {
        // Each step is guarded, so DoClose can run before ShowResults has ever created the view or
        // the timer.
        if (info != null) info.RemoveEventListener("StateChange", OnAnimationStateChange);
        if (view != null) view.Dispose();
        StopTimerHandler();

        // The callback runs after cleanup, so the countdown is already stopped when it is called.
        if(mGuideModel != null && mGuideModel.battleEndCallBack != null)
            mGuideModel.battleEndCallBack();
	}
    protected override void OnClose(GameObject go = null)
    {
        Show(false);
    }
	#endregion
}
