/*
 * A GM debug menu. Awake fills gmItemList once with title and action pairs, and each time the
 * panel shows it builds a vertical CircleListView over that list from the item label template.
 * Clicking a row hides the main view, runs the row's action and hides the panel; OnClose sets the
 * main view back to showing. Actions fire open-view events on injected models, send GM commands
 * through GmModel.SendGM, or reset a PlayerPrefs key, so the models must be injected before a row
 * is clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Interface.Base;

public class GMPanel : PopContainer
{
    private UILabel item;

    private CircleListView clv;

    private SceneModel sceneModel;
    private BagModel bagModel;
    private SmithyModel smithyModel;
    private MainRoleModel mMainRoleModel;
    private BattleModel battleModel;
    private ClothModel mClothModel;
    private FuncModel mFuncModel;
    private SkillModel mSkillModel;
    private CupContestModel mCupContestModel;
    private MainViewModel mMainViewModel;
    private SystemOpenModule.SystemOpenModel mSystemOpenModel;
    private ChatModel mChatModel;
    private MailModel mMailModel;
    private GuideModel guideModel;
    private LoginModel mLoginModel;

    private bool testStart;

    /// <summary>
    /// Each entry is an object[] whose slot 0 is the title string and slot 1 the Action.
    /// </summary>
    private List<object[]> gmItemList = new List<object[]>();

    private void AddCustoms()
    {
        // The order of these calls is the on-screen row order.
        AddGMItem("选择默认频道", () => { if (mChatModel != null) mChatModel.DispatchEvent(new CustomEvent(ChatModel.EVENT_CHECK_REGION, null)); });

        AddGMItem("发包工具", () => { if (mFuncModel != null) mFuncModel.DispatchEvent(new CustomEvent(FuncModel.EVENT_OPEN_PACKET_VIEW, null)); });

        AddGMItem("杯赛" , () => { if (mCupContestModel != null) mCupContestModel.DispatchEvent(new CustomEvent("EVENT_OPEN_CUP_CONTEST_VIEW", null));});

        AddGMItem("邮件", () => { if (mMailModel != null) mMailModel.DispatchEvent(new CustomEvent("EVENT_OPEN_MAIL_VIEW", null)); });

        AddGMItem("创角", () => { if (mLoginModel != null) mLoginModel.DispatchEvent(new CustomEvent(LoginModel.EVENT_OPEN_CREATE_ROLE_SCENE, null)); });

        AddGMItem("时装界面", () => { if (mClothModel != null) mClothModel.DispatchEvent(new CustomEvent("EVENT_OPEN_CLOTH_VIEW", null)); });

        AddGMItem("背包界面", () => { if (bagModel != null) bagModel.DispatchEvent(new CustomEvent("EVENT_OPEN_BAG_VIEW", null)); });

        AddGMItem("铁匠铺界面", () => { if (smithyModel != null) smithyModel.DispatchEvent(new CustomEvent(SmithyModel.EVENT_OPEN_SMITHY_VIEW, null)); });

        AddGMItem("主角面板", () => { mMainRoleModel.OpenMainRoleView(); });


        AddGMItem("寻找比赛指引重置", () =>
        {
            PlayerPrefs.SetInt("TO_BE_ROOMER_TIMES",0);
        });

        AddGMItem("删除角色", () =>
        {
            GmModel.SendGM("-gm delete_role");
        });

        AddGMItem("单人战斗", () => { GmModel.SendGM("-gm fight 1"); });

        AddGMItem("双人战斗", () => { GmModel.SendGM("-gm fight 2"); });

        AddGMItem("退出战斗", () => { battleModel.SendQuitBattle(); });
    }
    protected override void OnClose(GameObject go)
    {
        base.OnClose(go);
        // Pairs with ToShow and the row clicks, which set IsShowingMainView to false.
        mMainViewModel.IsShowingMainView = true;
    }

    void AddGMItem(string title, Action ac)
    {
        object[] tmp = { title, ac };
        gmItemList.Add(tmp);
    }

    void CallbackAction(int index)
    {
        // AddGMItem always puts an Action in slot 1, so this cast holds for every entry.
        Action ac = gmItemList[index][1] as Action;
        ac();
    }

    // clv
    private void CreateListView()
    {
        // Removing first keeps at most one list view alive across repeated shows.
        RemoveListView();
        CircleListViewDelegate del = new CircleListViewDelegate();
        del.width = 600;
        del.height = 600;
        del.cellWidth = 600;
        del.cellHeight = 100;
        del.movement = UIScrollView.Movement.Vertical;

        del.getOriginalItem = GetGMItem;
        del.getItemCount = GetGMItemCount;
        del.onUpdateItem = UpdateGMItem;
        clv = CircleListView.Create(gameObject, del);
        // Takes the depth from this object's UIPanel, so the object must have one.
        clv.SetScrollViewDepth(this.GetComponent<UIPanel>().depth);
    }

    private void RemoveListView()
    {
        if (clv != null)
        {
            clv.Remove();
            clv = null;
        }
    }

    public override int ModelId
    {
        get { return (int)ModelList.GmModel; }
    }

    public override void InjectModel(IModel modelI)
    {
    }

    public override int[] OtherModelId
    {
        get
        {
            // InjectOtherModels reads modelsI by position in exactly this order, so both lists
            // must change together.
            return new int[] { (int)ModelList.BagModel, (int)ModelList.MainRoleModel, (int)ModelList.SmithyModel,
                               (int)ModelList.BattleModel, (int)ModelList.ClothModel, (int)ModelList.FuncModel, (int)ModelList.SkillModel,
                               (int)ModelList.CupContestModel, (int)ModelList.MainViewModel, (int)ModelList.SystemOpenModel,
                               (int)ModelList.ChatModel, (int)ModelList.MailModel, (int)ModelList.GuideModel, (int)ModelList.LoginModel};
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        bagModel = modelsI[0] as BagModel;
        mMainRoleModel = modelsI[1] as MainRoleModel;

        smithyModel = modelsI[2] as SmithyModel;
        battleModel = modelsI[3] as BattleModel;
        mClothModel = modelsI[4] as ClothModel;
        mFuncModel = modelsI[5] as FuncModel;
        mSkillModel = modelsI[6] as SkillModel;
        mCupContestModel = modelsI[7] as CupContestModel;
        mMainViewModel = modelsI[8] as MainViewModel;
        mSystemOpenModel = modelsI[9] as SystemOpenModule.SystemOpenModel;
        mChatModel = modelsI[10] as ChatModel;
        mMailModel = modelsI[11] as MailModel;
        guideModel = modelsI[12] as GuideModel;
        mLoginModel = modelsI[13] as LoginModel;
    }

    protected override void ToShow()
    {
        // Both flags are set before base.ToShow, so it runs with them in place.
        isShowCoverPanel = true;
        isClickCoverClose = true;
        base.ToShow();
        // isShowing tells whether this call showed or hid the panel; hiding removes the list view.
        if (isShowing)
        {
            CreateListView();
            if (mMainViewModel != null)
            {
                mMainViewModel.IsShowingMainView = false;
            }
        }
        else
        {
            RemoveListView();
        }
    }

    private void Awake()
    {
        // Parents the panel to the message layer before anything shows it.
        parent = GameUITools.message.gameObject;
        item = Find<UILabel>("item");
        // Runs once per instance, so the menu entries are fixed for the panel's lifetime.
        AddCustoms();
    }

    private GameObject GetGMItem()
    {
        return item.gameObject;
    }

    private int GetGMItemCount()
    {
        return gmItemList.Count;
    }

    private void UpdateGMItem(GameObject go, int index)
    {
        // Cells are recycled, so the text and handler are reassigned on each update, and the
        // lambda captures this call's index.
        UILabel item = go.GetComponent<UILabel>();
        item.text = gmItemList[index][0] as string;
        UIEventListener.Get(go).onClick = (o) =>
        {
            mMainViewModel.IsShowingMainView = false;
            CallbackAction(index);
            Show(false);
        };
    }
}
