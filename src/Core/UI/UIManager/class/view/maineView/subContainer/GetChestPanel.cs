/*
 * Runs the chest-opening popup. Injecting the model loads the chest's 3D model under the texture,
 * flies it on a Bezier curve from the clicked button position and scales it up. After a punch
 * tween, the awards are revealed one at a time. The awards are copied from
 * mainViewModel.chestAwardList into the queue popUpAwardList. Each click on the chest, or on the
 * cover (routed through OnClose), dequeues the next award and flies its icon; on landing, the big
 * item display is filled and a small tile is placed in a three-column grid. The flags
 * isChestFlying and isIconFlying gate clicks, and the panel really closes only when the queue is
 * empty and no icon is flying, after which the dropped items are shown as bag tips.
 */
using UnityEngine; 
using System.Collections.Generic;
using Interface.Base;
using DG.Tweening;
/// <summary>
/// 獲得寶箱面板
/// </summary>
public class GetChestPanel : PopContainer {
    /// <summary>
    /// Set by InjectModel. It supplies the chest template, the award and drop lists, the clicked
    /// button position and the isOpeningChest flag.
    /// </summary>
    private MainViewModel mainViewModel;
    private UITexture boxTexture;
    private UILabel cardBgNum;
    private UILabel itemNameLabel;
    private UILabel closeTipLabel;
    private UISprite bigItemSp;
    private UILabel bigItemNumLabel;
    private UILabel bigItemDesc;
    private UILabel bigItemDescDigit;

    private GameObject itemSmallObj;
    private UISprite flyIconSp;

    private UIEffectDisplay withTexEffect;
    private UIEffectDisplay endTexEffect;
    private UIEffectDisplay chestBgEffect;
    private UIEffectDisplay itemBgEffect;
    private GameObject boxCollider;
    private GameObject tweenGraphObject;

    private GameObject card;
    /// <summary>
    /// World-space pose of chestBgEffect, restored after the effect is reparented under the chest
    /// model's Bone01.
    /// </summary>
    private Vector3 chestBgEffectWorldPosition;
    private Quaternion chestBfEffectWorldRotation;
    private Vector3 chestBgEffectWorldScale;

    //飛行至底部的包包腳本
    private AwardIconFlyingScript awardIconFlyingScript;
    //待開寶箱
    private List<pb.award_info> popUpAwardList = new List<pb.award_info>();
    private UILabel sign;

    /// <summary>
    /// Local position under boxTexture used for every loaded chest, whatever its box_type.
    /// </summary>
    private Vector3 chestPosition = new Vector3(-7.94f, -46.77f, -112);

    /// <summary>
    /// box_type 1 uses the 100 scale; every other type uses 120.
    /// </summary>
    private Vector3 freeChestLocalScale = new Vector3(100, 100, 100);
    private Vector3 otherChestLocalScale = new Vector3(120, 120, 120);
    /// <summary>
    /// Shared duration for the Bezier flight in FlyChest and the scale-up in scaleUpChest.
    /// </summary>
    private float chestAnimSpeed = 0.3f;
    /// <summary>
    /// Loaded chest model, kept across openings while the template's model_id still equals boxId.
    /// </summary>
    private GameObject animationGo;

    /// <summary>
    /// Makes UpdateTreasureInfo record the effect pose only once.
    /// </summary>
    private bool firstRun = true;
    //當前開啟中的墊子index
    private int currentPopIndex = 0;
    //正在開啟的寶箱類型
    private int boxId = 0;
    //開寶箱動畫是否在播放中
    private bool isIconFlying = false;
    /// <summary>
    /// Set in ToShow and cleared when the chest's punch tween completes; DoFlyAction ignores clicks
    /// while it is true.
    /// </summary>
    private bool isChestFlying = false;
    /// <summary>
    /// Pool of cloned small tiles indexed by currentPopIndex. They are hidden, not destroyed, on
    /// each UpdateTreasureInfo.
    /// </summary>
    private List<GameObject> smallItemList = new List<GameObject>();

    /// <summary>
    /// Effect parented to flyIconSp. It is hidden after each landing and destroyed on the first
    /// reveal of an opening, so it is reloaded then.
    /// </summary>
    private GameObject animationEffect;

