/*
 * Shows one player slot in a cup contest room. Awake caches the child widgets and wires up the
 * plus and avatar clicks. SetData either fills the labels, leader tip and 3D avatar from a
 * player_info, or switches the slot to its empty look. ShowChatContent hangs a chat bubble over
 * the player, and Update and RemoveChatText share mRichText and mChatEndTime to take it down once
 * its real-time deadline passes. Clicking the avatar dispatches an event on the injected contest
 * model with this card as its payload.
 */
using UnityEngine;
using Interface.Base;
using pb;

class CupContestPlayerCard : CupContestBaseInjectView
{
	/// <summary>
	/// Seconds a chat bubble stays up; ShowChatContent adds this to Time.realtimeSinceStartup, so
	/// the timer ignores Time.timeScale.
	/// </summary>
	public float	chatShowTime = 2;
	private UILabel mLevel;
	private UILabel mName;
	private UILabel mPartyName;
	private UILabel mPartyJob;
	private UILabel mScore;
	private GameObject	mLeaderTip;
	private GameObject	mEmptyAvatar;
	private GameObject	mAvatarHolder;
	private GameObject	mInfos;
	private GameObject	mEmptyInfoTip;
	private UIButton	mPlusBtn;
	private UISprite    mScoreIcon;
	public player_info	mPlayer;
	public int			index;
	
	private UISprite mChatBg;
	private ChatRichText mRichText;
	/// <summary>
	/// Real-time deadline for the current bubble; Update only checks it while mRichText is set.
	/// </summary>
	float mChatEndTime = 0;

	private void Awake()
	{
		mLevel = Find<UILabel>("info/level");
		mName = Find<UILabel>("info/name");
		mPartyName = Find<UILabel>("info/partyName");
		mPartyName.color = ColorConst.COLOR18;
		mPartyName.effectColor = ColorConst.COLOR18_OUTLINE;
		mPartyJob = Find<UILabel>("info/partyPlace");
		mPartyJob.color = ColorConst.COLOR18;
		mPartyJob.effectColor = ColorConst.COLOR18_OUTLINE;
		mScore = Find<UILabel>("info/scoreNum");

		mScoreIcon = Find<UISprite>("info/scoreIcon");
		IconUtils.LoadItemIcon(mScoreIcon, 20);

		mLeaderTip = Find("leaderTip");
		mEmptyAvatar = Find("emptyPlayerIcon");
		mAvatarHolder = Find("avatarTexture");
		mInfos = Find("info");
		mEmptyInfoTip = Find("DesBackground/infoTip");

		mChatBg = Find<UISprite>("chatBg");


		mPlusBtn = Find<UIButton>("emptyPlayerIcon/plus");
		UIEventListener.Get(mPlusBtn.gameObject).onClick = OnClickPlus;

		UIEventListener.Get(mAvatarHolder.gameObject).onClick = OnClickPlayer;
	}

	private void OnClickPlus(GameObject go = null)
	{
		GameUITools.ShowMsg("好友功能暂未开放，敬请期待", false);
	}

	private void OnClickPlayer(GameObject go = null)
	{
		// In debug mode a blank player_info replaces mPlayer first, so the click dispatches even
		// on an empty slot.
		if(CupContestController.isDebug && mCupContestModel != null)
		{
			mPlayer = new player_info();
			mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_PLAYER", this));
		}
		else if (mPlayer != null && mCupContestModel != null)
			mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_PLAYER", this));
	}

	public void		SetEmpty(bool isEmpty = true)
	{
		mLeaderTip.SetActive(!isEmpty);
		mEmptyAvatar.SetActive(isEmpty);
		mAvatarHolder.SetActive(!isEmpty);
		mInfos.SetActive(!isEmpty);
		mEmptyInfoTip.SetActive(isEmpty);
		mChatBg.gameObject.SetActive(!isEmpty);
	}

	public void		ShowChatContent(long uid, ChatRichText richText)
	{
		// Only the card whose player matches uid takes the text, and any older bubble is destroyed
		// before the new one is reparented under chatBg.
		if(mPlayer != null && mPlayer.user_id == uid && mChatBg != null && richText != null)
		{
			RemoveChatText();
			mRichText = richText;
			mRichText.transform.parent = mChatBg.transform;

			mChatBg.gameObject.SetActive(true);

			// The bubble is sized from the text plus padding: a 100x40 text gives a 130x65
			// background, and the text then sits at (15, 52), which is 15 in from the left and 13
			// below the top.
			mChatBg.height = richText.getUsedHeight() + 25;
			mChatBg.width = richText.getUsedWidth() + 30;

            mRichText.transform.localScale = Vector3.one;
			mRichText.transform.localPosition = new Vector3(15, mChatBg.height - 13);

            mChatEndTime = Time.realtimeSinceStartup + chatShowTime;
		}
	}

