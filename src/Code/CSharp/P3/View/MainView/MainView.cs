/*
 * Runs the main-screen HUD: Awake attaches the sub-panel components to named children, and the
 * container framework then injects this view's own model and, by position, the nine models listed
 * in OtherModelId. InjectOtherModels casts those models, fills the indicators at once if the view
 * is already showing, and subscribes to model events. DoShow and the event handlers refresh the
 * skill, smithy and mail red points, the suit data and the suit button. Dispose removes the same
 * listeners, so the model fields must be set before any of these handlers can run.
 */
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;


public class MainView : PopContainer
{
    /// <summary>
    /// Set only by InjectModel; ShowSkillEffect and UpdateSmithyRp do nothing while it is null.
    /// </summary>
    MainViewModel model;
    SceneModel sceneModel;
    SystemOpenModule.SystemOpenModel systemOpenModel;
    BattleModel battleModel;
    ChatModel mChatModel;
    BagModel bagModel;
    ClothModel clothModel;
    SmithyModel mSmithyModel;
    GuideModel guideModel;
    MainRoleModel mMainRoleModel;

    List<Vector3> mSubPanelPositions = new List<Vector3>();
    MainViewBottomRightMenu bottomRightMenu;
    MainViewSceneConnection sceneConnection;
    MainViewTopLeftMenu topLeftMenu;
    MainViewHeadPortraitPanel headPortraitPanel;
    public MainViewTopRightChestPanel chestPanel;
    List<UIButton> leftButtonList = new List<UIButton>();
    void Awake()
    {
        leftButtonList.Clear();
        // AddMissingComponent reuses a component already on the named child and adds one only if
        // none exists, so a panel never gets a duplicate.
        bottomRightMenu = NGUITools.AddMissingComponent<MainViewBottomRightMenu>(Find("menu1"));
        topLeftMenu = NGUITools.AddMissingComponent<MainViewTopLeftMenu>(Find("menu2"));
        sceneConnection = NGUITools.AddMissingComponent<MainViewSceneConnection>(Find("connectionPanel"));
        headPortraitPanel = NGUITools.AddMissingComponent<MainViewHeadPortraitPanel>(Find("headPortraitPanel"));

        chestPanel = NGUITools.AddMissingComponent<MainViewTopRightChestPanel>(Find("chestPanel"));
        MainViewTopRightChestPanel.initFirstCopy(chestPanel);
    }

    void InitTouchEvents()
    {

    }

    //把Vec放到屏幕中间
    public override void NotifyPopInVec()
    {
        base.NotifyPopInVec();
        // Static counter shared by every PopContainer, set back to zero whenever the main view
        // comes to the front.
        PopContainer.FULL_SCREEN_NUMS = 0;
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
       
        model.IsShowingMainView = true;
        // this != null uses Unity's destroyed-object check, and together with isShowing and
        // activeInHierarchy it keeps events from being sent for a view that is gone, hidden or
        // under an inactive parent.
        if (this != null && isShowing && gameObject.activeInHierarchy && mChatModel != null)
        {
            mChatModel.DispatchEvent(new CustomEvent("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE"));
        }
        if (this != null && isShowing && gameObject.activeInHierarchy && guideModel != null)
        {
            guideModel.DispatchEvent(new CustomEvent("EVENT_BACK_TO_CITY"));
        }
        if (this != null && isShowing && gameObject.activeInHierarchy && sceneModel != null)//一定要看mainView的父对象是否启用，因为mainview会切换父节点
        {
            sceneModel.DispatchEvent(new CustomEvent("SyncCupContestInfo"));

        }
    }

    private void OnSkillBtn(GameObject go)
    {

    }

    protected override CastalCameraHelper.UIFocusType focusType { get { return CastalCameraHelper.UIFocusType.main; } }

    public override int ModelId { get { return 15; } }

