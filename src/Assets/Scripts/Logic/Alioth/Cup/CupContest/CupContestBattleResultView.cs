/*
 * Shows the win or fail result of a cup contest battle as a timed popup. ToShow records the real
 * start time and calls DoShow, which reads the injected model's battle result to toggle the win or
 * fail part, set the flag sprite and play an effect. Update hides the popup once mTotTime seconds
 * of real time have passed. DoClose destroys the avatar models in all eight holder slots, then
 * either dispatches the detail-panel event or invokes the model's end callback. Avatars are placed
 * per slot using the parallel Positions, Rotations and Scales lists, with team 0 starting at slot
 * 1 and team 1 at slot 5.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using Utils;
using com.u3d.bases.display.character;

public class CupContestBattleResultView : CupContestBaseInjectPopView
{
    private readonly Color WinCoverColor = new Color(0.38431373f, 0.27450982f, 0.27450982f, 0.92156863f);
    private readonly Color FailCoverColor = new Color(0.42745098f, 0.4f, 0.45882353f, 0.92156863f);
    /// <summary>
    /// SetResult assigns these sprite names to mResultFlag according to the outcome.
    /// </summary>
    private readonly string WinResultSpName = "panel_shengli";
    private readonly string FailResultSpName = "panel_shibai";
    private readonly string WinAction = "CommonState.enter";
    private readonly string FailAction = "CommonState.idle";

    /// <summary>
    /// Holds the handles returned by UIAvatarDisplay.inst.Show, one per placed model; DestroyModels
    /// replaces it with an empty list.
    /// </summary>
    private List<UIAvatarDisplay.AvatarDisplayInfo> mAvatars = new List<UIAvatarDisplay.AvatarDisplayInfo>();
    private UISprite mCover1;
    private UISprite mCover2;
    private UISprite mResultFlag;
    private GameObject mWing;
    private GameObject mFailPart;
    private GameObject mWinPart;
    private UIEffectDisplay mWinEffect;
    private UIEffectDisplay mFailEffect;
    /// <summary>
    /// Awake fills this from children "holder1" to "holder8", so index i holds holder i+1, and
    /// AddModel's 1-based Pos maps to index Pos-1.
    /// </summary>
    private List<GameObject> holders = new List<GameObject>();
    /// <summary>
    /// Indexed by Pos-1 in step with Positions and Scales; slots 1-4 sit at positive x and slots
    /// 5-8 at negative x, with rotations turned toward opposite sides.
    /// </summary>
    private List<Vector3> Rotations = new List<Vector3>() {
        new Vector3(0, 135, 0),
        new Vector3(0, 145, 0),
        new Vector3(0, 126, 0),
        new Vector3(0, 145, 0),
        new Vector3(0, 225, 0),
        new Vector3(0, 205, 0),
        new Vector3(0, 215, 0),
        new Vector3(0, 195, 0),
    };

    private List<Vector3> Positions = new List<Vector3>() {
        new Vector3(460, -310, -1000),
        new Vector3(620, -350, -1000),
        new Vector3(260, -285, -1000),
        new Vector3(590, -500, -1000),
        new Vector3(-510, -305, -1200),
        new Vector3(-680, -350, -1000),
        new Vector3(-310, -285, -1500),
        new Vector3(-640, -500, -1000),
    };

    /// <summary>
    /// Only the x component of each entry is read, and AddModel applies it to all three axes, e.g.
    /// slot 3 becomes 0.9 on x, y and z.
    /// </summary>
    private List<Vector3> Scales = new List<Vector3>()
    {
        new Vector3(0.75f,0.75f,0.75f),
        new Vector3(0.7f,0.7f,1000),
        new Vector3(0.9f,-280,1000),
        new Vector3(0.55f,-280,1000),
        new Vector3(0.75f,-280,1000),
        new Vector3(0.7f,-280,1000),
        new Vector3(0.9f,-280,1000),
        new Vector3(0.55f,-280,1000),
    };
    private readonly Vector3 Rotation = new Vector3(0, 126, 0);
    /// <summary>
    /// mStartTime is set from realtimeSinceStartup in ToShow, and Update closes the popup once
    /// mTotTime seconds (3) have elapsed since then.
    /// </summary>
    private float mStartTime = 0;
    private float mTotTime = 3;

    /// <summary>
    /// DoShow returns early while the model or its result data is null, so a model injected after
    /// showing re-applies the result here.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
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
        // ToShow handles both showing and hiding; isShowing is read only after base.ToShow, and
        // the cover and parent settings are assigned before that call.
        coverAlpha = 0.85f;
        isShowCoverPanel = true;
        isClickCoverClose = true;

        parent = GameUITools.message.gameObject;
        base.ToShow();

        if (isShowing)
        {
            // Real time is used, so the close timer is not affected by Time.timeScale.
            mStartTime = Time.realtimeSinceStartup;
            DoShow();
        }
        else
        {
            DoClose();
        }
    }

    protected void DoShow()
    {
        if (mCupContestModel == null || mCupContestModel.battleResultData == null)
            return;

        // Only a result value of 1 counts as a win; any other value shows the fail layout.
        SetResult(mCupContestModel.battleResultData.result == 1);
    }

    /// <summary>
    /// With both a callback and result data, only the detail-panel event is dispatched and the
    /// callback is not called here; with a callback but no result data, the callback runs directly.
    /// </summary>
    protected void DoClose()
    {
        DestroyModels();
        if (mCupContestModel != null)
        {
            if (mCupContestModel.battleEndCallBack != null && mCupContestModel.battleResultData != null)
            {
                mCupContestModel.DispatchEvent(new CustomEvent("EVENT_OPEN_CUP_CONTEST_RESULT_DETAIL_PANEL"));
            }
            else if (mCupContestModel.battleEndCallBack != null)
            {
                mCupContestModel.battleEndCallBack();
            }
        }
    }


    void Awake()
    {
        for (int i = 1; i <= 8; i++) holders.Add(Find("holder" + i));
        mCover1 = Find<UISprite>("cover1");
        mCover2 = Find<UISprite>("cover2");
        mResultFlag = Find<UISprite>("resultSp");
        mFailPart = Find("failPart");
        mWinPart = Find("winPart");
        mWing = Find("wing");
        mWinEffect = Find<UIEffectDisplay>("winPart/winEffect");
        mFailEffect = Find<UIEffectDisplay>("failPart/failEffect");
    }

    void OnClickClose(GameObject go)
    {

    }

    /// <summary>
    /// Puts the same six-part outfit into all eight slots, and only does so when no avatars are
    /// placed yet; SetModelScale runs for each slot after a delay of 60 passed to
    /// FrameSlicer.Delay.
    /// </summary>
    void TestShow()
    {
        if (mAvatars.Count > 0) return;
        List<pb.model_info_send> cloths = new List<pb.model_info_send>();
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301101, type = 1 });
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301102, type = 2 });
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301103, type = 3 });
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301304, type = 4 });
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301105, type = 5 });
        cloths.Add(new pb.model_info_send() { color_index = 0, avator_id = 301306, type = 6 });
        mAvatars = new List<UIAvatarDisplay.AvatarDisplayInfo>();
        for (int i = 1; i <= 8; i++) AddModel(i, cloths);
        FrameSlicer.Delay(() =>
        {
            for (int i = 1; i <= 8; i++) SetModelScale(i, cloths);
        }, 60);
    }

    public void ShowModels()
    {
        List<pb.fight_result> Team0 = mCupContestModel.GetBattleResultTeam(0);
        List<pb.fight_result> Team1 = mCupContestModel.GetBattleResultTeam(1);
        // Team 1 starts at slot 5, so each side gets four slots; AddModel skips any position past
        // the holder count.
        for (int i = 0; i < Team0.Count; i++)
            AddModel(i + 1, Team0[i].info_list);
        for (int i = 0; i < Team1.Count; i++)
            AddModel(i + 5, Team1[i].info_list);
    }

    void AddModel(int Pos, List<pb.model_info_send> avatarParts)
    {
        ClothAnimateAvatarInfo info = new ClothAnimateAvatarInfo(avatarParts);
        info.defaultActionType = "";
        // A Pos outside the holder count, or a missing holder, is skipped, so no avatar entry is
        // added for it.
        if (Pos <= holders.Count && holders[Pos - 1] != null)
        {
            holders[Pos - 1].transform.localScale = new Vector3(Scales[Pos - 1].x, Scales[Pos - 1].x, Scales[Pos - 1].x);
            mAvatars.Add(UIAvatarDisplay.inst.Show(holders[Pos - 1], Positions[Pos - 1], Rotations[Pos - 1], info, false, 0.7f));
        }
    }

    void SetModelScale(int Pos, List<pb.model_info_send> avatarParts)
    {
    }

    void DestroyModels()
    {
        // Destroys by holder rather than by stored entry, so every slot is cleared whether or not
        // it was filled.
        for (int i = 0; i < holders.Count; i++) UIAvatarDisplay.inst.Destroy(holders[i]);
        mAvatars = new List<UIAvatarDisplay.AvatarDisplayInfo>();
    }

    void SetResult(bool isWin)
    {
        // Both parts are toggled so that exactly one of them is active.
        mWinPart.SetActive(isWin);
        mFailPart.SetActive(!isWin);
        if (isWin)
        {
            if (mResultFlag != null) mResultFlag.spriteName = WinResultSpName;
            if (mWinEffect != null)
            {
                mWinEffect.PlayEffect(11081, new Vector3(0, 0, 3));
            }
        }
        else
        {
            if (mResultFlag != null) mResultFlag.spriteName = FailResultSpName;
            if (mFailEffect != null)
            {
                mFailEffect.PlayEffect(11080, new Vector3(0, -0.07f, 6.52f));
            }
        }

    }

    void Update()
    {
        if (isShowing)
        {
            float time = Time.realtimeSinceStartup - mStartTime;
            // Show(false) hides the popup once the elapsed real time reaches mTotTime.
            if (mTotTime - time <= 0)
            {
                Show(false);
            }
        }
    }
}
