/*
 * Keeps the player's inventory as one master list of ItemData and rebuilds filtered, sorted
 * sub-lists from it (equipment, weapons, clothes, bag) after every server update. UpdateItems
 * merges an sc_12001 message into the master list by item_id. It then records gained amounts for
 * notices, refreshes the static default and worn cloth maps, re-sorts everything, feeds the
 * wardrobe and dispatches an update event. The constructor sets the static instance and runs Init,
 * so an instance must exist before inst, ShowNewGetTips or its lambdas are used. Cloth maps and
 * the gain-notice accumulator are static and shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;
using pb;
using System;
using Interface;

public class BagModel : EventDispatcher, Interface.Base.IModel
{
    /// <summary>
    /// Event names sent through the inherited EventDispatcher; within this class only
    /// EVENT_CLOSE_BAG_VIEW, EVENT_BAG_UPDATE_ITEMS, EVENT_BAG_UPDATE_ALL_ITEMS and
    /// EVENT_SEND_CONTENT_TO_CHAT_CHANNEL are dispatched.
    /// </summary>
    public const string EVENT_CLOSE_BAG_VIEW = "EVENT_CLOSE_BAG_VIEW";
    public const string EVENT_OPEN_BAG_VIEW = "EVENT_OPEN_BAG_VIEW";
    public const string EVENT_BAG_UPDATE_ITEMS = "EVENT_BAG_UPDATE_ITEMS";
    public const string EVENT_BAG_UPDATE_ALL_ITEMS = "EVENT_BAG_UPDATE_ALL_ITEMS";
    public const string EVENT_BAG_REQUIRE_USE_ITEM = "EVENT_BAG_REQUIRE_USE_ITEM";
    public const string EVENT_BAG_REQUIRE_RECYCLE_ITEM = "EVENT_BAG_REQUIRE_RECYCLE_ITEM";
    public const string EVENT_BAG_REQUIRE_ARRANGE_ITEMS = "EVENT_BAG_REQUIRE_ARRANGE_ITEMS";
    public const string EVENT_BAG_CLICK_ON_NEW_ITEM = "EVENT_BAG_CLICK_ON_NEW_ITEM";
    public const string EVENT_BAG_REQUIRE_USE_ITEM_SUCCESS = "EVENT_BAG_REQUIRE_USE_ITEM_SUCCESS";
    public const string EVENT_BAG_ITEMS_PANEL_VISIBLE_CHANGE = "EVENT_BAG_ITEMS_PANEL_VISIBLE_CHANGE";
    public const string EVENT_SEND_CONTENT_TO_CHAT_CHANNEL = "EVENT_SEND_CONTENT_TO_CHAT_CHANNEL";

    /// <summary>
    /// Read only by the pop-up lambda in ShowNewGetTips; when true the award pop-up is skipped, but
    /// chat messages are still sent.
    /// </summary>
    private bool mGuidingBattleFobitMsg = false;

    /***是否战斗中屏蔽了CompoundTips消息***/
    public bool GuidingBattleFobitMsg
    {
        get { return mGuidingBattleFobitMsg; }
        set { mGuidingBattleFobitMsg = value; }
    }

    #region model

    /// <summary>
    /// Set by every constructor call, so the most recently built BagModel becomes inst.
    /// </summary>
    private static BagModel mInst;

    /// <summary>
    /// Part-keyed maps filled from changed items; Init clears the default map but leaves
    /// mCurrentCloths untouched, so worn cloths survive Reset.
    /// </summary>
    protected static Dictionary<ClothPartType, ItemData> mDefautCloths;

    protected static Dictionary<ClothPartType, ItemData> mCurrentCloths;

    /// <summary>
    /// Master list of every stack; Init replaces the object, so a reference taken from itemList
    /// before a full refresh points at the old list.
    /// </summary>
    private List<ItemData> mItemList = new List<ItemData>();
    public List<ItemData> itemList
    {
        get
        {
            return mItemList;
        }
    }

    /// <summary>
    /// Holds items that are weapons or non-cloth and not equipped, sorted by AllCompare; rebuilt by
    /// UpdateItemLists.
    /// </summary>
    private List<ItemData> mBagItemList = new List<ItemData>();
    public List<ItemData> bagItemList
    {
        get
        {
            if (mBagItemList == null)
                mBagItemList = new List<ItemData>();
            return mBagItemList;
        }
    }

    private List<ItemData> mEquipItemList = new List<ItemData>();
    public List<ItemData> equipItemList
    {
        get
        {
            if (mEquipItemList == null)
                mEquipItemList = new List<ItemData>();
            return mEquipItemList;
        }
    }

    private List<ItemData> mWeaponItemList = new List<ItemData>();
    public List<ItemData> weaponItemList
    {
        get
        {
            if (mWeaponItemList == null)
                mWeaponItemList = new List<ItemData>();
            return mWeaponItemList;
        }
    }

    /// <summary>
    /// Receives each batch of changed items after sorting; suitItemList exposes its suits directly.
    /// </summary>
    private ClothWardrobe mClothWardrobe = new ClothWardrobe();
    private List<ItemData> mClothItemList = new List<ItemData>();

    public List<ItemData> clothItemList
    {
        get { return mClothItemList; }
    }

    public List<SuitData> suitItemList
    {
        get { return mClothWardrobe.suits; }
    }

    public static BagModel inst
    {
        get { return mInst; }
    }

    /// <summary>
    /// Clears inventory state through Init, then asks listeners to close the bag view.
    /// </summary>
    public void Reset()
    {
        Init();
        DispatchEvent(new CustomEvent(EVENT_CLOSE_BAG_VIEW));
    }

    public int Id
    {
        get { return (int)ModelType.MBag; }
    }

    #endregion

    public BagModel()
        : base()
    {
        mInst = this;
        Init();
    }

    /// <summary>
    /// Replaces the master list but clears the sub-lists in place, so outside references to
    /// sub-lists stay valid and become empty.
    /// </summary>
    private void Init()
    {
        mItemList = new List<ItemData>();
        mDefautCloths = null;
        ClearSubItemLists();
    }

    public static ItemData GetDefaultCloth(ClothPartType pType)
    {
        if (mDefautCloths != null && mDefautCloths.ContainsKey(pType))
        {
            return mDefautCloths[pType];
        }

        return null;
    }

    public static int GetdefaultClothsModelID(ClothPartType pType)
    {
        ItemData data = GetDefaultCloth(pType);
        if (data != null)
            return data.modelID;
        return 0;
    }

    public static Color GetdefaultClothsColor(ClothPartType pType)
    {
        ItemData data = GetDefaultCloth(pType);
        if (data != null)
            return data.clothColor;
        return new Color();
    }

    public static ItemData GetCurrentCloth(ClothPartType pType)
    {
        if (mCurrentCloths != null && mCurrentCloths.ContainsKey(pType))
        {
            return mCurrentCloths[pType];
        }

        return null;
    }

    public static int GetCurrentClothsModelID(ClothPartType pType)
    {
        ItemData data = GetCurrentCloth(pType);
        if (data != null)
            return data.modelID;
        return 0;
    }

    public static Color GetCurrentClothsColor(ClothPartType pType)
    {
        ItemData data = GetCurrentCloth(pType);
        if (data != null)
            return data.clothColor;
        return new Color();
    }

    /// <summary>
    /// Callers must pass a list, since Count is read without a null check; when two items share a
    /// part type, the later one in the list wins.
    /// </summary>
    public void UpdateDefaultCloths(List<ItemData> cloths = null)
    {
        for (int i = 0; i < cloths.Count; i++)
            if (cloths[i].IsDefaultCloth())
            {
                if (mDefautCloths == null)
                    mDefautCloths = new Dictionary<ClothPartType, ItemData>();
                if (mDefautCloths.ContainsKey(cloths[i].partType))
                    mDefautCloths[cloths[i].partType] = cloths[i];
                else
                    mDefautCloths.Add(cloths[i].partType, cloths[i]);
            }
    }

    /// <summary>
    /// Entries are only added or replaced here; an item qualifies when it is a cloth and equipped.
    /// </summary>
    public void UpdateCurrentCloths(List<ItemData> cloths = null)
    {
        for (int i = 0; i < cloths.Count; i++)
            if (cloths[i].IsCloth() && cloths[i].IsEquiped())
            {
                if (mCurrentCloths == null)
                    mCurrentCloths = new Dictionary<ClothPartType, ItemData>();
                if (mCurrentCloths.ContainsKey(cloths[i].partType))
                    mCurrentCloths[cloths[i].partType] = cloths[i];
                else
                    mCurrentCloths.Add(cloths[i].partType, cloths[i]);
            }
    }

    /// <summary>
    /// Equipped items come first, then higher template_id, then larger num. Example: left equipped
    /// and right not gives -1, so left sorts first; both equipped cancels to 0 and falls through to
    /// templates.
    /// </summary>
    private int EquipCompare(ItemData left, ItemData right)
    {
        int equipOrder = 0;
        if (left.netData != null && left.netData.is_equip == true)
            equipOrder--;
        if (right.netData != null && right.netData.is_equip == true)
            equipOrder++;
        if (equipOrder != 0)
            return equipOrder;

        //判断是否需要把 template 进行排序
        if (left.itemTemplate != null && right.itemTemplate != null)
        {
            if (left.itemTemplate.template_id > right.itemTemplate.template_id)
                return -1;
            if (left.itemTemplate.template_id < right.itemTemplate.template_id)
                return 1;
        }

        if (left.num < right.num)
            return 1;
        if (left.num > right.num)
            return -1;
        return 0;
    }

    /// <summary>
    /// Same equipped-first rule as EquipCompare, but templates ascend: template 1001 against 1002
    /// returns -1, so 1001 sorts first; equal templates put the larger num first.
    /// </summary>
    private int AllCompare(ItemData left, ItemData right)
    {
        int equipOrder = 0;
        if (left.netData != null && left.netData.is_equip == true)
            equipOrder--;
        if (right.netData != null && right.netData.is_equip == true)
            equipOrder++;
        if (equipOrder != 0)
            return equipOrder;

        //判断是否需要把 template 进行排序
        if (left.itemTemplate != null && right.itemTemplate != null)
        {
            if (left.itemTemplate.template_id > right.itemTemplate.template_id)
                return 1;
            if (left.itemTemplate.template_id < right.itemTemplate.template_id)
                return -1;
        }

        if (left.num < right.num)
            return 1;
        if (left.num > right.num)
            return -1;

        return 0;
    }

    private void SortItemList()
    {
        if (mItemList != null)
        {
            // Ordering the master list here also fixes the order in which UpdateItemLists appends
            // into the sub-lists before their own sorts.
            mItemList.Sort(AllCompare);
        }
    }

    private void ClearSubItemLists()
    {
        if (mEquipItemList == null)
            mEquipItemList = new List<ItemData>();
        mEquipItemList.Clear();
        if (mWeaponItemList == null)
            mWeaponItemList = new List<ItemData>();
        mWeaponItemList.Clear();
        if (mClothItemList == null)
            mClothItemList = new List<ItemData>();
        mClothItemList.Clear();
        if (mBagItemList == null)
            mBagItemList = new List<ItemData>();
        mBagItemList.Clear();
    }

    /// <summary>
    /// An item can land in several lists. An unequipped weapon goes into equip, weapon and bag
    /// lists. An equipped weapon is left out of bag, and so is an unequipped non-weapon cloth.
    /// </summary>
    private void UpdateItemLists()
    {
        ClearSubItemLists();
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].IsEquipMent())
            {
                mEquipItemList.Add(mItemList[i]);
                if (mItemList[i].IsWeapon())
                    mWeaponItemList.Add(mItemList[i]);
            }

            if (mItemList[i].IsCloth())
            {
                mClothItemList.Add(mItemList[i]);
            }

            if ((mItemList[i].IsWeapon() || !mItemList[i].IsCloth()) && !mItemList[i].IsEquiped())
                mBagItemList.Add(mItemList[i]);
        }
        mEquipItemList.Sort(EquipCompare);
        mWeaponItemList.Sort(EquipCompare);
        mClothItemList.Sort(AllCompare);
        mBagItemList.Sort(AllCompare);
    }

    /// <summary>
    /// 更新物品列表
    /// </summary>
    /// <param name="sc"></param>
    /// <param name="isOpeningChest">是否开宝箱导致的物品更新</param>
    public void UpdateItems(sc_12001 sc, bool isOpeningChest = false)
    {
        // update_flag 0 marks a full refresh: Init empties everything before merging, so every
        // listed item is treated as new.
        if (sc.update_flag == 0)
        {
            Init();
        }

        // Resets the gain accumulator with this message's notice type before any amounts are
        // added.
        InitIipItems(sc.notice_type);

        List<ItemData> updateItems = new List<ItemData>();
        if (mItemList != null && sc != null && sc.item_list != null)
        {
            for (int i = 0; i < sc.item_list.Count; i++)
            {
                item_info info = sc.item_list[i];
                bool isOld = false;
                // Linear match on item_id against existing stacks; each incoming item scans the
                // whole list.
                for (int k = 0; k < mItemList.Count; k++)
                    if (mItemList[k].netData.item_id == info.item_id)
                    {
                        isOld = true;
                        updateItems.Add(mItemList[k]);
                        // Only increases feed notices: a stack going from 3 to 5 records 2, while
                        // a drop from 5 to 3 records nothing.
                        if (mItemList[k].num < info.amount)
                            AddTipItems(mItemList[k].templateID, info.amount - mItemList[k].num);
                        // The stored netData is replaced with the incoming record before the zero
                        // check.
                        mItemList[k].netData = info;
                        if (mItemList[k].IsNumZero())
                        {
                            // A stack emptied by this update is removed but stays in updateItems,
                            // so listeners still see it; the break right after keeps the shifted
                            // index from being reused.
                            mItemList.Remove(mItemList[k]);
                        }
                        break;
                    }
                if (!isOld)
                {
                    ItemData item = new ItemData(info);
                    // New stacks with zero amount are added silently, without a notice.
                    if (item.num > 0)
                        AddTipItems(item.templateID, item.num);
                    mItemList.Add(item);
                    updateItems.Add(item);
                }
            }
        }
        // Cloth maps are refreshed from changed items only, not the whole inventory.
        UpdateDefaultCloths(updateItems);
        UpdateCurrentCloths(updateItems);

        SortItemList();
        UpdateItemLists();

        mClothWardrobe.UpdateItems(updateItems);
        //新获得显示到聊天中或者跑马灯中
        if (!isOpeningChest)
            ShowNewGetTips();
        // Listeners receive the changed items as payload; the event name tells a full refresh from
        // an incremental one.
        if (sc.update_flag == 0)
            DispatchEvent(new CustomEvent(EVENT_BAG_UPDATE_ALL_ITEMS, updateItems));
        else
            DispatchEvent(new CustomEvent(EVENT_BAG_UPDATE_ITEMS, updateItems));
    }
    /// <summary>
    /// 用于显示刷新不显示GetItem 用于任务记入背包后的显示
    /// </summary>
    public static Dictionary<int, long> mNewGetItems = new Dictionary<int, long>();
    /// <summary>
    /// Chooses how ShowNewGetTips reports the accumulated gains; set by InitIipItems.
    /// </summary>
    public static NoticeType mNoticeType = NoticeType.none;

    /// <summary>
    /// The int is cast without a range check; a value outside the enum matches no case in
    /// ShowNewGetTips, so nothing is shown.
    /// </summary>
    public static void InitIipItems(int type = 0)
    {
        mNoticeType = (NoticeType)type;
        mNewGetItems = new Dictionary<int, long>();
    }

    /// <summary>
    /// Sums per template: two stacks of one template gaining 2 and 3 record 5.
    /// </summary>
    public static void AddTipItems(int itemTemplate, long num)
    {
        if (mNewGetItems == null)
            mNewGetItems = new Dictionary<int, long>();
        if (mNewGetItems.ContainsKey(itemTemplate))
            mNewGetItems[itemTemplate] += num;
        else
            mNewGetItems.Add(itemTemplate, num);
    }

    /// <summary>
    /// Notice styles used by ShowNewGetTips: none shows nothing, normal shows a pop-up and a chat
    /// line, cup shows only the chat line.
    /// </summary>
    public enum NoticeType
    {
        none = 0,
        //飘窗文字
        normal = 1,
        //奖杯
        cup = 2,
    }

    public static void ShowNewGetTips()
    {
        // Builds an award pop-up of text parts plus an icon that is created when the message is
        // initialised and removed with it.
        Action<ItemData, long> showMsgTip = (ItemData item, long num) =>
        {
            // Reads inst, so a BagModel must already have been constructed.
            if (inst.GuidingBattleFobitMsg) return;
            string itemName = item.name;

            AwardMsgInfo info = new AwardMsgInfo();

            ItemIcon iconTmp = null;
            info.AddMsgItem(new AwardMsgInfoItem("获得"));
            info.AddMsgItem(new AwardMsgInfoItem(itemName));
            info.AddMsgItem(new AwardMsgInfoItem(" x " + num));
            info.AddMsgItem(new AwardMsgInfoItem(40));

            info.onInitCustom = delegate(GameObject go, Dictionary<int, float> posXList)
            {
                iconTmp = ItemIcon.Create(item.templateID, go, 100);
                iconTmp.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                if (posXList.ContainsKey(3))
                {
                    // The icon is placed 20 units to the right of the x position stored under key
                    // 3, and only when that key is present.
                    iconTmp.transform.localPosition = new Vector3(posXList[3] + 20, 0, 0);
                }
            };
            // Frees the icon created in onInitCustom so it does not outlive the message.
            info.onRemoveCustom = delegate(GameObject go)
            {
                if (iconTmp != null)
                {
                    iconTmp.Remove();
                    iconTmp = null;
                }
            };

            AwardMsgContainer.inst.Add(info);
        };

        // Chat text is not sent directly; it is dispatched as an event carrying a system-channel
        // ChatContent with a text unit and an icon unit.
        Action<ItemData, long> showChat = (ItemData item, long num) => 
        {
            string itemName = "恭喜你获得了" + item.name + "x" + num;

            ChatContent chat = new ChatContent();
            chat.channel = (int)ChatChannel.SystemMessage;
            chat.AddUnit(ChatContentUnit.makeTextUnit(itemName, 999));
            chat.AddUnit(ChatContentUnit.makeIconUnit(item.templateID));
            inst.DispatchEvent(new CustomEvent(EVENT_SEND_CONTENT_TO_CHAT_CHANNEL, chat));
        };

        switch (mNoticeType)
        {
            case NoticeType.none:
                break;
            case NoticeType.cup:
                if (mNewGetItems != null)
                {
                    foreach (int key in mNewGetItems.Keys)
                    {
                        int itemTemplate = key;
                        // A display-only ItemData is built from the template id, because the
                        // accumulator keeps totals per template and not the stacks themselves.
                        ItemData item = new ItemData(itemTemplate);
                        showChat(item, mNewGetItems[itemTemplate]);
                    }
                }
                break;
            case NoticeType.normal:
                if (mNewGetItems != null)
                {
                    foreach (int templateId in mNewGetItems.Keys)
                    {
                        ItemData item = new ItemData(templateId);
                        showMsgTip(item, mNewGetItems[templateId]);
                        showChat(item, mNewGetItems[templateId]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Replaces the accumulator, so any pending gains that have not been shown are discarded before
    /// this single entry is shown.
    /// </summary>
    public static void ShowNewGetTips(int type, int itemTemplate, long num)
    {
        InitIipItems(type);
        AddTipItems(itemTemplate, num);
        ShowNewGetTips();
    }

    #region 查询item的方法
    /// <summary>
    /// Adds amount over all stacks of the template, for example 10 + 5 = 15. At zero, a template of
    /// the virtrul category is read from SelfPlayer by casting the template id to PlayerInfoType.
    /// </summary>
    public int GetNumByTID(int templateID)
    {
        int num = 0;
        for (int i = 0; i < itemList.Count; i++)
            if (itemList[i].netData.template_id == templateID)
                num += itemList[i].netData.amount;
        if (num == 0)
        {
            ItemTemplate template = TemplateManager.inst.GetTemplate<ItemTemplate>(templateID);
            if (template != null && template.category_id == ItemConst.ItemType.virtrul && SelfPlayer.inst != null)
                return (int)SelfPlayer.inst[(PlayerInfoType)templateID];
        }
        return num;
    }

    /// <summary>
    /// Counts virtual templates as well, through GetNumByTID.
    /// </summary>
    public bool HasItem(int templateID)
    {
        return GetNumByTID(templateID) > 0;
    }

    /// <summary>
    /// Overload resolution matters: an int argument selects the template-id version, so a uid must
    /// be passed as long.
    /// </summary>
    public bool HasItem(long uid)
    {
        return GetItem(uid) != null;
    }

    /// <summary>
    /// Returns the first stack whose UID matches, or null.
    /// </summary>
    public ItemData GetItem(long uid)
    {
        for (int i = 0; i < itemList.Count; i++)
            if (itemList[i].UID == uid)
                return itemList[i];
        return null;
    }

    /// <summary>
    /// Returns the first stack of the template in master order; since all candidates share the
    /// template, AllCompare puts an equipped stack first, then the largest num.
    /// </summary>
    public ItemData GetItem(int tid)
    {
        for (int i = 0; i < itemList.Count; i++)
            if (itemList[i].templateID == tid)
                return itemList[i];
        return null;
    }
    #endregion

    #region 寻找装备
    /// <summary>
    /// Only equipped items matching both type and subType qualify; the first one in EquipCompare
    /// order is returned, or null if none match.
    /// </summary>
    public ItemData GetEquipByType(int type, int subType)
    {
        for (int i = 0; i < equipItemList.Count; i++)
        {
            if (equipItemList[i].IsEquiped() && equipItemList[i].type == type && equipItemList[i].subType == subType)
            {
                return equipItemList[i];
            }
        }
        return null;
    }

    #endregion
}
