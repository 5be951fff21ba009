/*
 * Popup that shows the suit pages beside a dressed preview of the player. Models received through
 * InjectOtherModels are passed to the page panel and to the preview. Showing the popup refreshes
 * the pages, which open on the player's stage suit, and page changes dress the preview in the
 * shown suit.
 */
using System.Collections.Generic;
using Interface.Base;
using com.ralvezo.mdop;

public class ClothSuitSimplePanel : PopContainer
{
    private ClothModel mClothModel;
    private BagModel mBagModel;
    private MainRoleModel mMainRoleModel;
    private SmithyModel mSmithyModel;
    private SceneModel mSceneModel;

    private UIButton mButtonClose;
    private UIButton mCloseBtn;
    private ClothSuitSimplePagePanel mPagePanel;
    private UISelfPlayerObject mPlayer;


    public override int[] OtherModelId
    {
        get { return new int[] { 22, 18, 16, 19, 14 }; }
    }

    /// <summary>
    /// Entries 0 to 4 are cast to the cloth, bag, main role, smithy and scene models in turn; a
    /// failed cast leaves that field null. If the popup is already showing, the pages are refreshed
    /// at once.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mClothModel = modelsI[0] as ClothModel;
        mBagModel = modelsI[1] as BagModel;
        mMainRoleModel = modelsI[2] as MainRoleModel;
        mSmithyModel = modelsI[3] as SmithyModel;
        mSceneModel = modelsI[4] as SceneModel;
        if (mPagePanel != null)
            mPagePanel.InjectOtherModels(modelsI);
        if (mPlayer != null)
            mPlayer.SetSceneModel(mSceneModel, mBagModel);
        if (isShowing)
        {
            DoShow();
        }

    }


    #region Framework
    void Awake()
    {
        IsToCloseWhenMapChange = true;
        mCloseBtn = this.Find<UIButton>("bgHolder/buttonClose");
        UIEventListener.Get(mCloseBtn.gameObject).onClick = OnClickClose;
        UIEventListener.Get(Find("btnToExchange")).onClick = OnClickToCloth;
        mPagePanel = Find("bgHolder/showPanel").AddMissingComponent<ClothSuitSimplePagePanel>();
        mPagePanel.pageChangeCallBack = OnPageChange;
        mPlayer = this.gameObject.AddMissingComponent<UISelfPlayerObject>();
    }

    /// <summary>
    /// Remembers the suit so the exchange button can pass it on, then dresses the preview in it.
    /// </summary>
    private void OnPageChange(BaseData data)
    {
        curSuit = data as SuitData; 
        if(curSuit != null && mPlayer != null)
        {
            mPlayer.DressSuit(curSuit);
            mPlayer.PlayAction("CommonState.enter");
        }
    }

    #endregion
    private void DoShow()
    {
        // Nothing is shown until the cloth model has been injected; InjectOtherModels calls DoShow
        // again if the model arrives while the popup is showing.
        if (mClothModel == null)
            return;

        if (mPagePanel != null)
        {
            mPagePanel.Refresh();
            mPagePanel.JumpToCurStagePage();
        }


    }
    private void DoClose()
    {

    }
    #region
    protected override void ToShow()
    {
        isShowCoverPanel = false;
        base.ToShow();
        if (isShowing)
            DoShow();
        else
            DoClose();
    }

    #endregion
    #region 事件代理
    void OnClickClose(UnityEngine.GameObject go)
    {
        if (mPlayer != null)
            mPlayer.ResetModel();
        Show(false);
    }


    void OnClickToCloth(UnityEngine.GameObject go)
    {
        // Without a current suit no event is sent, but the popup still closes.
        if (mClothModel != null && curSuit != null)
            mClothModel.DispatchEvent(new CustomEvent("EVENT_OPEN_CLOTH_VIEW", new object[]{2, curSuit}));
        Show(false);
    }

    #endregion
    public SuitData curSuit = null;
}
