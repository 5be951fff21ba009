/*
 * Builds the action-button strip of an item detail panel. ItemButtonConfig.buttonconfs supplies a
 * lazily built list of button names and types that every caller shares. Draw looks up each named
 * button under the drawn root and asks isShowBtn whether the item qualifies and ButtonMask allows
 * it. It wires each visible button to send EVENT_TOUCH_ON_ITEM through the injected ItemModel,
 * then lays the buttons out by how many there are. While mItemModel is null, button clicks send
 * nothing.
 */
using Interface.Base;
using UnityEngine;
using System.Collections.Generic;


public class ItemButtonConfig
{
    public delegate bool isShowDelegate(ItemData itemData);
    public delegate void callBackDelegate(ItemData itemData);

    /// <summary>
    /// Each value is a distinct power of two, so several types can be combined in
    /// ItemButtonsDrawer.ButtonMask; for example, recycle|strength is 6.
    /// </summary>
    public enum ButtonType
    {
        use = 1,
        recycle = 2,
        strength = 4,
        stageUp = 8,
        gift = 16,
        dress = 32,
        check = 64
    }

    public ButtonType btnType;

    public string name;
    /// <summary>
    /// Only the three-argument constructor sets this; the entries built in buttonconfs use the type
    /// constructor, so it stays null there and IsShow returns false.
    /// </summary>
    private isShowDelegate isShow;
    private callBackDelegate callBack;

    private static List<ItemButtonConfig> mButtonconfs;

    public ItemButtonConfig(string tname, isShowDelegate tisShow, callBackDelegate tcallback)
    {
        name = tname;
        isShow = tisShow;
        callBack = tcallback;
    }

    public ItemButtonConfig(string tname, ButtonType type)
    {
        name = tname;
        btnType = type;
    }


    public bool IsShow(ItemData itemData)
    {
        if (isShow != null)
            return isShow(itemData);
        return false;
    }

    public void CallBack(ItemData itemData)
    {
        if (callBack != null)
            callBack(itemData);
    }

    static private void CallbackMethod(ItemData itemData)
    { }


    /// <summary>
    /// The list is built on first access and then shared, so any change to the returned list
    /// affects every later draw. Its order is the order Draw walks the buttons, which decides which
    /// visible button is placed first; gift and check have no entry.
    /// </summary>
    static public List<ItemButtonConfig> buttonconfs
    {
        get
        {
            if (mButtonconfs == null)
            {
                mButtonconfs = new List<ItemButtonConfig>();
                mButtonconfs.Add(new ItemButtonConfig("btnUse", ButtonType.use));
                mButtonconfs.Add(new ItemButtonConfig("btnRecycle", ButtonType.recycle)); // 回收
                mButtonconfs.Add(new ItemButtonConfig("btnStrength", ButtonType.strength)); // 强化
                mButtonconfs.Add(new ItemButtonConfig("btnStageUp", ButtonType.stageUp)); // 服装提升
                mButtonconfs.Add(new ItemButtonConfig("btnDress", ButtonType.dress)); // 穿戴,这个一直在排列的最后
            }
            return mButtonconfs;
        }
    }

}


class ItemButtonsDrawer : ItemDrawer
{

    private ItemModel mItemModel;
    /// <summary>
    /// Bit set of ButtonType values to hide: a button whose bit is set is never shown, whatever the
    /// item is. The factory resets it to 0 each time it hands out the cached drawer.
    /// </summary>
    public int ButtonMask = 0;


    /// <summary>
    /// Every case requires isNetItem. isCloth covers both equipment and clothes, so use is offered
    /// for neither. stageUp and dress split equipment by whether it is equipped, so at most one of
    /// the two shows.
    /// </summary>
    private bool isShowBtn(ItemData itemData, ItemButtonConfig config)
    {
        bool isEquip = itemData.IsEquipMent();
        bool isCloth = itemData.IsEquipMent() || itemData.IsCloth(); // 服装

        // A set mask bit wins over every item check below.
        if ((ButtonMask & (int)config.btnType) != 0)
            return false;

        switch (config.btnType)
        {
            case ItemButtonConfig.ButtonType.use:
                return itemData.isNetItem() && itemData.itemTemplate.can_use == 1 && !isCloth;
            case ItemButtonConfig.ButtonType.recycle:
                return itemData.isNetItem() && itemData.itemTemplate.can_sell == 1;
            case ItemButtonConfig.ButtonType.strength:
                return itemData.isNetItem() && isEquip;
            case ItemButtonConfig.ButtonType.stageUp:
                return itemData.isNetItem() && isEquip && itemData.IsEquiped();
            case ItemButtonConfig.ButtonType.dress:
                return itemData.isNetItem() && isEquip && !itemData.IsEquiped();
        }
        return false;
    }

