/*
 * Shows the local player's current outfit as a 3D avatar rendered into this object's UITexture.
 * Show copies each part's model id and color from BagModel into an AnimateAvatarInfo. On the first
 * show it hands that info to UIAvatarDisplay, keeps the info the display returns and listens for
 * its state changes. Whenever the animation stops, it restarts the idle action. Destroy removes
 * that listener and asks the display to destroy the avatar for the texture.
 */
using System;
using Assets.Scripts.Data.Common.Role.Player;
using core;
using Interface.Base;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
class UISelfPlayerTexture : MonoBehaviour
{
    private AnimateAvatarInfo mAvatarInfo;
    private UIAvatarDisplay.AvatarDisplayInfo mAvatarDisplayInfo;
    private UITexture mAvatarTexture;
    private readonly Vector3 Rotation = new Vector3(6, 180, 0);
    
    void Awake()
    {
        mAvatarTexture = NGUITools.AddMissingComponent<UITexture>(gameObject);
    }
    private bool hasShow = false;

    private bool mIsShowing = false;
    public void Show(bool isShow)
    {
        mIsShowing = isShow;
        if (mAvatarInfo == null)
            mAvatarInfo = new AnimateAvatarInfo();

        if (isShow)
        {
            gameObject.SetActive(true);
            var t = typeof(AvatarPartsType);
            foreach (var n in Enum.GetValues(t))
            {
                var p = (AvatarPartsType)Enum.ToObject(t, n);
                // After the first show these writes go to the display's info, so the shown avatar
                // updates; an unchanged id raises no PartsChange.
                mAvatarInfo[p] = BagModel.GetCurrentClothsModelID((ClothPartType) p);
                mAvatarInfo.SetColor(p, BagModel.GetCurrentClothsColor((ClothPartType)p));
            }

            if (!hasShow)
            {
                // The display is created once, with position (0,-160,1000), the fixed Rotation and
                // scale 1; hasShow stops later calls from creating another.
                mAvatarDisplayInfo = Singleton<UIAvatarDisplay>.inst.Show(mAvatarTexture.gameObject, new Vector3(0, -160, 1000), Rotation, mAvatarInfo, true, 1f);
                mAvatarInfo = mAvatarDisplayInfo.info;
                mAvatarInfo.AddEventListener("StateChange", OnAnimationStateChange);
                hasShow = true;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ResetRotation()
    {
        if (mAvatarDisplayInfo != null && mAvatarDisplayInfo.container != null)
            mAvatarDisplayInfo.container.transform.localEulerAngles = Rotation;
    }

    void OnAnimationStateChange(IEvent e)
    {
        // Keeps the avatar looping: whenever the state becomes Stop, it goes back into the idle
        // action.
        if (mAvatarInfo != null && mAvatarInfo.ActionState == ActionState.Stop)
            mAvatarInfo.Play("CommonState.idle");
    }

    public void Destroy()
    {
        if (mAvatarInfo != null)
            mAvatarInfo.RemoveEventListener("StateChange", OnAnimationStateChange);

        Singleton<UIAvatarDisplay>.inst.Destroy(mAvatarTexture);
    }

    public void ResetModel()
    {
        // Does the same copy as Show, but without activating the object or creating the display.
        if (mAvatarInfo == null)
            mAvatarInfo = new AnimateAvatarInfo();

        var t = typeof(AvatarPartsType);
        foreach (var n in Enum.GetValues(t))
        {
            var p = (AvatarPartsType)Enum.ToObject(t, n);
            mAvatarInfo[p] = BagModel.GetCurrentClothsModelID((ClothPartType)p);
            mAvatarInfo.SetColor(p, BagModel.GetCurrentClothsColor((ClothPartType)p));
        }
    }

}