    public override void InjectModel(IModel modelI)
    {
        // The cast uses as, so a model of another type leaves the field null instead of throwing.
        this.model = modelI as MainViewModel;
    }

    public override int[] OtherModelId
    {
        get
        {
              // InjectOtherModels reads its list by index in this order, so changing an id or its
              // position means changing the matching cast there too, or a field silently becomes
              // null.
              return new int[] {14,
                                13,
				                20,
				                7,
                                18,
                                22,
                                19,
                                2,
                                16};
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        sceneModel = modelsI[0] as SceneModel;
        systemOpenModel = modelsI[1] as SystemOpenModule.SystemOpenModel;
        battleModel = modelsI[2] as BattleModel;
        mChatModel = modelsI[3] as ChatModel;
        bagModel = modelsI[4] as BagModel;
        clothModel = modelsI[5] as ClothModel;
        mSmithyModel = modelsI[6] as SmithyModel;
        guideModel = modelsI[7] as GuideModel;
        mMainRoleModel = modelsI[8] as MainRoleModel;


        // Covers the case where the view is already showing when the models arrive, so the
        // indicators are filled without waiting for the next ToShow.
        if (isShowing)
        {
            DoShow();
        }
        // Listeners are added after the catch-up refresh, so later changes arrive through events.
        RegisterEventHandlers();
        InitTouchEvents();
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
        {
            DoShow();
        }
        else
        {
        }
    }

    /// <summary>
    /// Refreshes every indicator from the current model state and then tells the guide model the
    /// player is back in the city.
    /// </summary>
    void DoShow()
    {
        if (isShowing)
        {
            //显示技能红点特效
            ShowSkillEffect();
            UpdateSmithyRp();
            UpdateMailRedPoint();
            UpdateAllItems();
            UpdateLevel();
            if (this != null && isShowing && gameObject.activeInHierarchy && guideModel != null)
            {
                guideModel.DispatchEvent(new CustomEvent("EVENT_BACK_TO_CITY"));
            }
        }
    }

    public override void Dispose()
    {
        // Listeners go first, so the models stop calling back into this view before the base class
        // tears it down.
        UnregisterEventHandlers();
        base.Dispose();
    }

    void RegisterEventHandlers()
    {
        systemOpenModel.AddEventListener("EVENT_UPDATE_SKILL_STATE", ShowSkillEffect);
        bagModel.AddEventListener("EVENT_BAG_UPDATE_ALL_ITEMS", UpdateAllItems);
        clothModel.AddEventListener("EVENT_CLOTH_BUY_CLOTH_SUCCESS", OnUpdateStageSuitProcess);

        if (systemOpenModel != null)
        {
            systemOpenModel.AddEventListener("EVENT_UPDATE_MAIL_STATE", UpdateMailRedPoint);
            systemOpenModel.AddEventListener("EVENT_UPDATE_SMITHY_STATE", UpdateSmithyRp);
        }

        // LoginModel is reached through its static instance rather than by injection, so it is
        // null-checked on both subscribe and unsubscribe.
        if (LoginModel.Inst != null)
            LoginModel.Inst.AddEventListener(LoginModel.EVENT_ROLELOGIN_STATE, OnRoleLogin);
        if (mMainRoleModel != null)
        {
            mMainRoleModel.AddEventListener("EVENT_MAIN_ROLE_LEVEL_CHANGE", UpdateLevel);
        }
    }

    void UnregisterEventHandlers()
    {
        clothModel.RemoveEventListener("EVENT_CLOTH_BUY_CLOTH_SUCCESS", OnUpdateStageSuitProcess);
        bagModel.RemoveEventListener("EVENT_BAG_UPDATE_ALL_ITEMS", UpdateAllItems);
        if (LoginModel.Inst != null)
            LoginModel.Inst.RemoveEventListener(LoginModel.EVENT_ROLELOGIN_STATE, OnRoleLogin);
        if (systemOpenModel != null)
        {
            systemOpenModel.RemoveEventListener("EVENT_UPDATE_SKILL_STATE", ShowSkillEffect);
            systemOpenModel.RemoveEventListener("EVENT_UPDATE_MAIL_STATE", UpdateMailRedPoint);
            systemOpenModel.RemoveEventListener("EVENT_UPDATE_SMITHY_STATE", UpdateSmithyRp);
        }
        if (mMainRoleModel != null)
        {
            mMainRoleModel.RemoveEventListener("EVENT_MAIN_ROLE_LEVEL_CHANGE", UpdateLevel);
        }

    }

    //Buttons that are placed in a list might show themselves when required, therefore their positions have to be refreshed when previous buttons show or hide.
    void UpdateShowLeftButtonList()
    {
        // i counts only the active buttons, so hidden ones leave no gap: with A active, B hidden
        // and C active, A sits at the start x and C 75 units to its right.
        int i = 0;
        for (int j = 0; j < leftButtonList.Count; j++)
        {
            if (leftButtonList[j].gameObject.activeSelf)
            {
                leftButtonList[j].transform.localPosition = new Vector3(vecLeftButtonBeginning.x + 75 * i, vecLeftButtonBeginning.y);
                i++;
            }
        }
    }

    Vector3 vecLeftButtonBeginning = new Vector3();

    void OnRoleLogin(IEvent e)
    {

    }

    void SceneStateChangeHandler(IEvent e)
    {

    }

    void ShowSkillEffect(IEvent evt = null)
    {
        if (model == null)
            return;
        // Sub-system keys are built as "<id>_1" and "<id>_2"; the icon lights if either red point
        // shows, but never during battle.
        int systemId = (int)SystemOpenModule.SystemOpenID.Skill;
        bool haveRp_1 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 1);
        bool haveRp_2 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 2);
        if ((haveRp_1 || haveRp_2) && !battleModel.isInBattle)
            bottomRightMenu.SetSkillIconState(true);
        else
            bottomRightMenu.SetSkillIconState(false);
    }

    void UpdateSmithyRp(IEvent evt = null)
    {
        if (model == null)
            return;

        int systemId = (int)SystemOpenModule.SystemOpenID.Smithy;
        bool haveRp_1 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 1);
        bool haveRp_2 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 2);
        // Uses the same two-key rule as the skill icon, also suppressed in battle.
        if ((haveRp_1 || haveRp_2) && !battleModel.isInBattle)
            bottomRightMenu.setSmithyRpActive(true);
        else
            bottomRightMenu.setSmithyRpActive(false);

    }

    void UpdateMailRedPoint(IEvent evt = null)
    {
        if (systemOpenModel == null)
            return;
        int systemId = (int)SystemOpenModule.SystemOpenID.Mail;
        bool haveRp_1 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 1);
        bool haveRp_2 = systemOpenModel.IsSubSystemRedPointShow(systemId + "_" + 2);
        // Mail uses slot 0 of the top-left menu, and unlike skill and smithy it ignores the battle
        // state.
        if (topLeftMenu!=null)
        topLeftMenu.SetRedPoint(0, haveRp_1 || haveRp_2);
    }

    void UpdateLevel(IEvent evt = null)
    {
        // Shown only once the Cloth system counts as opened; it is re-checked on each main role
        // level-change event.
        if (bottomRightMenu != null)
            bottomRightMenu.SetSuitBtnActive(SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.Cloth));
    }

    void UpdateAllItems(IEvent e = null)
    {
        if (bagModel == null)
            return;

        // The same refresh runs on bag updates and, through OnUpdateStageSuitProcess, after a
        // cloth purchase, so both item counts and the current stage suit stay current.
        bottomRightMenu.UpdateSuiteData(clothModel.CurrentStageSuitData, bagModel);
    }

    void OnUpdateStageSuitProcess(IEvent e)
    {
        bottomRightMenu.UpdateSuiteData(clothModel.CurrentStageSuitData, bagModel);
    }
}