    public override int ModelId {
        get { return 15; }
    }

    /// <summary>
    /// If the model is not a MainViewModel, the cast yields null and UpdateTreasureInfo returns at
    /// once.
    /// </summary>
    public override void InjectModel(IModel modelI) {
        mainViewModel = modelI as MainViewModel;
        UpdateTreasureInfo();
    }
    public override int[] OtherModelId {
        get { return new int[] { }; }
    }
    public override void InjectOtherModels(List<IModel> modelsI) { }

    /// <summary>
    /// Caches children by path; every later method relies on these fields, so Awake must run before
    /// UpdateTreasureInfo.
    /// </summary>
    private void Awake() {

        boxTexture = Find<UITexture>("bg/texture");
        cardBgNum = Find<UILabel>("bg/cardBg/num"); 
        itemNameLabel = Find<UILabel>("bg/title");
        closeTipLabel = Find<UILabel>("bg/closeTip");
        bigItemSp = Find<UISprite>("bg/bigItem");
        bigItemNumLabel = GameUITools.FindChild<UILabel>(bigItemSp.gameObject, "itemNum");
        bigItemDesc = Find<UILabel>("bigItem/itemDesc");
        bigItemDescDigit = Find<UILabel>("bigItem/itemDesc/digit");
        sign = Find<UILabel>("bigItem/itemDesc/sign");
        itemSmallObj = Find("bg/itemSmall");
        itemSmallObj.SetActive(false);
        flyIconSp = Find<UISprite>("bg/flyIcon");

        withTexEffect = Find<UIEffectDisplay>("bg/flyIcon/withTex");
        endTexEffect = Find<UIEffectDisplay>("bg/flyIcon/endTex");
        chestBgEffect = Find<UIEffectDisplay>("bg/texture/chestBgEffect");

        itemBgEffect = Find<UIEffectDisplay>("bg/bigItem/itemBgEffect");

        boxCollider = Find("bg/texture/boxCollider");

        // Pushes the effect 250 units along negative z before its world pose is captured, so the
        // recorded pose includes this offset.
        chestBgEffect.transform.localPosition += new Vector3(0, 0, -250);
        chestBgEffectWorldPosition = chestBgEffect.transform.position;
        chestBfEffectWorldRotation = chestBgEffect.transform.rotation;
        chestBgEffectWorldScale = chestBgEffect.transform.lossyScale;//矩阵缩放，获取世界尺寸使用

        card = Find("bg/cardBg");
        tweenGraphObject = Find("bg/tweenGraph");
        // Card, title and description stay hidden until FlyChest's completion calls
        // setInterface(true).
        setInterface(false);
    }

    /// <summary>
    /// Cover clicks land here. While awards are queued or an icon is flying, the click advances the
    /// reveal instead of closing. If the chest is still flying, DoFlyAction returns, so nothing
    /// happens.
    /// </summary>
    protected override void OnClose(GameObject go) {
        DebugUtil.Log("OnClose run 1");
        if (popUpAwardList.Count > 0 || isIconFlying) {
            DoFlyAction();
        }else{
            base.OnClose(go);
            mainViewModel.isOpeningChest = false;
            DebugUtil.Log("OnClose run 2");
            showDropItemsInChat(mainViewModel.chestDropItems, mainViewModel.chestDropItemNumDelta);
        }
    }

    /// <summary>
    /// The parameterless call runs first, then one tip is shown per item. dropItems[i] is paired
    /// with dropItemNumDelta[i], so the delta list must be at least as long. Both model lists are
    /// cleared afterwards so a later close does not repeat the tips.
    /// </summary>
    private void showDropItemsInChat(List<pb.user_info> dropItems, List<long> dropItemNumDelta) {
        DebugUtil.Log("showDropItemsInChat run");
        BagModel.ShowNewGetTips();//初始化
        DebugUtil.Log("drop itemNum:" + dropItems.Count);
        for (int i = 0; i < dropItems.Count; i++) {
            pb.user_info dropItem = dropItems[i];

            DebugUtil.Log("type: " + dropItem.type + " num:" + dropItem.value);
            BagModel.ShowNewGetTips(dropItem.notice_type, dropItem.type, dropItemNumDelta[i]);//加一种东西，弹一次
        }
        dropItems.Clear();
        dropItemNumDelta.Clear();
    }