	private void Update()
	{
		if(mRichText != null && Time.realtimeSinceStartup >= mChatEndTime)
		{
			RemoveChatText();
		}
	}

	private void RemoveChatText()
	{
		if(mRichText != null)
		{
			// The text is detached before it is destroyed; chatBg is hidden even when there was no
			// text.
			mRichText.transform.parent = null;
			mRichText.Reset();
			UnityEngine.Object.Destroy(mRichText.gameObject);
			mRichText = null;
		}
		mChatBg.gameObject.SetActive(false);
	}

	public void		SetData(player_info playerInfo)
	{
		mPlayer = playerInfo;
		if (mPlayer == null)
		{
			SetEmpty();
		}
		else
		{
			SetEmpty(false);
			// SetEmpty(false) just turned the bubble on, so it is hidden again until a chat
			// arrives.
			mChatBg.gameObject.SetActive(false);
			mLevel.text = mPlayer.user_lv + "\u7EA7";
			mName.text = mPlayer.user_name;
			// The local player's own name gets a distinct colour pair.
			if (SelfPlayer.inst != null && SelfPlayer.inst.id == mPlayer.user_id)
			{
				mName.color = ColorConst.ColorX1;
				mName.effectColor = ColorConst.ColorX2;
			}
			else
			{
				mName.color = Color.white;
				mName.effectColor = ColorConst.ColorX3;
			}

			if (!string.IsNullOrEmpty(mPlayer.guild_name))
				mPartyName.text = mPlayer.guild_name;
			else
				mPartyName.text = "\u65E0\u5DE5\u4F1A";

			// A guild_position of zero means no post; otherwise the number is appended to a fixed
			// prefix.
			if (mPlayer.guild_position != 0)
				mPartyJob.text = "\u804C\u4F4D\u7C7B\u578B" + mPlayer.guild_position;
			else
				mPartyJob.text = "\u65E0\u804C\u4F4D";

			mScore.text = mPlayer.score.ToString();
			mLeaderTip.SetActive(mPlayer.is_room_owner);

			UpdateAvatar(mPlayer);

			// Reloads the score icon with item template 20, the same template the result panel
			// puts in its cup slot.
			IconUtils.LoadItemIcon(mScoreIcon, 20);
		}
	}

	private bool hasShow = false;
	private AnimateAvatarInfo mAvatarInfo;
	private UIAvatarDisplay.AvatarDisplayInfo mAvatarDisplayInfo;
	private readonly Vector3 Rotation = new Vector3(6f, 180f, 0f);

	private void UpdateAvatar(player_info player)
	{
		if (!hasShow)
		{
			// Runs once per card. The first call passes a still-null mAvatarInfo and keeps the
			// info the display returns, subscribing to its state changes, so later calls only
			// restyle the parts.
			mAvatarDisplayInfo = Singleton<UIAvatarDisplay>.inst.Show(mAvatarHolder, new Vector3(0f, -95, 1000f), Rotation, mAvatarInfo, true, 0.54f);
			mAvatarInfo = mAvatarDisplayInfo.info;
			mAvatarInfo.AddEventListener("StateChange", OnAnimationStateChange);
			hasShow = true;
		}

		if (mAvatarInfo == null)
			mAvatarInfo = new AnimateAvatarInfo();
		if (player.info_list != null)
		{
			// Each entry sets one avatar part's model id and dye colour; parts not listed keep
			// their earlier values.
			for (int i = 0; i < player.info_list.Count; i++)
			{
				model_info_send partInfo = player.info_list[i];
				AvatarPartsType type = (AvatarPartsType)partInfo.type;
				mAvatarInfo[type] = partInfo.avator_id;
				mAvatarInfo.SetColor(type, ClothModel.GetDyeColorById(partInfo.color_index));

			}
		}

	}

	private void OnAnimationStateChange(IEvent e)
	{
		// Sends the avatar back to idle when an animation stops, so it does not rest on a stopped
		// pose.
		if (mAvatarInfo != null && mAvatarInfo.ActionState == ActionState.Stop)
			mAvatarInfo.Play("CommonState.idle");
	}
}
