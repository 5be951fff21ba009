/*
 * Shows one player's slot on the multiplayer battle loading screen: level, name, score, a
 * percentage bar and an avatar model placed in a holder object. SetData fills the card and makes
 * it visible, SetProgress updates the bar, and SetEmpty resets and hides the card. Progress is
 * only applied while a player is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleMultiLoadingCard : BaseFindView 
{
    private int mProcess = 0;

    private UILabel mLevel;
    private UILabel mName;
    private UILabel mRate;
    private UILabel mScore;

    private UISprite mIcon;
    private UIProgressBar mProgress;

    public Vector3 Rotation = new Vector3(0, 126, 0);
    public Vector3 Position = new Vector3(0, -290, -1000);
    public Vector3 Scale = new Vector3(1, 1, 1);        

    private pb.loading_object mPlayer;
    private GameObject mHolder;
    private GameObject mCover;

    void Awake()
    {
        mLevel = Find<UILabel>("level");
        mName = Find<UILabel>("name");
        mRate = Find<UILabel>("progress");
        mScore = Find<UILabel>("score");
        mProgress = Find<UIProgressBar>("Progress Bar");
        mIcon = Find<UISprite>("icon");
        mHolder = Find("holder");
        mCover = Find("Progress Bar/cover");

        LoadIcon();
    }

    public void LoadIcon()
    {
        if (mIcon != null)
            IconUtils.LoadItemIcon(mIcon, 20);
    }

    public void SetData(pb.loading_object player)
    {
        mPlayer = player;
        gameObject.SetActive(true);
        mLevel.text = mPlayer.level + "级";
        mName.text = mPlayer.name;
        mScore.text = mPlayer.score.ToString();
        SetProgress(0);

        AddModel(mHolder, player.model_list);

        FrameSlicer.Delay(() => 
        {
            LoadIcon();
        }, 15);
    }

    public void SetProgress(int progress)
    {
        if (mPlayer != null)
        {
            mProcess = progress;
            mRate.text = string.Format("{0}%", progress);
            // Progress is a percentage, so 45 gives a bar value of 0.45.
            mProgress.value = (float)progress / 100f;
        }
    }

    public void SetProgress(long uid, int progress)
    {
        if (mPlayer != null && mPlayer.unique_id == uid)
        {
            SetProgress(progress);
        }

        // Cards whose player has object_type 2 react to every uid and keep the larger of the
        // stored and incoming value, so a card at 30 stays at 30 on a report of 20 and moves to 60
        // on a report of 60.
        if (mPlayer != null && mPlayer.object_type == 2)
        {
            SetProgress(Mathf.Max(mProcess, progress));
        }
    }

    public void SetEmpty()
    {
        // Progress is reset before mPlayer is cleared because SetProgress does nothing once
        // mPlayer is null.
        SetProgress(0);
        mPlayer = null;
        DestroyModels();
        gameObject.SetActive(false);
    }

    void AddModel(GameObject holder, List<pb.model_info_send> avatarParts)
    {
        DestroyModels();
        var avatarInfo = new ClothAnimateAvatarInfo(avatarParts);
        avatarInfo.defaultActionType = "";

        // Only Scale.x is read, so the holder is scaled uniformly on all three axes.
        holder.transform.localScale = new Vector3(Scale.x, Scale.x, Scale.x);
        Singleton<UIAvatarDisplay>.inst.Show(holder, Position, Rotation, avatarInfo, false, 0.7f);
    }

    public void DestroyModels()
    {
        if (mHolder != null)
            Singleton<UIAvatarDisplay>.inst.Destroy(mHolder); 
    }
}