    private void callBackBtn(ItemData itemData, ItemButtonConfig config, ItemDetailPanel panel)
    {

        // The listener receives the item, the pressed button's config and the owning panel in one
        // array.
        if (mItemModel != null)
            mItemModel.DispatchEvent(new CustomEvent("EVENT_TOUCH_ON_ITEM", new object[] { itemData, config, panel }));
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // Expects the ItemModel at index 0; any other type there leaves mItemModel null, and
        // clicks then send nothing.
        mItemModel = modelsI[0] as ItemModel;
    }


    public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        base.Draw(root, itemData, ref objectDic);

        // 获取按钮的物体
        var btnTran = GetObject<Transform>("buttonsPart");
        var btnGameObject = btnTran.gameObject;
        // mGameRoot becomes the buttons part, which later parents the buttons kept outside the
        // overflow holder.
        mGameRoot = btnGameObject;

        var btnHolder = GetObject<Transform>("buttonHolder").gameObject;
        // The overflow holder starts hidden on every draw and opens only through btnMore.
        btnHolder.SetActive(false);

        // 关闭按钮
        var panel = NGUITools.FindInParents<ItemDetailPanel>(root);
        var btn_close = GetObject<UIButton>("btnClose");
        UIEventListener.Get(btn_close.gameObject).onClick = (go) =>
        {
            panel.Show(false);
        };

        // 设置更多按钮回调
        var btnMore = GetObject<UIButton>("btnMore");
        UIEventListener.Get(btnMore.gameObject).onClick = (go) =>
        {
            btnHolder.SetActive(!btnHolder.activeSelf);
        };

        List<UIButton> buttonsArray = new List<UIButton>();
        // 按钮
        var configs = ItemButtonConfig.buttonconfs;

        for (int i = 0; i < configs.Count; i++)
        {
            var buttonName = configs[i].name;
            UIButton btn = GetObject<UIButton>(buttonName);
            // A button may sit directly in the part or inside buttonHolder, so both paths are
            // tried; a button found in neither is skipped.
            if (btn == null)
                btn = GetObject<UIButton>("buttonHolder/" + buttonName);

            if (btn == null)
                continue;

            var isShow = isShowBtn(itemData, configs[i]);
            if (isShow)
            {
                btn.gameObject.SetActive(true);
                // Copy of i so that each click handler keeps its own index instead of sharing the
                // loop variable, which ends at configs.Count.
                var index = i;
                UIEventListener.Get(btn.gameObject).onClick = (go) =>
                {
                    callBackBtn(itemData, configs[index], panel);
                };
                buttonsArray.Add(btn);
            }
            else
                btn.gameObject.SetActive(false);
        }


        // Close shows only when no action button is visible, and more only when there are overflow
        // buttons. One button is centered at x 0, and two sit at x 82 and -82. With three or more,
        // the first stays at x 82 and the rest stack in the holder at x -82, y -158 + i*80 (y -78
        // for i 1, y 2 for i 2).
        btn_close.gameObject.SetActive(buttonsArray.Count == 0);
        btnMore.gameObject.SetActive(buttonsArray.Count > 2);
        if (buttonsArray.Count == 1)
        {
            buttonsArray[0].transform.parent = mGameRoot.transform;
            buttonsArray[0].gameObject.transform.localPosition = new Vector3(0, -158);
        }
        else if (buttonsArray.Count == 2)
        {
            buttonsArray[0].transform.parent = mGameRoot.transform;
            buttonsArray[0].gameObject.transform.localPosition = new Vector3(82, -158);
            buttonsArray[1].transform.parent = mGameRoot.transform;
            buttonsArray[1].gameObject.transform.localPosition = new Vector3(-82, -158);
        }
        else if (buttonsArray.Count >= 3)
        {
            buttonsArray[0].transform.parent = mGameRoot.transform;
            buttonsArray[0].gameObject.transform.localPosition = new Vector3(82, -158);

            for (int i = 1; i < buttonsArray.Count; i++)
            {
                buttonsArray[i].transform.parent = btnHolder.transform;
                buttonsArray[i].gameObject.transform.localPosition = new Vector3(-82, -158 + i * 80);
            }
        }
    }
}
