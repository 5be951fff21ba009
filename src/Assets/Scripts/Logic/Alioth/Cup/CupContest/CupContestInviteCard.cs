/*
 * Fills one invite card with a player's details. SetData fills the name, guild, score, level,
 * stage and head icon from a user_temp_info, or blanks the card when given null. It also sets the
 * invite button to dispatch the player's id together with the model's room id. The player's state
 * indexes three parallel arrays for the label text, the sprite name and the colour, and
 * UpdateState refreshes only that part.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;

class CupContestInviteCard : CupContestBaseInjectView
{
    /// <summary>
    /// These three arrays are parallel and indexed by mPlayer.state, so the entries at one index
    /// describe the same state; InternalUpdateState checks each array's length separately.
    /// </summary>
    string[] stateNames = new string[4] { "离线", "在线", "房间中", "战斗中" };
    string[] statePicNames = new string[4] { "icon_lixian", "icon_zaixian", "icon_duiwuzhong", "icon_zhandouzhong" };
    Color[] stateColors = new Color[4] { new Color(0.4509804f, 0.45882353f, 0.4627451f), new Color(0.5411765f, 0.88235295f, 0.39215687f),
        new Color(0.4392157f, 0.47843137f, 0.8666667f), new Color(0.91764706f, 0.4f, 0.46666667f)};

    UILabel mName;
    UILabel mLevel;
    UILabel mPartyName;
    UILabel mStateFlagLabel;
    UILabel mStage;
    UILabel mScore;
    UISprite mHead;
    UISprite mStateFlag;
    UIButton mInviteBtn;
    pb.user_temp_info mPlayer;
    HeadIcon mHeadIcon;

    void Awake()
    {
        mLevel = Find<UILabel>("level");
        mPartyName = Find<UILabel>("partyName");
        mStateFlagLabel = Find<UILabel>("stateFlag1/stateLabel");
        mStage = Find<UILabel>("stage");
        mScore = Find<UILabel>("score");
        mName = Find<UILabel>("name");
        mStateFlag = Find<UISprite>("stateFlag1");
        mHead = Find<UISprite>("head");
        // The plain head sprite is hidden, and the HeadIcon created under its GameObject shows the
        // avatar instead.
        if (mHead != null) mHead.enabled = false;
        mInviteBtn = Find<UIButton>("plusBtn");

        mHeadIcon = HeadIcon.CreateHeadIcon(new AnimateAvatarInfo(), "1", mHead.gameObject, 100, 101, 102);
        if (mHeadIcon != null)
        {
            UIWidget widget = mHeadIcon.GetComponent<UIWidget>();
            mHeadIcon.transform.localScale = new Vector3(0.7f, 0.7f);
            mHeadIcon.transform.localPosition = new Vector3(0, 5, 0);
        }
    }

    public void SetData(pb.user_temp_info player)
    {
        if (player == null)
        {
            SetEmpty();
        }
        else
        {
            mPlayer = player;

            mName.text = mPlayer.name;

            InternalUpdateState();

            // A null or empty guild name shows fixed placeholder text.
            if (!string.IsNullOrEmpty(mPlayer.guild_name))
                mPartyName.text = mPlayer.guild_name;
            else mPartyName.text = "暂无公会";

            mScore.text = mPlayer.score.ToString();
            mLevel.text = mPlayer.level.ToString();
            mStage.text = mPlayer.cup_stage.ToString();

            if (mHeadIcon != null)
            {
                mHeadIcon.gameObject.SetActive(true);
                // The avatar list is reassigned on every SetData, so a reused card shows the new
                // player's look.
                mHeadIcon.AvatarInfoList = mPlayer.info_list;
            }

            mInviteBtn.gameObject.SetActive(true);
            // The handler is replaced rather than added on each call, and it reads mPlayer when
            // clicked, so a reused card invites only its current player.
            UIEventListener.Get(mInviteBtn.gameObject).onClick = (GameObject go) =>
            {
                // A roomID of -1 means there is no room, and the click does nothing.
                if (mPlayer != null && mCupContestModel != null && mCupContestModel.roomID != -1)
                {
                    List<long> userIds = new List<long>();
                    userIds.Add(mPlayer.user_id);
                    // The event arguments are an object array holding the room id first, then a
                    // list with the single user id.
                    object args = new object[] { mCupContestModel.roomID, userIds };
                    mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_INVITE_PERSON", args));
                }
            };
        }
    }

    void InternalUpdateState()
    {
        if (mPlayer == null) return;
        // A state past the end of the arrays falls back to a "?" label, a "?" sprite name and a
        // white colour.
        if (mPlayer.state < stateNames.Length)
            mStateFlagLabel.text = stateNames[mPlayer.state];
        else mStateFlagLabel.text = "?";
        if (mPlayer.state < statePicNames.Length)
            mStateFlag.spriteName = statePicNames[mPlayer.state];
        else mStateFlag.spriteName = "?";
        if (mPlayer.state < stateColors.Length)
            mStateFlagLabel.color = stateColors[mPlayer.state];
        else mStateFlagLabel.color = Color.white;
    }

    /// <summary>
    /// Besides clearing the text, this hides the button and the head icon and removes the click
    /// handler, so an empty card cannot send an invite.
    /// </summary>
    public void SetEmpty()
    {
        mPlayer = null;

        mLevel.text = "";
        mName.text = "";
        mPartyName.text = "";
        mStage.text = "";
        mScore.text = "";
        mStateFlagLabel.text = "";
        mStateFlag.spriteName = "";

        mInviteBtn.gameObject.SetActive(false);
        if (mHeadIcon != null) mHeadIcon.gameObject.SetActive(false);
        UIEventListener.Get(mInviteBtn.gameObject).onClick = null;
    }

    /// <summary>
    /// Refreshes the state display without reloading the rest of the card, and does nothing when no
    /// player is set.
    /// </summary>
    public void UpdateState()
    {
        if (mPlayer != null)
        {
            InternalUpdateState();
        }
    }
}
