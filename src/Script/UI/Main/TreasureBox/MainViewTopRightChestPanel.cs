/*
 * Drives the main view's chest bar, which holds one free chest, one cup chest and three victory
 * chests. It finds the five buttons, binds them to the main view and scene models, and redraws
 * them from the model's treasure box list whenever the model raises its chest events. When the
 * model queues newly gained chests or cups, it adds a cover panel and tweens either the loaded
 * chest model or cloned cup icons from the centre to their button. Afterwards it updates that
 * button, then plays the next queued chest or tells the model the award stage is done. A static
 * first instance can be cloned onto other anchor points. TreasureView is a popup that shows either
 * a get-chest panel or a view-chest panel, chosen by the ViewInfo carried in its show event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using pb;
using DG.Tweening;
using Interface.Base;

/// <summary>
/// 左下角的宝箱与杯子的UI板子
/// My Design's Log:
///        -- 通过传入treasure_box消息，初始化对应的宝箱，
///        -- 如果宝箱状态是开启，点击的时候显示动画
///        -- 如果宝箱状态是未开，点击的时候需要显示宝箱开启界面
/// </summary>

public class MainViewTopRightChestPanel: PopContainer
{
    /// <summary>
    /// Counts every Awake across all instances; each instance copies the count, so the first
    /// instance gets 1 and later clones get 2, 3 and so on.
    /// </summary>
    private static int instNum = 0;  //总共实例化出了多少情况
    private int thisInstNum;         //自身生成的顺序号
    /// <summary>
    /// Static, so shared by every panel instance; set to true when a chest or cup reward animation
    /// starts.
    /// </summary>
    public static bool animLock = false;
    public static bool cupAnimLock = false;
    private MainViewModel mainViewModel;
    private SceneModel sceneModel;

    /// <summary>
    /// Snapshot of the chest model taken when a gain animation starts; the tween setters
    /// interpolate from these saved values instead of reading the live transform.
    /// </summary>
    private Vector3 preAnimationAngles = Vector3.zero;
    private Vector3 preAnimationScale = Vector3.zero;
    private Vector3 preAnimationPosition = Vector3.zero;
    /// <summary>
    /// World position of the target button, filled by setDestPosition; preAnimationDelta is this
    /// minus the start position and drives the move tween.
    /// </summary>
    private Vector3 preAnimationDest = Vector3.zero;
    private Vector3 preAnimationDelta = Vector3.zero;
    private Vector3 preBgWorldAngles = Vector3.zero;
    private Vector3 preAnimationWorldAngles = Vector3.zero;
    /// <summary>
    /// Victory slot (1 to 3) of the chest being animated; it is set from the box index and reset to
    /// 0 when the sequence ends.
    /// </summary>
    private int chestIndex = 0;
    //使用子类化的宝箱
    private FreeChestButton freeChestButton;      //免费的宝箱button
    private CupChestButton cupChestButton;        //一起成长的宝箱button
    private VictoryChestButton victoryChestButton01;      //竞速得奖宝箱的button
    private VictoryChestButton victoryChestButton02;      //竞速得奖宝箱的button
    private VictoryChestButton victoryChestButton03;      //竞速得奖宝箱的button

    // 特效面板
    private UIEffectDisplay chestAnimBg;  //宝箱放大过程背后的光效
    private UIEffectDisplay getChestFinishedAnimBg;
    /// <summary>
    /// Split in half for the scale phases and rotations, so with 2 each phase lasts 1 second.
    /// </summary>
    private float chestAnimTime = 2f;
    /// <summary>
    /// Chest model loaded for the gain animation; the tween builders return null while it is null.
    /// </summary>
    private UnityEngine.GameObject animationGo = null;

    // 这儿是获得杯子特效动画
    private Vector3 preCupAnimationScale = Vector3.zero;
    /// <summary>
    /// Scale and world position of the cup template, reused as the start point for every cloned
    /// cup.
    /// </summary>
    private Vector3 preCupAnimationWorldPosition = Vector3.zero;
    private UISprite cupAnimBg;

    /// <summary>
    /// The Renderer visibility of this object decides whether reward animations play at all.
    /// </summary>
    private GameObject renderer;

    /// <summary>
    /// 需要的数据Model ID
    /// </summary>
    public override int[] OtherModelId
    {
        get
        {
            // The order here matters, because InjectOtherModels reads index 0 as MainViewModel and
            // index 1 as SceneModel.
            return new int[] { (int)ModelID.MainViewModel, (int)ModelID.SceneModel };
        }
    }

    /// <summary>
    /// 注入数据Model
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mainViewModel = modelsI[0] as MainViewModel;
        sceneModel = modelsI[1] as SceneModel;

        // Buttons must be found before ShowButtons or listenEvents runs, since every handler uses
        // them.
        initButtons();

        // Only clones (instance number 2 or higher) fill the buttons from the current model data
        // right away; the first instance waits for the chest-state event.
        if (thisInstNum > 1) ShowButtons();

        //吧所有的事件注册到这儿
        listenEvents();
    }

    public override void Dispose()
    {
        base.Dispose();
        // Removing the listeners stops model events from reaching a disposed panel.
        unlistenEvents();
    }


    /// <summary>
    ///  第一次加载执行什么
    ///  用于项目初始化
    /// </summary>
    void Awake()
    {
        instNum ++;                 //计数
        thisInstNum = instNum;

        chestAnimBg = Find<UIEffectDisplay>("chestAnimBg");
        getChestFinishedAnimBg = Find<UIEffectDisplay>("getChestFinishedReward");

        cupAnimBg = Find<UISprite>("cupAnimBg");
        cupAnimBg.gameObject.SetActive(false);
        // The cup template stays hidden at a fixed local position; playGainCupAnim clones it, and
        // its world position is where each clone starts.
        cupAnimBg.transform.localPosition = new Vector3(-600, -324, 0);

        renderer = Find("renderer");
        // showChestReward and showCupReward check this object's renderer visibility before playing
        // anything.
        renderer.transform.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Looks up the five buttons by child path and registers each one with its models. It applies
    /// the level gate, then chains a click hook onto every button.
    /// </summary>
    private void initButtons()
    {
        //添加免费的宝箱按钮
        freeChestButton = GameUITools.FindChild<FreeChestButton>(gameObject, "commonChests/freeChest");
        freeChestButton.RegisterModels(mainViewModel);

        //添加杯子宝箱按钮
        cupChestButton = GameUITools.FindChild<CupChestButton>(gameObject, "commonChests/commonChest");
        cupChestButton.RegisterModels(mainViewModel, sceneModel);

        //添加竞速宝箱按钮
        victoryChestButton01 = GameUITools.FindChild<VictoryChestButton>(gameObject, "specialChests/specialChest1");
        victoryChestButton01.RegisterModels(mainViewModel);

        victoryChestButton02 = GameUITools.FindChild<VictoryChestButton>(gameObject, "specialChests/specialChest2");
        victoryChestButton02.RegisterModels(mainViewModel);

        victoryChestButton03 = GameUITools.FindChild<VictoryChestButton>(gameObject, "specialChests/specialChest3");
        victoryChestButton03.RegisterModels(mainViewModel);

        hideHighLevelChests();

        //注入button的界面响应
        addOnClickCallback(freeChestButton.gameObject, () =>
        {
            // The click keeps the button's own handler and also flags the model that a chest is
            // being opened.
            mainViewModel.isOpeningChest = true;
        });

        addOnClickCallback(cupChestButton.gameObject, () =>
        {
            mainViewModel.isOpeningChest = true;
        });

        addOnClickCallback(victoryChestButton01.gameObject, () =>
        {
            mainViewModel.isOpeningChest = true;
        });

        addOnClickCallback(victoryChestButton02.gameObject, () =>
        {
            mainViewModel.isOpeningChest = true;
        });

        addOnClickCallback(victoryChestButton03.gameObject, () =>
        {
            mainViewModel.isOpeningChest = true;
        });
    }

    /// <summary>
    /// Takes the delegate currently on onClick and replaces it with one that calls the old delegate
    /// first and the callback second, so each call adds one more link to the chain.
    /// </summary>
    private void addOnClickCallback(GameObject gameObject, Action callback)
    {
        var onClick = UIEventListener.Get(gameObject).onClick;
        UIEventListener.Get(gameObject).onClick = (_) =>
        {
            onClick(gameObject);
            callback();
        };
    }

    /// <summary>
    /// 通过scene event收到了主界面加载完成event之后，关联model
    /// 设定初始状态
    /// 初始界面
    /// </summary>
    void listenEvents()
    {
        // The models come from `as` casts and may be null, so each registration is guarded.
        if (sceneModel != null)
        {
            // A scene state change triggers icon loading in OnLoadIcon.
            sceneModel.AddEventListener("SceneStateChange", OnLoadIcon);
        }

        if (mainViewModel != null)
        {
            mainViewModel.AddEventListener("EVENT_UPDATE_CHEST_STATE", OnUpdateButtons);
            mainViewModel.AddEventListener("EVENT_UPDATE_CHEST_BUTTON_STATE", OnUpdateButtonsState);
            mainViewModel.AddEventListener("EVENT_PLAY_GAIN_CHEST_ANIM", showChestReward);
            mainViewModel.AddEventListener("EVENT_PLAY_GAIN_CUP_ANIM", showCupReward);
            mainViewModel.AddEventListener("EVENT_HIGHLIGHT_FIRST_VICTORY_CHEST", OnHighLightFirstChest);
        }
    }

    void unlistenEvents()
    {
        if (sceneModel != null)
        {
            sceneModel.RemoveEventListener("SceneStateChange", OnLoadIcon);
        }

        if (mainViewModel != null)
        {
            mainViewModel.RemoveEventListener("EVENT_UPDATE_CHEST_STATE", OnUpdateButtons);
            mainViewModel.RemoveEventListener("EVENT_UPDATE_CHEST_BUTTON_STATE", OnUpdateButtonsState);
            mainViewModel.RemoveEventListener("EVENT_PLAY_GAIN_CHEST_ANIM", showChestReward);
            mainViewModel.RemoveEventListener("EVENT_PLAY_GAIN_CUP_ANIM", showCupReward);
            mainViewModel.RemoveEventListener("EVENT_HIGHLIGHT_FIRST_VICTORY_CHEST", OnHighLightFirstChest);
        }
    }

    /// <summary>
    /// 当拿到初始化数据之后，显示出三个button
    /// </summary>
    public void ShowButtons()
    {
        // With no model or list the buttons keep whatever state they already had.
        if (mainViewModel == null || mainViewModel.treasureBoxList == null) return;

        // These flags record which victory slots got data, so the slots left out can still be
        // updated afterwards.
        bool shownOne = false, shownTwo = false, shownThree = false;

        //依次找到三种bottom的信息
        foreach (var element in mainViewModel.treasureBoxList)
        {
            switch (element.box_type)
            {
                // Box type 1 is the free chest and 2 is the cup chest. Type 3 goes to victory slot
                // 1 or 2 by index, and any other index (for example 0 or 4) goes to slot 3. Other
                // types are ignored.
                case 1:
                    UpdateFreeChestPanel(element);
                    break;
                case 2:
                    UpdateCupChestPanel(element);
                    break;
                case 3:
                    if (element.index == 1)
                    {
                        UpdateVictoryChestPanel01(element);
                        shownOne = true;
                    }
                    else if (element.index == 2)
                    {
                        UpdateVictoryChestPanel02(element);
                        shownTwo = true;
                    }
                    else
                    {
                        UpdateVictoryChestPanel03(element);
                        shownThree = true;
                    }
                    break;
            }
        }

        // Each victory slot missing from the list is updated with null instead of keeping stale
        // data.
        if (!shownOne) UpdateVictoryChestPanel01(null);
        if (!shownTwo) UpdateVictoryChestPanel02(null);
        if (!shownThree) UpdateVictoryChestPanel03(null);

        // The level gate is applied again after every refresh.
        hideHighLevelChests();
    }

    private void hideHighLevelChests()
    {
        // Level 4 hides the free and cup chests and level 5 shows them; victory chests are not
        // gated.
        var isLowLevel = SelfPlayer.inst[PlayerInfoType.Level] < 5;

        freeChestButton.SetActive(!isLowLevel);
        cupChestButton.SetActive(!isLowLevel);
    }

    /// <summary>
    /// 响应我自己的事件，我似乎应该编译成dll
    /// </summary>
    void OnUpdateButtons(IEvent e)
    {
        ShowButtons();
    }

    /// <summary>
    /// Picks the button the same way ShowButtons does for this box and passes true to it; box types
    /// outside 1 to 3 change nothing.
    /// </summary>
    public void UpdateButtonState(pb.treasure_box info)
    {
        switch (info.box_type)
        {
            case 1:
                // 转菊花
                freeChestButton.UpdateButtonState(true);
                break;
            case 2:
                // 转菊花
                cupChestButton.UpdateButtonState(true);
                break;
            case 3:
                if (info.index == 1)
                {
                    victoryChestButton01.UpdateButtonState(true);
                }
                else if (info.index == 2)
                {
                    victoryChestButton02.UpdateButtonState(true);
                }
                else
                {
                    victoryChestButton03.UpdateButtonState(true);
                }
                break;
        }

    }

    /// <summary>
    /// 响应我自己的事件，我似乎应该编译成dll
    /// </summary>
    void OnUpdateButtonsState(IEvent e)
    {
        // The event payload must be a pb.treasure_box, otherwise this cast throws
        // InvalidCastException.
        pb.treasure_box info = (pb.treasure_box)e.eventData;
        UpdateButtonState(info);
    }

    //------ 更新界面

    public void UpdateFreeChestPanel(pb.treasure_box info)
    {
        freeChestButton.UpdateChestState(info);
    }

    public void UpdateCupChestPanel(pb.treasure_box info)
    {
        cupChestButton.UpdateChestState(info);
    }

    public void UpdateVictoryChestPanel01(pb.treasure_box info)
    {
        victoryChestButton01.UpdateChestState(info);
    }

    public void UpdateVictoryChestPanel02(pb.treasure_box info)
    {
        victoryChestButton02.UpdateChestState(info);
    }

    public void UpdateVictoryChestPanel03(pb.treasure_box info)
    {
        victoryChestButton03.UpdateChestState(info);
    }

    /// <summary>
    /// Acts only once the scene reaches Loaded. The free and cup buttons load their atlas only if
    /// it is not loaded yet, while the victory buttons reload their icon on every call.
    /// </summary>
    private void OnLoadIcon(IEvent e)
    {
        if (sceneModel.state == SceneState.Loaded)
        {
            if (!freeChestButton.isAtlasLoaded()) freeChestButton.loadBoxesIcon();
            if (!cupChestButton.isAtlasLoaded()) cupChestButton.loadCupChestIcon();

            victoryChestButton01.loadIcon();
            victoryChestButton02.loadIcon();
            victoryChestButton03.loadIcon();
        }

    }

    /// <summary>
    /// Moves the finish effect onto the destination button and clears the previous effect before
    /// playing the new one there.
    /// </summary>
    private void playGetChestFinishedAnim(Action<GameObject> callback = null)
    {
        getChestFinishedAnimBg.transform.position = preAnimationDest;

        getChestFinishedAnimBg.DestroyEffect();

        getChestFinishedAnimBg.PlayEffect(11037, new Vector3(0, 0, 0.36f));
    }

    /// <summary>
    /// Uses the same type and index routing as ShowButtons; an unknown box type leaves the previous
    /// destination in place.
    /// </summary>
    private void setDestPosition(int boxType, int index)
    {
        switch (boxType)
        {
            case 1:
                preAnimationDest = freeChestButton.transform.position;
                break;
            case 2:
                preAnimationDest = cupChestButton.transform.position;
                break;
            case 3:
                if (index == 1)
                {
                    preAnimationDest = victoryChestButton01.transform.position;
                }
                else if (index == 2)
                {
                    preAnimationDest = victoryChestButton02.transform.position;
                }
                else
                {
                    preAnimationDest = victoryChestButton03.transform.position;
                }
                break;
        }
    }

    //showChestAnimation打开且动画播放完呼叫
    private void setCoverPanel(bool b)
    {
        // true adds a UIPanel to this object if there is none, false destroys it. Show is then
        // toggled off and on so the container's show path runs again with the new cover flag and
        // alpha.
        UIPanel panel;

        if (b) {
            NGUITools.AddMissingComponent<UIPanel>(gameObject);
        } else {
            panel = gameObject.GetComponent<UIPanel>();
            if (panel != null) {
                UnityEngine.Object.Destroy(panel);
            }
        }

        isShowCoverPanel = b;
        coverAlpha = 0.8f;

        Show(false);
        Show(true);

        // The cover is a sibling named coverPanel under the parent; when found it is moved and its
        // scale doubled.
        GameObject coverObject = GameUITools.FindChild(transform.parent.gameObject, "coverPanel");
        if (coverObject != null)
        {
            //使遮盖的图片处于底图上方
            coverObject.transform.localPosition = new Vector3(0f, -288.76f, 0f);
            coverObject.transform.localScale *= 2f;
        }

        //强制ngui耗时刷新
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only victory slots 1 to 3 respond; any other index is ignored.
    /// </summary>
    private void showChestIcon(int index, bool b)
    {
        switch (index)
        {
            case 1:
                victoryChestButton01.showChestIcon(b);
                break;
            case 2:
                victoryChestButton02.showChestIcon(b);
                break;
            case 3:
                victoryChestButton03.showChestIcon(b);
                break;
        }
    }


    /// <summary>
    /// Stores the template instance that attachNewChestPanel clones; it has to be called first.
    /// </summary>
    public static void initFirstCopy(MainViewTopRightChestPanel mainViewTopRightChestPanel)
    {
        _inst = mainViewTopRightChestPanel;
    }

    /// <summary>
    ///  负责生成一个和自己类似，而且注入模型的copy
    /// </summary>
    public static GameObject attachNewChestPanel(GameObject attachPoint, int depth)
    {
        // Without a template this logs an error and returns null.
        if (_inst == null)
        {
            DebugUtil.LogError("请先初始化第一个copy");
            return null;
        } else {
            // The clone's Awake raises the counter, so its instance number is above 1 and its
            // InjectOtherModels fills the buttons at once.
            var go = (GameObject)UnityEngine.Object.Instantiate(_inst.gameObject);
            go.transform.parent = attachPoint.transform;

            // The clone's UIAnchor is pointed at the attach point and left running every frame
            // (runOnlyOnce false), so it keeps following the container.
            var anchor = go.GetComponent<UIAnchor>();
            anchor.container = attachPoint;
            anchor.runOnlyOnce = false;
            anchor.enabled = true;
            return go;
        }
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
        }
    }

    /// <summary>
    /// Template instance shared by every clone request.
    /// </summary>
    private static MainViewTopRightChestPanel _inst;

    /// <summary>
    /// 通知服务器，最后的结算界面已经打开
    /// </summary>
    private void closeCurrentAwardSettledStage()
    {
        // Forwards to the model only while it reports an award being settled.
        if (mainViewModel != null)
        {
            if (mainViewModel.isSettlingAward)
            {
                mainViewModel.closeCurrentAwardSettledStage();
            }
        }
    }

    /// <summary>
    /// 高亮第一个竞速宝箱
    /// </summary>
    /// <param name="e"></param>
    private void OnHighLightFirstChest(IEvent e)
    {
        // Only the first victory slot is highlighted, with the given offset.
        victoryChestButton01.setReadyEffect(true, new Vector3(-1.74f, -4.499f, 0));
    }

    //这个是获取宝箱动画
    pb.treasure_box animTreasureBox;
    /// <summary>
    /// Timeline with chestAnimTime 2: the chest scales 0 to 0.6 over 1 s, then 0.6 to 0.3 over the
    /// next 1 s. The 1 s move to the button is joined to that second scale, so both end at 2 s.
    /// Rotation runs outside the sequence: a 720 degree spin for 1 s, then a small extra turn for 1
    /// s.
    /// </summary>
    private void startChestAnim()
    {

         // If no model was loaded, nothing plays and the queue is not advanced.
         if (animationGo == null) return;
         animationGo.SetActive(true);

         Sequence openChestAnim = DOTween.Sequence();
         openChestAnim.Append(playChestScale(0.0f, 0.6f, chestAnimTime / 2))
             .Append(playChestScale(0.6f , 0.3f, chestAnimTime / 2))
             .Join(playChestMove().OnComplete(delegate ()
             {
                // When the move ends, the burst plays at the button, the model is destroyed and
                // only the matching victory slot is refreshed with the animated box.
                playGetChestFinishedAnim();
                //当位移也完成之后，把获取出来的宝箱隐藏
                UnityEngine.Object.Destroy(animationGo);
                if (chestIndex == 1)
                    UpdateVictoryChestPanel01(animTreasureBox);
                else if (chestIndex == 2)
                    UpdateVictoryChestPanel02(animTreasureBox);
                else if (chestIndex == 3)
                    UpdateVictoryChestPanel03(animTreasureBox);
                
            }));

        // Pending cups ride along only on the last queued chest. The count is cleared so the same
        // cups are not played again.
        if (mainViewModel.newAddedChest.Count <= 0 && mainViewModel.newAddedCupNum > 0)
        {
            openChestAnim.Join(playGainCupAnim(mainViewModel.newAddedCupNum));
            mainViewModel.newAddedCupNum = 0;
        }
        // This runs after every tween in the sequence, including any joined cup sequence. It then
        // schedules showChestReward 0.5 s later to play the next queued chest.
        openChestAnim.AppendCallback(() => {
            chestIndex = 0;
            TimerUtils.ins.AddTask(0.5f, 
                () => {
                    showChestReward();
                }, 1);
        });



        // The spin goes from 180 to 900 degrees around Y. When it finishes, the model's actual
        // rotation becomes the start point of the second turn.
        playChestRotation(chestAnimTime / 2, preAnimationWorldAngles, preAnimationWorldAngles + new Vector3(0.0f, 720.0f, 0.0f)).OnComplete(delegate()
        {

            preAnimationWorldAngles = animationGo.transform.rotation.eulerAngles;
             //转动一个随机角度，配合宝箱打开的特效
            playChestRotation(chestAnimTime / 2, preAnimationWorldAngles, preAnimationWorldAngles + new Vector3(9.29f, 36f, 9.81f));

        });

    }


    void playGainChestAnim(pb.treasure_box tb)
    {
        var treasureBoxInstanceId = tb.box_id;
        // The template key is box type, arena stage and box stage joined by underscores; for
        // example type 3, arena stage 2, box stage 1 gives "3_2_1".
        var tb_inst = TemplateManager.inst.GetTemplate<TreasureBoxtemplate>(tb.box_type + "_" + tb.arean_stage + "_" + tb.box_stage);
        chestIndex = tb.index;
        // Loading is asynchronous, so the rest of the setup and the animation start only when the
        // model arrives; chestIndex is already set before that.
        Manager.Instance.resourceManager.GetCharactor(tb_inst.model_id, delegate(GameObject obj)
        {
            animationGo = obj;
            obj.SetActive(true);
            obj.transform.parent = chestAnimBg.transform;
            // The model starts in its idle state and keeps animating even while off-screen.
            obj.GetComponent<Animator>().CrossFade("CommonState.idle", 0f);
            obj.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            obj.GetComponent<Animator>().speed = 1.0f;

            obj.name = tb_inst.model_id.ToString();
            obj.transform.localPosition = new Vector3(0, 0, 0);

            const float ANIM_SCALE = 0.5f;
            obj.transform.localScale *= ANIM_SCALE;
            GameUITools.SetModelLayerRecursively(obj, LayerConst.UIModel);

            //播放一遍动作，得到动作播放之后的坐标
            preAnimationAngles = animationGo.transform.localRotation.eulerAngles;
            preAnimationScale = animationGo.transform.localScale;
            preAnimationPosition = animationGo.transform.position;

            //为了遮挡主要需要往后一些
            animationGo.transform.position = new Vector3(preAnimationPosition.x, preAnimationPosition.y, preAnimationPosition.z - 0.5f);
            // The position is read again after pushing the model 0.5 back on Z, so the move starts
            // from the shifted point.
            preAnimationPosition = animationGo.transform.position;

            preBgWorldAngles = chestAnimBg.transform.rotation.eulerAngles;
            preAnimationWorldAngles = new Vector3(0, 180, 0);
            animationGo.transform.rotation = Quaternion.Euler(preAnimationWorldAngles);

            //关闭宝箱mesh的显示，使得逆运动的时候，不会在世界坐标系下的远处显示
            animationGo.transform.localScale *= 0;

            //根据宝箱不同的类型，生成不同的动画
            setDestPosition(tb.box_type, tb.index);
            // The scale was zeroed after preAnimationScale was saved, so a scale tween value of
            // 0.6 gives 60 percent of the halved model. The delta is the straight line from the
            // start to the button.
            preAnimationDelta = preAnimationDest - preAnimationPosition;
            startChestAnim();
        });

    }

    /// <summary>
    /// Each call dequeues at most one chest. The chain continues through the timer in
    /// startChestAnim, so the queue empties at about one chest per 2.5 s plus load time, and an
    /// empty queue removes the cover and closes the award stage.
    /// </summary>
    private void showChestReward(IEvent e = null)
    {
        // lock，保证一次只播放一次
        if (!renderer.renderer.isVisible) {
            return;
        } else {
            animLock = true;
        }

        // This is the model's own queue, so Dequeue removes the box from the model.
        Queue<pb.treasure_box> queueChest = mainViewModel.newAddedChest;

        if (queueChest.Count <= 0) {
            setCoverPanel(false);
            closeCurrentAwardSettledStage();
            return;
        } else {
            pb.treasure_box firstBox = queueChest.Dequeue();
            animTreasureBox = firstBox;
            setCoverPanel(true);
            playGainChestAnim(firstBox);
        }


    }

    /// <summary>
    /// 发布动画，自定义弹道，自旋转，大小，位移
    /// </summary>
    private Tweener playChestRotation(float duration, Vector3 ori, Vector3 dest)
    {
        // Tweens x from 0 to 1 and sets the rotation to ori plus (dest minus ori) times x in Euler
        // angles, which lets a 720 degree spin play out instead of collapsing to no turn.
        if (animationGo == null) return null;
        return DOTween.To(delegate(float x)
        {
            Vector3 delta = dest - ori;
            animationGo.transform.rotation = Quaternion.Euler(ori + delta * x);

        },
            0,
            1,
            duration);
    }

    private Tweener playChestScale(float start, float end, float duration, TweenCallback callback = null)
    {
        // 需要考虑动画还没加载出来的空引用，有时候动画优先级需要设置
        if (animationGo == null) return null;

        // start and end are factors of the saved preAnimationScale, not absolute scales.
        return DOTween.To(playChestScaleUpSetter, start, end, duration);
    }

    private void playChestScaleUpSetter(float x)
    {
        animationGo.transform.localScale = preAnimationScale * x;
    }

    private Tweener playChestMove()
    {
        // 需要考虑动画还没加载出来的空引用，有时候动画优先级需要设置
        if (animationGo == null) return null;

        // The move always lasts 1 s, whatever chestAnimTime is.
        return DOTween.To(playChestMoveSetter, 0, 1, 1);
    }

    private void playChestMoveSetter(float x)
    {
        animationGo.transform.position = preAnimationPosition + preAnimationDelta * x;
    }

    /// <summary>
    /// The payload must be a boxed int. Zero or negative cups only close the award stage; otherwise
    /// the cover is shown, the pending count cleared, and the cover removed and stage closed once
    /// all cups have landed.
    /// </summary>
    private void showCupReward(IEvent e)
    {
        if (!renderer.renderer.isVisible)
        {
            return;
        }
        else
        {
            cupAnimLock = true;
        }

        int numOfCup = (int)e.eventData;
        if (numOfCup <= 0) {
            closeCurrentAwardSettledStage();
            return;
        }

        setCoverPanel(true);
        mainViewModel.newAddedCupNum = 0;

        Sequence cupAnimSeq = playGainCupAnim(numOfCup);

        cupAnimSeq.AppendCallback(() => {
            setCoverPanel(false);
            closeCurrentAwardSettledStage();
        });
    }

    /// <summary>
    ///  如果有奖杯奖励，需要做个动画
    /// </summary>
    private Sequence playGainCupAnim( int numOfCup)
    {
        int CUP_ID = 8;
        ItemTemplate cupTemplate = TemplateManager.inst.GetTemplate<ItemTemplate>(CUP_ID);
        IconUtils.LoadIcon(cupAnimBg, "Icon_Goods", cupTemplate.icon);
        // The template's scale and position are saved before any clone is made, because each cup's
        // tweens are built from them.
        preCupAnimationScale = cupAnimBg.transform.localScale;
        preCupAnimationWorldPosition = cupAnimBg.transform.position;

        var delay = 0.2f;
        var duration = 0.3f;
            var intervel = 0.17f;
        // Clones are spread intervel apart starting half the total width left of the template; for
        // 3 cups at x 0 the targets are -0.255, -0.085 and 0.085.
        var firstCupPositionX = preCupAnimationWorldPosition.x - intervel * numOfCup / 2;
        var cupSeq = DOTween.Sequence();
        // All per-cup sequences are joined in parallel, but each waits longer: 0.3 s, then 0.5 s,
        // 0.7 s and so on, which staggers the cups.
        for (var cup = 0; cup < numOfCup; cup++) {
            var newGo = (GameObject)UnityEngine.Object.Instantiate(cupAnimBg.gameObject);
            newGo.name = "cup_" + cup;
            newGo.transform.parent = cupAnimBg.transform.parent;


            var cupAnimSeq = DOTween.Sequence();
            // Each clone is hidden and destroyed after its flight.
            cupAnimSeq.AppendInterval(duration)
                .Append(playCupAnimSequence(newGo, firstCupPositionX))
                .AppendCallback(delegate() {
                    newGo.SetActive(false);
                    UnityEngine.Object.Destroy(newGo);
                });

            cupSeq.Join(cupAnimSeq);

            duration += delay;
            firstCupPositionX += intervel;
        }

        return cupSeq;
    }

    /// <summary>
    /// First 0.5 s: the cup grows from zero to 0.2 of the template scale while moving to its spread
    /// point. Next 1 s: it flies to the cup chest's progress bar and shrinks to 0.1 of the template
    /// scale. After that it adds one cup to the progress.
    /// </summary>
    private Sequence playCupAnimSequence(GameObject go, float positionX) {
        go.SetActive(true);

        //实际坐标
        var targetWorldPosition = new Vector3(positionX, preCupAnimationWorldPosition.y, preCupAnimationWorldPosition.z);

        var zeroScaleV = preCupAnimationScale * 0.2f;
        var cupMoveSeq = DOTween.Sequence().Append(
                playCupScale(go, Vector3.zero, zeroScaleV, 0.5f))
                        .Join(playCupMove(go, preCupAnimationWorldPosition, targetWorldPosition - preCupAnimationWorldPosition, 0.5f).OnComplete(delegate() {preCupAnimationWorldPosition = go.transform.position;}))
                .Append(playCupMove(go, targetWorldPosition, cupChestButton.getProgressBarPosition() - targetWorldPosition, 1.0f)).Join(
            playCupScale(go, zeroScaleV, -zeroScaleV * 0.5f, 1.0f)).AppendCallback(delegate ()
            {
                cupChestButton.increaseCupProgress();
            });

        return cupMoveSeq;
    }

    /// <summary>
    /// Bumps the global Random seed, picks a magnitude in [min, max), then flips its sign with
    /// about even odds, so the result lies in either plus or minus that range.
    /// </summary>
    private float getRandomFloat(float min, float max)
    {
        ++UnityEngine.Random.seed;
        float ret = UnityEngine.Random.Range(min, max);

        if (UnityEngine.Random.Range(-1.0f, 1.0f) > 0)
            ret = -ret;

        return ret;
    }


    //杯子的世界坐标，近大远小
    private Tweener playCupScale(GameObject go, Vector3 from, Vector3 delta, float duration)
    {
        // Plain linear interpolation of from plus delta times x, with x tweened from 0 to 1.
        return DOTween.To(delegate(float x)
        {
            go.transform.localScale = from + delta * x;

        }, 0, 1, duration);
    }

    /// <summary>
    /// Sets the world position, not the local one, so it works across parents.
    /// </summary>
    private Tweener playCupMove(GameObject go, Vector3 from, Vector3 delta, float duration)
    {
        return DOTween.To(delegate(float x)
        {
            go.transform.position = from + delta * x;
        }, 0, 1, duration);
    }

    //播放底图的 世界坐标旋转动画
    private Tweener playChestWorldRotation(float duration)
    {
        // Turns the background by up to -720 degrees around Y from its saved angle over the given
        // duration.
        return DOTween.To(playChestWorldRotationSetter, 0, -720, duration);
    }

    private void playChestWorldRotationSetter(float x)
    {
        chestAnimBg.transform.rotation = Quaternion.Euler(new Vector3(preBgWorldAngles.x, preBgWorldAngles.y + x, preBgWorldAngles.z));
    }


}

/// <summary>
/// Popup for chest details that closes on map change. Its visible panel is chosen by the ViewInfo
/// in the event passed to Show; when the model arrives before the popup is shown, it still draws.
/// </summary>
public class TreasureView : PopContainer
{
    /// <summary>
    /// Saved by Show and read by DoShow to decide which sub-panel appears.
    /// </summary>
    private Interface.Base.IEvent mShowEvent = null;

    private MainViewModel model;

    private GetChestPanel getChestPanel;
    private ViewChestPanel viewChestPanel;

    private void Awake()
    {
        IsToCloseWhenMapChange = true;
        getChestPanel = Find<GetChestPanel>("getChestPanel");
        viewChestPanel = Find<ViewChestPanel>("viewChestPanel");
    }

    /// <summary>
    /// Resets to the container centre each time it is pushed into the pop stack.
    /// </summary>
    public override void NotifyPopInVec()
    {
        base.NotifyPopInVec();
        gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Sets the model and hands it straight to the view panel, without the pop injection path.
    /// </summary>
    public void quickInjectModel(Interface.Base.IModel modelI)
    {
        model = modelI as MainViewModel;
        viewChestPanel.quickInjectModel(model);
    }

    #region pop.vec

    /// <summary>
    /// 需要的数据Model ID
    /// </summary>
    public override int ModelId
    {
        get
        {
            return (int)ModelID.MainViewModel;
        }
    }
    /// <summary>
    /// 注入数据Model
    /// </summary>
    public override void InjectModel(IModel modelI)
    {
        model = modelI as MainViewModel;
    }

    /// <summary>
    /// 需要的数据Model ID
    /// </summary>
    public override int[] OtherModelId
    {
        get
        {
            return new int[]{
                    };
        }
    }
    /// <summary>
    /// 注入数据Model
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // If the popup is already visible when the models arrive, the panels are drawn now.
        if (isShowing)
        {
            DoShow();
        }
        RegisterEventHandlers();
    }
    #endregion

    public void Show(bool isShow = true, Interface.Base.IEvent e = null)
    {
        // The event is stored before base.Show so that DoShow sees it.
        mShowEvent = e;
        base.Show(isShow);
        if (isShowing)
        {
            DoShow();
        }
        else
        {
        }
    }

    protected override void ToShow()
    {
        base.ToShow();
    }


    private void DoShow()
    {
        // Does nothing without an event. The event data is expected to be a ViewInfo whose
        // viewType picks the panel.
        if (isShowing && mShowEvent != null)
        {
            ViewInfo viewInfo = mShowEvent.eventData as ViewInfo;
            // Only "PANEL_GET_CHEST" opens the get-chest panel; any other type opens the view
            // panel with the event data cast to a treasure box.
            if (viewInfo.viewType == "PANEL_GET_CHEST")
            {
                getChestPanel.Show(true);
                getChestPanel.UpdateTreasureInfo();
                viewChestPanel.Show(false);
            }
            else
            {
                getChestPanel.Show(false);
                viewChestPanel.ShowWithCenterPosition(viewInfo.isViewPanelCenter);
                viewChestPanel.UpdateTreasureInfo((pb.treasure_box)viewInfo.data);
            }
        }
    }

    #region 释放

    public override void Dispose()
    {
        // Handlers are removed before the base disposal runs.
        UnregisterEventHandlers();
        base.Dispose();
    }

    #endregion

    #region 事件处理

    void RegisterEventHandlers()
    {
    }

    void UnregisterEventHandlers()
    {
    }



    #endregion
}