    /// <summary>
    /// When showing, sets the cover alpha and marks the chest as flying so clicks wait for
    /// FlyChest. Otherwise it hides the interface and asks levelUpPanel to show its info.
    /// </summary>
    protected override void ToShow() {
        isShowCoverPanel = true;
        isClickCoverClose = true;
        base.ToShow();
        if (isShowing) {
            coverAlpha = 0.8f;
            isChestFlying = true;
        }else {
            setInterface(false);
            levelUpPanel.instance.showLevelUpInfo();
        }
    }

    /// <summary>
    /// Reflects the queue at the moment of the call; it runs after each refill and after each icon
    /// lands.
    /// </summary>
    private void UpdateCloseInfo() {
        if (popUpAwardList.Count > 0) {
            closeTipLabel.text = "点击屏幕获得奖励";
        } else {
            closeTipLabel.text = "点击任意地方关闭界面";
        }
    }


    /// <summary>
    /// cardBgNum shows the awards still queued, since the current one was already removed. The tile
    /// at currentPopIndex is reused or cloned from itemSmallObj under the same parent.
    /// </summary>
    private void RefreshPopupItemInfo(pb.award_info info) {
        cardBgNum.text = popUpAwardList.Count.ToString();
        bigItemNumLabel.text = "X" + info.amount.ToString();
        GameObject smallItemObj = null;
        if (smallItemList.Count > currentPopIndex) {
            smallItemObj = smallItemList[currentPopIndex];
        } else {
            smallItemObj = GameUITools.AddNewChild(itemSmallObj.transform.parent.gameObject, itemSmallObj);
            smallItemList.Add(smallItemObj);
        }
        UISprite spr = GameUITools.FindChild<UISprite>(smallItemObj, "sp");
        IconUtils.LoadItemIcon(spr, info.template_id);
        ItemTemplate itemTemp = TemplateManager.inst.GetTemplate<ItemTemplate>(info.template_id);
        UILabel lbName = GameUITools.FindChild<UILabel>(smallItemObj,"lbName");
        lbName.text = itemTemp.name;
        UILabel lbNum = GameUITools.FindChild<UILabel>(smallItemObj, "lbNum");
        lbNum.text = "+" + info.amount.ToString();
        bigItemDesc.text = itemTemp.name;
        bigItemDescDigit.text = info.amount.ToString();

        // Column is index % 3 and row is index / 3. For example, index 4 gives column 1 and row 1,
        // so x = -38.5 + 164 = 125.5 and y = -50.8 - 31.6 = -82.4.
        smallItemObj.transform.localPosition = new Vector2(-38.5f + currentPopIndex % 3 * 164, -50.8f- currentPopIndex / 3 * (31.6f));
        smallItemObj.SetActive(true);
        currentPopIndex++;
    }

