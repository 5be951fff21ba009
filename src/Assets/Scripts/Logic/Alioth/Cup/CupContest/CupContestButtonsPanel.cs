/*
 * Builds a pop-up menu of actions for one player. Show selects buttons with a bit mask, stacks
 * them vertically, sizes the two backgrounds to the button count and clamps the panel horizontally
 * near the given point. Each button dispatches an event carrying the player's user id on the
 * injected model and then hides the menu, and a click on the background also hides it.
 */
using Interface.Base;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CupContestButtonsPanel : CupContestBaseInjectView
{
    /// <summary>
    /// Each value is a single bit, so callers can OR them together into the btns mask passed to
    /// Show.
    /// </summary>
    public enum ButtonType
    {
        detail = 1 << 0,
        follow = 1 << 1,
        talk = 1 << 2,
        keepOut = 1 << 3,
    };

    private Dictionary<ButtonType, UIButton> mBtns;
    private pb.player_info mPlayer;
    private GameObject mHolder;
    private UISprite mBg;
    private UISprite mBg2;

    void Awake()
    {
        mBtns = new Dictionary<ButtonType, UIButton>();
        mBtns.Add(ButtonType.detail, Find<UIButton>("bg/btnDetail"));
        mBtns.Add(ButtonType.follow, Find<UIButton>("bg/btnKeep"));
        mBtns.Add(ButtonType.talk, Find<UIButton>("bg/btnTalk"));
        mBtns.Add(ButtonType.keepOut, Find<UIButton>("bg/btnKeepOut"));

        mHolder = Find("bg");
        mBg = Find<UISprite>("bg");
        mBg2 = Find<UISprite>("bg/bg2");

        UIEventListener.Get(gameObject).onClick = OnClickBg;
        UIEventListener.Get(Find("bg/btnDetail")).onClick = OnClickDetail;
        UIEventListener.Get(Find("bg/btnKeep")).onClick = OnClickFollow;
        UIEventListener.Get(Find("bg/btnTalk")).onClick = OnClickTalk;
        UIEventListener.Get(Find("bg/btnKeepOut")).onClick = OnClickKeepOut;
    }

    /// <summary>
    /// The default btns of -1 has every bit set, so all four buttons appear; passing isVisible
    /// false or a null player hides the panel.
    /// </summary>
    public void Show(bool isVisible = true, pb.player_info player = null, int btns = -1, float posX = 0, float posY = 0)
    {
        if (isVisible && player != null)
        {
            mPlayer = player;
            gameObject.SetActive(true);
            foreach (UIButton btn in mBtns.Values)
            {
                btn.gameObject.SetActive(false);
            }
            List<UIButton> displayBtns = new List<UIButton>();
            Type ty = typeof(ButtonType);
            foreach (object value in Enum.GetValues(ty))
            {
                ButtonType type = (ButtonType)Enum.ToObject(ty, value);
                if ((type & (ButtonType)btns) != 0)
                {
                    if (mBtns.ContainsKey(type) && mBtns[type] != null) displayBtns.Add(mBtns[type]);
                }
            }

            int gap = -80;
            for (int i = 0; i < displayBtns.Count; i++)
            {
                displayBtns[i].gameObject.SetActive(true);
                displayBtns[i].gameObject.transform.localPosition = new Vector3(0, -68 + (gap * i));
            }

            // The backgrounds grow by 80 per button; with two buttons mBg is 208 high and mBg2 is
            // 168.
            mBg.height = 48 + displayBtns.Count * 80;
            mBg2.height = 8 + displayBtns.Count * 80;

            posX += 100;
            posY += 220;
            // The x position is capped so that the right half of the background stays inside the
            // screen, e.g. uiWidth 1280 with a background width of 200 allows at most x 540; y is
            // not clamped.
            posX = Mathf.Min(GameUITools.uiWidth / 2.0f - mBg.width / 2, posX);
            mHolder.transform.localPosition = new Vector3(posX, posY);
        }
        else gameObject.SetActive(false);
    }

    void OnClickBg(GameObject go = null)
    {
        Show(false);
    }

    void OnClickDetail(GameObject go = null)
    {
        // Each click handler needs both the model and a player, otherwise it does nothing and the
        // panel stays open.
        if (mCupContestModel != null && mPlayer != null)
        {
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_DETAIL", mPlayer.user_id));
            Show(false);
        }
    }

    void OnClickFollow(GameObject go = null)
    {
        if (mCupContestModel != null && mPlayer != null)
        {
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_FOLLOW_", mPlayer.user_id));
            Show(false);
        }
    }

    void OnClickTalk(GameObject go = null)
    {
        if (mCupContestModel != null && mPlayer != null)
        {
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_TALK", mPlayer.user_id));
            Show(false);
        }
    }

    void OnClickKeepOut(GameObject go = null)
    {
        if (mCupContestModel != null && mPlayer != null)
        {
            mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_CLICK_ON_KEEP_OUT", mPlayer.user_id));
            Show(false);
        }
    }
}
