/*
 * Drives the rotatable avatar preview for the outfit screen. It tracks which item is tried on for
 * each avatar part and which dye id each part uses, and writes model ids and tints to the player
 * avatar through UISelfPlayerObject. Dress and internalDress put items on, toggle them off, fall
 * back to default cloths on removal and dispatch the updated try-on list through the cloth model.
 * Dye and ResetDye switch a part between its plain and dyed models. Dragging the texture turns the
 * avatar about its vertical axis, and ResetRotation restores the rotation captured when models
 * were injected.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
[RequireComponent(typeof(UITexture))]
class ClothHumanAvatarTexture : ClothBaseInjectView
{
    /// <summary>
    /// Rotation that ResetRotation restores; it is replaced by the helper's rotation when models
    /// are injected.
    /// </summary>
    Vector3 InitRotation = new Vector3(6, 180, 0);
    UITexture mAvatarTexture;
    AnimateAvatarInfo mAvatarInfo;
    UISelfPlayerObject mSelfPlayerHelper;

    /// <summary>
    /// Maps each avatar part to the last dye id applied through Dye; 0 means the plain model.
    /// </summary>
    Dictionary<AvatarPartsType, int> mDyeMap = new Dictionary<AvatarPartsType, int>();
    //服饰
    Dictionary<AvatarPartsType, ItemData> mTryOnsMap = new Dictionary<AvatarPartsType, ItemData>();

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        // The helper is created in Awake, so at injection it can take the scene model, and its
        // rotation at that point becomes the reset target.
        if (mSelfPlayerHelper != null)
        {
            mSelfPlayerHelper.SetSceneModel(mSceneModel, null);
            InitRotation = mSelfPlayerHelper.avatarRotation;
        }
    }
    public Dictionary<AvatarPartsType, int> dyeMap
    {
        get { return mDyeMap; }
    }
    public List<ItemData> tryOns
    {
        get
        {
            if (mTryOnsMap != null)
            {
                // A new list is built on each call, so callers can change it without touching the
                // map.
                return new List<ItemData>(mTryOnsMap.Values);
            }
            return new List<ItemData>();
        }
    }
    public Dictionary<AvatarPartsType, ItemData> tryOnsMap
    {
        get
        {
            // Returns the live map, so changes made by a caller alter the try-on state.
            // ResetToInit replaces the map, and earlier references keep pointing at the old one.
            if (mTryOnsMap != null)
            {
                return mTryOnsMap;
            }
            return new Dictionary<AvatarPartsType, ItemData>();
        }
    }
    public List<ItemData> notHavetryOns
    {
        get
        {
            // Try-ons whose template is not in the bag; with no bag model, every try-on counts.
            if (mBagModel == null) return tryOns;
            List<ItemData> r = new List<ItemData>();
            for (int i = 0; i < tryOns.Count; ++i) if (!mBagModel.HasItem(tryOns[i].templateID)) r.Add(tryOns[i]);
            return r;
        }
    }
    public List<ItemData> havetryOns
    {
        get
        {
            // Returns the bag's own item objects for owned try-ons, not the try-on instances.
            if (mBagModel == null) return tryOns;
            List<ItemData> r = new List<ItemData>();
            for (int i = 0; i < tryOns.Count; ++i) if(mBagModel.HasItem(tryOns[i].templateID)) r.Add(mBagModel.GetItem(tryOns[i].templateID));
            return r;
        }
    }
    public List<ItemData> haveNotEquipedTryOns
    {
        get
        {
            // Owned try-ons, as bag instances, that are not equipped.
            if (mBagModel == null) return tryOns;
            List<ItemData> r = new List<ItemData>();
            for (int i = 0; i < tryOns.Count; ++i) if (mBagModel.HasItem(tryOns[i].templateID))
                {
                    ItemData itm = mBagModel.GetItem(tryOns[i].templateID);
                    if (!itm.IsEquiped())
                        r.Add(itm);
                }
            return r;
        }
    }
    public AnimateAvatarInfo avatarInfo
    {
        get
        {
            if (mSelfPlayerHelper != null) return mSelfPlayerHelper.playerAvatarInfo;
            return null;
        }
    }
    protected virtual AnimateAvatarInfo initAvatarInfo
    {
        get
        {
            return new AnimateAvatarInfo();
        }
    }
    /// <summary>
    /// Reads and writes a part's model id on the helper's avatar info; ResetToInit writes 0 to
    /// clear a part.
    /// </summary>
    public virtual int this[AvatarPartsType p]
    {
        get
        {
            return avatarInfo[p];
        }
        set
        {
            avatarInfo[p] = value;
        }
    }
    void Awake()
    {
        // Add UITexture
        mAvatarTexture = NGUITools.AddMissingComponent<UITexture>(gameObject);
        // The helper owns the avatar shown in this texture; the rest of this class reaches the
        // avatar through it.
        mSelfPlayerHelper = NGUITools.AddMissingComponent<UISelfPlayerObject>(gameObject);
        AddRotationEvent(mAvatarTexture);
    }
    void AddRotationEvent(UITexture targetTexture)
    {
        UnityEngine.BoxCollider mBoxCollider;
        UIButtonScaleCustom mButtonScript;
        UIEventListener.VectorDelegate mOnDrag=null;

        if (targetTexture != null && targetTexture.gameObject != null)
        {
            // Add BoxCollider Start
            mBoxCollider = NGUITools.AddMissingComponent<UnityEngine.BoxCollider>(targetTexture.gameObject);
            // The collider is sized to the texture so that a drag anywhere on it reaches the
            // listener.
            mBoxCollider.size = new Vector2(targetTexture.width, targetTexture.height);

            // Disappear mButtonScript
            mButtonScript = NGUITools.AddMissingComponent<UIButtonScaleCustom>(targetTexture.gameObject);
            mButtonScript.enabled = false;

            // Add mOnDrag Event
            if (mOnDrag == null)
                mOnDrag = (GameObject ob, Vector2 delta) =>
                {
                    // A horizontal drag turns the avatar about Y; dragging 10 units right lowers
                    // the Y rotation by 10.
                    if (mSelfPlayerHelper != null)
                    {
                        mSelfPlayerHelper.avatarRotation =
                            new Vector3(mSelfPlayerHelper.avatarRotation.x, mSelfPlayerHelper.avatarRotation.y - delta.x, mSelfPlayerHelper.avatarRotation.z);
                    }
                };
            UIEventListener eventListener = UIEventListener.Get(targetTexture.gameObject);
            eventListener.onDrag = mOnDrag;
        }
    }

    public void ShowAvatar()
    {
        if (mSelfPlayerHelper != null) mSelfPlayerHelper.Show(true);
    }
    
    public void ResetRotation()
    {
        if (mSelfPlayerHelper != null)
        {
            mSelfPlayerHelper.avatarRotation = this.InitRotation;
        }
    }

    public void Destroy()
    {
    }

    private void UnDress(ItemData itemData)
    {
        if (itemData != null && itemData.IsCloth())
        {
            AvatarPartsType part = (AvatarPartsType)itemData.partType;

            // When a default cloth exists for this part, it is dressed in place of the removed
            // item so the part is not left empty. Otherwise the part model is cleared and the
            // entry removed.
            if (mBagModel != null)
            {
                ItemData cache = BagModel.GetDefaultCloth((ClothPartType)part);
                if (cache != null)
                {
                    internalDress(cache);
                    return;
                }
            }
            itemData.tryOn = false;
            this[part] = 0;
            mTryOnsMap.Remove(part);
        }
    }


    /// <summary>
    /// Body cloths play the enter animation; anything else, including null, plays idle. With
    /// isTryToUnDress, dressing the item already on its part takes it off instead.
    /// </summary>
    public void Dress(ItemData itemData, bool isTryToUnDress = false)
    {
        if (itemData != null && itemData.IsCloth() && itemData.partType == ClothPartType.Body)
            PlayDressAction();
        else
            PlayIdleAction();
        internalDress(itemData, isTryToUnDress);
    }
    private void internalDress(ItemData itemData, bool isTryToUnDress = false)
    {
        // A local item that is already owned is swapped for the bag's instance, so that instance's
        // clothColorID is the one dyed below.
        if (itemData != null && !itemData.isNetItem() && mBagModel != null && mBagModel.HasItem(itemData.templateID))
            itemData = mBagModel.GetItem(itemData.templateID);//温习一下，这里的本来有些背包里的不同颜色值的
        if (itemData != null && itemData.IsCloth())
        {
            AvatarPartsType part = (AvatarPartsType)itemData.partType;

            // The toggle compares object references. After the swap above, an owned item matches
            // even if it was passed in as a different local object.
            if (mTryOnsMap.ContainsKey(part) && mTryOnsMap[part] != null)
                if (mTryOnsMap[part] == itemData && isTryToUnDress)
                {
                    UnDress(itemData);
                    return;
                }

            // The plain model goes on first; Dye below switches to the dye model when the item's
            // colour id is non-zero.
            this[part] = itemData.metaModelID;
            if (mTryOnsMap.ContainsKey(part)) 
                mTryOnsMap[part] = itemData;
            else mTryOnsMap.Add(part, itemData);

            if (mTryOnsMap.ContainsKey(part) && mTryOnsMap[part] != null)
                mTryOnsMap[part].tryOn = true;
            Dye(itemData, itemData.clothColorID);
        }
        // The event fires on every call, even when the item was null or not a cloth, and carries a
        // fresh copy of the try-on list.
        if (mClothModel != null)
            mClothModel.DispatchEvent(new CustomEvent("EVENT_CLOTH_UPDATE_TRY_ON", tryOns));
    }
    public void PlayDressAction()
    {
        if (avatarInfo != null)
            avatarInfo.Play("CommonState.enter");
    }
    public void PlayIdleAction()
    {
        if (avatarInfo != null)
            avatarInfo.Play("CommonState.idle");
    }
    /// <summary>
    /// Plays the enter animation once, then dresses each suit cloth without toggling.
    /// </summary>
    public void Dress(SuitData suitData)
    {
        if (suitData != null && suitData.cloths != null)
        {
            PlayDressAction();
            for (int i = 0; i < suitData.cloths.Count; ++i)
            {
                internalDress(suitData.cloths[i]);
            }
        }
    }
    public void Dye(ItemData itemData,int colorID)
    {
        // Acts only when this exact item is the one on its part; otherwise the call does nothing.
        // Id 0 restores the plain model without a tint, and other ids swap to the dye model and
        // tint it.
        if (mTryOnsMap != null && mTryOnsMap.ContainsKey((AvatarPartsType)itemData.partType) && mTryOnsMap[(AvatarPartsType)itemData.partType] == itemData)
        {
            AvatarPartsType part = (AvatarPartsType)itemData.partType;

            if (colorID == 0) 
                this[(AvatarPartsType)itemData.partType] = itemData.metaModelID;
            else
            {
                this[(AvatarPartsType)itemData.partType] = itemData.dyeModelID;
                avatarInfo.SetColor((AvatarPartsType)itemData.partType, ClothModel.GetDyeColorById(colorID));
            }

            if (mDyeMap.ContainsKey(part)) 
                mDyeMap[part] = colorID;
            else 
                mDyeMap.Add(part, colorID);
        }
    }

    public void ResetToInit(List<ItemData> items = null)
    {
        // Clears the try-on flags before dropping the maps, then sets every avatar part to 0 and
        // dresses the given items. Each dressed item also fires the update event once.
        foreach (ItemData value in mTryOnsMap.Values)
            value.tryOn = false;
        mTryOnsMap = new Dictionary<AvatarPartsType, ItemData>();
        mDyeMap = new Dictionary<AvatarPartsType, int>();
        System.Type itemType = typeof(AvatarPartsType);
        System.Array itemArray = System.Enum.GetValues(itemType);
        foreach (object item in itemArray)
        {
            AvatarPartsType tt = (AvatarPartsType)System.Enum.ToObject(itemType, item);
            this[tt] = 0;
        }
        if (items != null)
            for (int i = 0; i < items.Count; ++i)
                internalDress(items[i]);
    }
    /// <summary>
    /// Reapplies each try-on's own clothColorID, dropping any colour previewed through Dye.
    /// </summary>
    public void ResetDye()
    {
        foreach (ItemData value in mTryOnsMap.Values)
            Dye(value, value.clothColorID);
    }
}