    /// <summary>
    /// Reuses or adds the flying script on flyIconSp and stores it so DoFlyAction can speed it up.
    /// The callback given to FlyInTheSky swaps the trail effect for the end effect, fills the big
    /// item and tile, and clears isIconFlying so the next click advances.
    /// </summary>
    private void DoFlyScript(pb.award_info info) {
        AwardIconFlyingScript boxFlyScript = NGUITools.AddMissingComponent<AwardIconFlyingScript>(flyIconSp.gameObject);
        awardIconFlyingScript = boxFlyScript;
        boxFlyScript.FlyInTheSky(() => {
            withTexEffect.gameObject.SetActive(false);
            endTexEffect.gameObject.SetActive(true);
            // Rare items pass playItemBgEffect as the end effect's callback, so the item
            // background effect is chained after it.
            if (isRareItem(info.template_id)) {
                endTexEffect.PlayEffect(11037, new Vector3(0.0f, 0.0f, 0.5f), playItemBgEffect, false, false, 1.0f);
            } else
                endTexEffect.PlayEffect(11037, new Vector3(0.0f, 0.0f, 0.5f), null, false, false, 1.0f);
            bigItemSp.gameObject.SetActive(true);
            RefreshPopupItemInfo(info);//显示右边的那个大物品.
            UpdateCloseInfo();
            isIconFlying = false;
            animationEffect.SetActive(false);
        });
    }
	/// <summary>
	/// Has three outcomes: ignore the click during the chest flight, speed up an icon already
	/// flying, or dequeue the next award (closing when none remain). Awards come off the front, so
	/// they reveal in chestAwardList order.
	/// </summary>
	private void DoFlyAction(bool isFirstAct = false) {
        if (isChestFlying)
            return;
        if (isIconFlying) {
            if (awardIconFlyingScript != null)
                awardIconFlyingScript.speedUpAnimationSpeed();
        } else {
            if (popUpAwardList.Count == 0) {
                OnClose(null);
            } else {
                // The first reveal plays the state ending in 100 at speed 0.8; later reveals play
                // the state ending in 101 at speed 1.
                string actName = isFirstAct ? "CommonState.atsk" + 100 : "CommonState.atsk" + 101;
                animationGo.GetComponent<Animator>().CrossFade(actName, 0, 0, 0);
                if (isFirstAct) animationGo.GetComponent<Animator>().speed = 0.8f;
                else animationGo.GetComponent<Animator>().speed = 1;
                pb.award_info  info = popUpAwardList[0];
                popUpAwardList.RemoveAt(0);
                IconUtils.LoadItemIcon(flyIconSp, info.template_id);
                flyIconSp.gameObject.SetActive(true);
                bigItemSp.gameObject.SetActive(false);
                // Set before the effect loads, so clicks during the load take the speed-up branch
                // instead of dequeuing another award.
                isIconFlying = true;
                withTexEffect.gameObject.SetActive(true);
                if (isFirstAct) {
                    if (animationEffect != null) GameObject.Destroy(animationEffect);
                    animationEffect = null;
                    flyIconSp.transform.localPosition = new Vector3(10000, 0);//先锁到看不见的地方，成功播放后移入奖励盒子
                }
                // The effect is loaded asynchronously, and the flight starts only inside the
                // callback once the effect is parented and reset.
                if (animationEffect == null) {
                    Manager.Instance.resourceManager.GetEffect(11040, (obj) => {
                        animationEffect = obj;
                        animationEffect.transform.parent = flyIconSp.transform;
                        GameUITools.SetModelLayerRecursively(animationEffect, 11);
                        animationEffect.name = "flyEffect";
                        animationEffect.SetActive(true);
                        animationEffect.transform.localPosition = Vector3.zero;
                        animationEffect.transform.localScale = Vector3.one;
                        // The true argument includes inactive descendants, so every child of the
                        // effect is switched on.
                        foreach(Transform ts in animationEffect.GetComponentsInChildren<Transform>(true)){
                            ts.gameObject.SetActive(true);
                        }
                        DoFlyScript(info);
                    });
                } else {
                    animationEffect.SetActive(true);
                    DoFlyScript(info);
                }
            }
        }
    }

    private void playChestBgEffect() {
        if (chestBgEffect == null)
            return;
        chestBgEffect.PlayEffect(11055, new Vector3(-0.06f, -0.23f, 1.3f), null, false, false, 1.0f);
    }

    /// <summary>
    /// The GameObject parameter is unused; the signature lets the method be passed as PlayEffect's
    /// callback in DoFlyScript.
    /// </summary>
    private void playItemBgEffect(GameObject go = null) {
        if (itemBgEffect == null)
            return;
        itemBgEffect.PlayEffect(11057, new Vector3(0, 0, 1), null, false, false, 1.0f);
    }

    /// <summary>
    /// Only the category/sub-category pairs (5,2), (5,4) and (7,1) count as rare; a missing
    /// template is not rare.
    /// </summary>
    private bool isRareItem(int ItemTemplate_Id) {
        ItemTemplate temp = TemplateManager.inst.GetTemplate<ItemTemplate>(ItemTemplate_Id);
        if (temp == null) return false;
        int categoryId = temp.category_id;//大类型
        int subCategoryId = temp.sub_category_id;//小类型
        if (categoryId == 5 && subCategoryId == 2) return true;//魔晶
        else if (categoryId == 5 && subCategoryId == 4) return true;//金币
        else if (categoryId == 7 && subCategoryId == 1) return true;//材料
        return false;
    }

