/*
 * Lets UI code show, dress and animate the local player's avatar in the scene. The scene model
 * comes from SetSceneModel or InjectOtherModels, and the bag model only from SetSceneModel. Every
 * property looks up the self scene player again on each access, so nothing goes stale when the
 * scene model changes. ResetModel dresses each equipped cloth from the bag and puts the default
 * model and colour on every other avatar part.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Data.Common.Role.Player;
using UnityEngine;

class UISelfPlayerObject : BaseView
{
    private SceneModel mSceneModel;
    private BagModel mBagModel;
   
    private AvatarView playerAvatarView{
        get {
            if (playerSceneView != null )
                return playerSceneView.avartarView;
    
            return null;
        }
    }
    
    private readonly Vector3 Rotation = new Vector3(6,180,0);

    public void SetSceneModel(SceneModel model, BagModel bagModel = null)
    {
        mSceneModel = model;
        mBagModel = bagModel;
    }

    private SelfScenePlayer playerSceneRole
    {
        get
        {
            if (mSceneModel != null)
                return mSceneModel.GetSelfScenePlayer();
            return null;
        }
    }
    /// <summary>
    /// Null when there is no scene model or self player, when that player has no entry in
    /// sceneRoles, or when its view is not a ScenePlayerView.
    /// </summary>
    private ScenePlayerView playerSceneView
    {
        get
        {
            SelfScenePlayer role = null;
            if (mSceneModel != null)            
                 role = mSceneModel.GetSelfScenePlayer();
            if (role != null && mSceneModel != null && mSceneModel.sceneRoles != null && mSceneModel.sceneRoles.ContainsKey(role))
                return mSceneModel.sceneRoles[role] as ScenePlayerView;

            return null;
        }
    }


	public Vector3 avatarRotation
	{
		// Reads as a zero vector and ignores writes while no avatar view exists.
		get { return playerAvatarView != null ? playerAvatarView.avatarRotation : new Vector3(); }
		set { if (playerAvatarView != null) playerAvatarView.avatarRotation = value;}
	}

    public AnimateAvatarInfo playerAvatarInfo
    {
        get
        {
		 SelfScenePlayer role = null;
		 if (mSceneModel != null)            
                role = mSceneModel.GetSelfScenePlayer();

            return role != null ? role.AnimateAvatarInfo : null;
        }
    }

    public override int[] OtherModelId
    {
        get { return new int[] { 14 }; }
    }

    /// <summary>
    /// Replaces only the scene model, with the first list entry; the bag model stays as it was.
    /// </summary>
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        mSceneModel = modelsI[0] as SceneModel;
    }

    void Awake()
    {
        
    }

    public void Show(bool isShow)
    {
        if (playerSceneRole != null)
            playerSceneRole.active = isShow;
    }

    public void ResetRotation()
    {
    }

    /// <summary>
    /// Records which avatar parts ResetModel filled from equipped clothes, so the loop below gives
    /// defaults only to the rest.
    /// </summary>
    private Dictionary<AvatarPartsType, bool> mResetMap = new Dictionary<AvatarPartsType, bool>();
    public void ResetModel()
    {


        mResetMap.Clear();
        int i;
        if (mBagModel != null)
        {
            for (i = 0; i < mBagModel.clothItemList.Count; i++)
                if (mBagModel.clothItemList[i].IsCloth() && mBagModel.clothItemList[i].IsEquiped() )
                {
                    // Add throws if two equipped cloth items share the same avatar part.
                    mResetMap.Add(mBagModel.clothItemList[i].avatarPartType, true);
                    DressCloth(mBagModel.clothItemList[i]);
                }
        }

        var t = typeof(AvatarPartsType);
        foreach (var n in Enum.GetValues(t))
        {
            var p = (AvatarPartsType)Enum.ToObject(t, n);
            if (!mResetMap.ContainsKey(p) && playerAvatarInfo != null)
            {
                playerAvatarInfo[p] = BagModel.GetdefaultClothsModelID((ClothPartType)p);
                playerAvatarInfo.SetColor(p, BagModel.GetdefaultClothsColor((ClothPartType)p));
            }
        }
    }

    public void DressSuit(SuitData suit)
    {
        if (suit != null && playerAvatarInfo != null)
        {
            List<ItemData> items = suit.cloths;
            for (int i = 0; i < items.Count; i++)
            {
                DressCloth(items[i]);
            }
        }
    }

    /// <summary>
    /// When the bag holds the same template, the bag's own item is dressed instead, so its modelID
    /// is used.
    /// </summary>
    public void DressCloth(ItemData cloth)
    {
        if (mBagModel != null && mBagModel.HasItem(cloth.templateID))
            cloth = mBagModel.GetItem(cloth.templateID);

        if (cloth != null)
        {
            AvatarPartsType type = cloth.avatarPartType;

            playerAvatarInfo[type] = cloth.modelID;
        }
    }
    public void PlayAction(string action)
    {
        if (playerAvatarInfo != null)
            playerAvatarInfo.Play(action);
    }
}
