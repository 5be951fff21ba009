/*
 * Shows one player's entry in the cup contest result panel. Awake looks up the labels, sprites,
 * title effects and invite button by child path, then builds a head icon under the "head" sprite.
 * SetData fills the card from a pb.fight_result and keeps it for PlayEffect, and SetEmpty clears
 * and hides the card. PlayEffect reads the stored result, so it does nothing before SetData or
 * after SetEmpty. Title sprites and title effects are paired by index with the player's title_id
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using cb;

internal class CupContestResultDetailPanelCard : CupContestBaseInjectView
{
    List<UISprite> mTitleSps = new List<UISprite>();
    List<UIEffectDisplay> mTitleEffect = new List<UIEffectDisplay>();
    /// <summary>
    /// Indexed by title_id - 1, so a title_id of 1 selects the first name.
    /// </summary>
    string[] titlePicNames = new string[] {
        "panel_zuijia", "panel_yinghun", "panel_shenqiang"
    };

    UILabel mName;
    UILabel mScore;
    UILabel mKills;
    UILabel mDamage;
    UILabel mRate;

    UISprite mHead;
    UISprite mStateFlag1;
    UISprite mStateFlag2;
    UISprite mIcon;
    UISprite mKillIcon;

    UIButton mInviteBtn;

    pb.fight_result mPlayer;
    HeadIcon mHeadIcon;

    void Awake()
    {
        mName = Find<UILabel>("name");
        mScore = Find<UILabel>("score");
        mKills = Find<UILabel>("kills");
        mDamage = Find<UILabel>("damage");
        mRate = Find<UILabel>("rate");

        mStateFlag1 = Find<UISprite>("titles/title1");
        mStateFlag2 = Find<UISprite>("titles/title2");
        mKillIcon = Find<UISprite>("kills/killIcon"); 

        mTitleSps.Add(mStateFlag1);
        mTitleSps.Add(mStateFlag2);
        // Builds effects in the same order as mTitleSps, so index 0 belongs to title1 and index 1
        // to title2.
        for (int i = 1; i <= 2; i++)
            mTitleEffect.Add(Find<UIEffectDisplay>("titles/title" + i + "/titleEffect"));

        mHead = Find<UISprite>("head");
        // Only the sprite is hidden; its game object still hosts the head icon created below.
        if (mHead != null)
            mHead.enabled = false;

        mIcon = Find<UISprite>("icon");
        mInviteBtn = Find<UIButton>("plusBtn");

        // The icon is parented to the head sprite's object, then scaled to 0.8 and centred on it.
        mHeadIcon = HeadIcon.CreateHeadIcon(new AnimateAvatarInfo(), "1", mHead.gameObject, 100, 101, 102);

        if (mHeadIcon != null)
        {
            UIWidget widget = mHeadIcon.GetComponent<UIWidget>();
            mHeadIcon.transform.localScale = new Vector3(0.8f, 0.8f);
            mHeadIcon.transform.localPosition = new Vector3(0, 0);
        }

        UIEventListener.Get(mInviteBtn.gameObject).onClick = OnClickPlus;

    }

    public void SetData(pb.fight_result player)
    {
        gameObject.SetActive(true);

        mPlayer = player;

        if  (mKillIcon != null)
            IconUtils.LoadItemIcon(mKillIcon, 8);
        // The score and icon stay hidden after every SetData, even though the score text is filled
        // further down.
        mScore.gameObject.SetActive(false);
        mIcon.gameObject.SetActive(false);

        for (int i = 0; i < mTitleSps.Count; i++)
            mTitleSps[i].gameObject.SetActive(false);

        if (mPlayer.title_id != null && mPlayer.title_id.Count > 0)
        {
            // Bounded by both counts, so at most two titles are shown even if the player has more.
            for (int i = 0; i < mPlayer.title_id.Count && i < mTitleSps.Count; i++)
            {
                mTitleSps[i].gameObject.SetActive(true);
                // A title_id above the table length still shows its sprite but keeps that sprite's
                // previous name.
                if (mPlayer.title_id[i] <= titlePicNames.Length)
                    mTitleSps[i].spriteName = titlePicNames[mPlayer.title_id[i] - 1];
            }
        }

        mName.text = mPlayer.user_name;
        mKills.text = "X" + mPlayer.kill_num;
        mRate.text = mPlayer.hit_rate / 100 + "%";
        mDamage.text = mPlayer.hurt.ToString(); 
        mScore.text = mPlayer.arena_score.ToString();

        if (mHeadIcon != null)
            mHeadIcon.AvatarInfoList = mPlayer.info_list;
        // Re-attached here because SetEmpty sets the handler to null.
        UIEventListener.Get(mInviteBtn.gameObject).onClick = OnClickPlus;
    }

    public void PlayEffect()
    {
        // Only the local player's own card plays effects, one per title and capped by the number
        // of effect slots.
        if ((SelfPlayer.inst != null) && mPlayer != null 
                    && SelfPlayer.inst.id == mPlayer.user_id
                && mPlayer.title_id != null && mPlayer.title_id.Count > 0)
        {
            for (int i = 0; i < mTitleEffect.Count && i < mPlayer.title_id.Count; i++)
                mTitleEffect[i].PlayEffect(11041, new Vector3(0, 0, 1f), null);
        }
    }

    public void SetEmpty()
    {
        for (int i = 0; i < mTitleSps.Count; i++)
            mTitleSps[i].gameObject.SetActive(false);

        mScore.gameObject.SetActive(false);
        mIcon.gameObject.SetActive(false);

        // Clearing the stored result makes PlayEffect a no-op until SetData runs again.
        mPlayer = null;
        mName.text = "";
        mScore.text = "";
        mKills.text = "";
        mDamage.text = "";
        mRate.text = "";
        UIEventListener.Get(mInviteBtn.gameObject).onClick = null;

        for (int i = 0; i < mTitleEffect.Count; i++)
            mTitleEffect[i].DestroyEffect();

        gameObject.SetActive(false);
    }

    void OnClickPlus(GameObject go = null)
    {
        // Shows a message instead of adding a friend.
        GameUITools.ShowMsg("添加好友功能，后续支持");
    }
}