    /// <summary>
    /// Rebuilds the panel for the current chest. It swaps or loads the chest model, resets the
    /// display and tiles, refills the queue from the model, and starts the fly-in when the model is
    /// already present. Loaded models start their fly-in from the load callback instead.
    /// </summary>
    public void UpdateTreasureInfo() {
        if (mainViewModel == null)
            return;
        string actionName = "CommonState.idle";
        // boxId 0 means no chest has been loaded yet. For a different model, the effect is moved
        // back under boxTexture first so it is not destroyed along with the old chest.
        if (boxId != 0 && mainViewModel.LastGetBoxTemplate.model_id!= boxId) {
            chestBgEffect.transform.parent = boxTexture.transform;
            DestroyUtil.Destroy(animationGo);
            animationGo = null;
        }
        if (firstRun) {
            recordChestBgEffect();
            firstRun = false;
        }
        if (animationGo == null) {
            if (mainViewModel.LastGetBoxTemplate == null)
                return;
            boxId = mainViewModel.LastGetBoxTemplate.model_id;
            Manager.Instance.resourceManager.GetCharactor(mainViewModel.LastGetBoxTemplate.model_id, (obj) => {
                animationGo = obj;
                obj.SetActive(true);
                obj.transform.parent = boxTexture.transform;
                obj.transform.localRotation = Quaternion.Euler(new Vector3(16.81f, 138.7f, -14));
                obj.GetComponent<Animator>().CrossFade(actionName, 0, 0, 0);
				obj.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
                obj.GetComponent<Animator>().speed = 1;
                obj.name = mainViewModel.LastGetBoxTemplate.model_id.ToString();
                GameUITools.SetModelLayerRecursively(obj, 8);
            if (mainViewModel.LastGetBoxTemplate.box_type == 1) {
                obj.transform.localScale = freeChestLocalScale;
                    animationGo.transform.localPosition = chestPosition;
            } else {
                obj.transform.localScale = otherChestLocalScale;
                    animationGo.transform.localPosition = chestPosition;
            }
            // Attaches the effect to the chest's bone and restores the pose recorded earlier, so
            // it follows the chest's animation.
            GameObject chestBgObj = GameUITools.FindChild(obj, "Bone01");
                chestBgEffect.transform.parent = chestBgObj.transform;
                chestBgEffect.transform.position = chestBgEffectWorldPosition;
                chestBgEffect.transform.rotation = chestBfEffectWorldRotation;
                chestBgEffect.transform.localScale = chestBgEffectWorldScale;
                FlyChest();
                scaleUpChest();
            });
        }
        currentPopIndex = 0;
        smallItemList.ForEach(i => i.SetActive(false));
        flyIconSp.gameObject.SetActive(false);
        bigItemSp.gameObject.SetActive(false);
        bigItemNumLabel.text = "";
        bigItemDesc.text = "";
        bigItemDescDigit.text = "";
        // Assignment rather than += replaces the previous handler, so repeated updates never stack
        // clicks.
        UIEventListener.Get(boxTexture.gameObject).onClick = (GameObject btnGo) =>
        {
            DoFlyAction();
        };
        cardBgNum.text = mainViewModel.chestAwardList.Count.ToString();//获得额外宝箱数量
        // The queue is a separate copy, so dequeuing never changes the model's chestAwardList.
        popUpAwardList.Clear();
        mainViewModel.chestAwardList.ForEach(i => popUpAwardList.Add(i));
        UpdateCloseInfo();
        if (animationGo != null) {
            animationGo.GetComponent<Animator>().CrossFade(actionName, 0, 0, 0);
            FlyChest();
            scaleUpChest();
        }
        if (mainViewModel.LastGetBoxTemplate.box_type == 1) {
            // The stage indexes a ten-step numeral string, so arean_stage must be between 0 and
            // 10; for example, 3 selects its fourth character.
            itemNameLabel.text = "免费宝箱（" + "〇一二三四五六七八九十"[mainViewModel.LastGetBoxTemplate.arean_stage]  +"阶）";
        } else if (mainViewModel.LastGetBoxTemplate.box_type == 2) {
            itemNameLabel.text = "皇冠宝箱（" + "〇一二三四五六七八九十"[mainViewModel.LastGetBoxTemplate.arean_stage] + "阶）";
        } else {
            // A box_stage other than 1 to 4 leaves the title unchanged.
            switch (mainViewModel.LastGetBoxTemplate.box_stage) {
                case 4: 
                    itemNameLabel.text = "木宝箱";
                    break;
                case 1:                
                    itemNameLabel.text = "白银宝箱（" + "〇一二三四五六七八九十"[mainViewModel.LastGetBoxTemplate.arean_stage] + "阶）";
                    break;
                case 2:
                    itemNameLabel.text = "黄金宝箱（" + "〇一二三四五六七八九十"[mainViewModel.LastGetBoxTemplate.arean_stage] + "阶）";
                    break;
                case 3:
                    itemNameLabel.text = "钻石宝箱（" + "〇一二三四五六七八九十"[mainViewModel.LastGetBoxTemplate.arean_stage] + "阶）";
                    break;
            }
        }
    }

    /// <summary>
    /// Runs once from the first UpdateTreasureInfo, before any chest is loaded, and captures the
    /// same pose Awake does.
    /// </summary>
    private void recordChestBgEffect() {
        chestBgEffectWorldPosition = chestBgEffect.transform.position;
        chestBfEffectWorldRotation = chestBgEffect.transform.rotation;
        chestBgEffectWorldScale = chestBgEffect.transform.lossyScale;//矩阵缩放，获取世界尺寸使用
    }
    
    /// <summary>
    /// The end point is boxTexture's current world position, and the texture then jumps to the
    /// clicked position. The control point is the midpoint shifted left by half its x-distance from
    /// the start and up by half its y-distance. For start (0,0) and end (4,8), the midpoint (2,4)
    /// becomes (1,6).
    /// </summary>
    public TweenBezier FlyChest() {
        Vector3 end = boxTexture.transform.position;
        boxTexture.transform.position = mainViewModel.buttonClickedPosition;
        Vector3 start = mainViewModel.buttonClickedPosition;
        Vector3 center = (start + end) / 2;
        float offsetX = System.Math.Abs(center.x - start.x) / 2;
        float offsetY = System.Math.Abs(center.y - start.y) / 2;
        center = new Vector3(center.x - offsetX, center.y + offsetY, center.z);
        Vector3[] path = new Vector3[] { start, center, end };
        TweenBezier tb = TweenBezier.Begin(boxTexture.gameObject, chestAnimSpeed, path, true);
        // Borrows the easing curve from the TweenPosition on tweenGraph.
        tb.animationCurve = tweenGraphObject.GetComponent<TweenPosition>().animationCurve;
        tb.SetOnFinished(
            () => {
                boxTexture.transform.DOPunchPosition(new Vector3(0f, -25f), 1, 4, 0.5f).OnComplete(
                    () => {
                        // Must be cleared before DoFlyAction(true), or that call would return
                        // immediately and no reveal would start.
                        isChestFlying = false;
                        DoFlyAction(true);
                        playChestBgEffect();
                        setInterface(true);
                    });
            });
        return tb;
    }

    /// <summary>
    /// Shrinks the chest to 30% of its current scale and tweens it back. For example, a chest at
    /// 120 starts at 36 and grows back to 120.
    /// </summary>
    public TweenScale scaleUpChest() {
        float tweenRate = 0.3f;
        Vector3 target = animationGo.transform.localScale;
        Vector3 origin = new Vector3(target.x * tweenRate, target.y * tweenRate, target.z * tweenRate);//小判缩放比例
        animationGo.transform.localScale = origin;
        return TweenScale.Begin(animationGo, chestAnimSpeed, target) ;
    }
    /// <summary>
    /// Toggles the card, title and description together; they are hidden in Awake and ToShow and
    /// shown after the chest lands.
    /// </summary>
    private void setInterface(bool b) {
        card.SetActive(b);
        itemNameLabel.gameObject.SetActive(b);
        bigItemDesc.gameObject.SetActive(b);
    }
}
