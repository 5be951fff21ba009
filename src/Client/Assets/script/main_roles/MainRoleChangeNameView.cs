/*
 * Runs a pop-up for renaming the main role, reaching the server only through socket requests and
 * MainRoleModel only through events. Each time it is shown it hides both cost displays and sends
 * cs_10013. The reply comes back as a first-change event whose count picks which cost display
 * appears. Confirm validates the typed name and sends cs_10012, and the panel closes only when the
 * close event arrives, which MainRoleController dispatches on a successful reply. Listeners are
 * added on model injection and removed in Dispose, so Dispose expects injection to have run.
 */
using System.Collections.Generic;
using Interface.Base;
using pb;
using UnityEngine;

public class MainRoleChangeNameView : PopContainer
{
    /// <summary>
    /// Only shown in the cost label; nothing in this class checks or charges it.
    /// </summary>
    private const int CHANGE_NAME_COST = 500;

    private UIButton mCancelButton;
    private UIButton mConfirmButton;
    private UILabel mCostLabel;
    private UILabel mNewNameValue;
    private UIInput mNameInput;
    private GameObject mCost;
    private GameObject mFirstCost;
    private UIButton mRandomButton;
    private UISprite mDiamond;
    private MainRoleModel mMainRoleModel;

    public override int[] OtherModelId
    {
        get
        {
            return new int[]
            {
                (int)ModelName.MainRoleModel
            };
        }
    }

    private void Awake()
    {
        mCancelButton = Find<UIButton>("cancelButton");
        mConfirmButton = Find<UIButton>("confirmButton");
        mCostLabel = Find<UILabel>("costValue");
        mNewNameValue = Find<UILabel>("inputValue");
        mRandomButton = Find<UIButton>("randButton");
        mDiamond = Find<UISprite>("cost/coinIcon");
        mNameInput = Find<UIInput>("inputBg");
        mCost = Find("cost");
        mFirstCost = Find("firstCost");
        mCostLabel.text = CHANGE_NAME_COST + "";
        // Cancel hides the panel locally without sending anything to the server.
        UIEventListener.Get(mCancelButton.gameObject).onClick = (GameObject ga) =>
        {
            this.Show(false);
        };

        UIEventListener.Get(mConfirmButton.gameObject).onClick = confirmNewName;

        UIEventListener.Get(mRandomButton.gameObject).onClick = OnGetRandomName;
        changeDiamondIcon();
    }

    public override void InjectOtherModels(List<IModel> modelsI)   
    {
        // Takes the first injected model, matching the single id listed in OtherModelId.
        mMainRoleModel = modelsI[0] as MainRoleModel;
        listenEvents();
    }

    protected override void ToShow()
    {
        // Set before base.ToShow so the cover settings are in place when the base shows the panel.
        isShowCoverPanel = true;
        coverAlpha = 0.3f;
        base.ToShow();
        if (isShowing)
        {
            // Both cost displays stay hidden until the server answers cs_10013 and
            // OnFirstChangeName picks one.
            mFirstCost.SetActive(false);
            mCost.SetActive(false);
            sendCS_10013();
        }
    }

    private void confirmNewName(GameObject go = null)
    {
        bool nameVerify = CreateRoleModel.NameValidation(mNameInput.value);
        // An invalid name returns silently, with no request sent and no message shown here.
        if (!nameVerify)
        {
            return;
        }
        cs_10012 message = new cs_10012();
        message.new_name = mNameInput.value;
        Manager.Instance.socketManager.Send((int)CSPacketId.CSPacketChangeNameInBar, message);
    }

    private void OnClosePanel(IEvent e)
    {
        Show(false);
    }

    private void OnGetRandomName(GameObject go)
    {
        cs_10057 message = new cs_10057();
        Manager.Instance.socketManager.Send((int)CSPacketId.CSPacketGetRandomName, message);
    }

    private void OnFirstChangeName(IEvent e)
    {
        // A count above zero shows the regular cost display, and zero or less shows the
        // first-change display; for example 0 shows mFirstCost and 3 shows mCost.
        bool isTimeZero = (int)e.eventData > 0 ? false : true;
        mFirstCost.SetActive(isTimeZero);
        mCost.SetActive(!isTimeZero);
    }

    private void OnReceiveRandomName(IEvent e)
    {
        string value = (string)e.eventData;
        mNameInput.value = value;
    }

    private void listenEvents()
    {
        mMainRoleModel.AddEventListener("EVENT_CLOSE_CHANGE_NAME_VIEW", OnClosePanel);
        mMainRoleModel.AddEventListener("EVENT_FIRST_TIME_CHANGE_NAME", OnFirstChangeName);
        mMainRoleModel.AddEventListener("EVENT_RECEIVE_RANDOM_NAME", OnReceiveRandomName);
    }

    private void unlistenEvents()
    {
        mMainRoleModel.RemoveEventListener("EVENT_CLOSE_CHANGE_NAME_VIEW", OnClosePanel);
        mMainRoleModel.RemoveEventListener("EVENT_FIRST_TIME_CHANGE_NAME", OnFirstChangeName);
        mMainRoleModel.RemoveEventListener("EVENT_RECEIVE_RANDOM_NAME", OnReceiveRandomName);
    }

    private void sendCS_10013()
    {
        cs_10013 msg = new cs_10013();
        Manager.Instance.socketManager.Send((int)CSPacketId.CSPacketFirstChangeName, msg);
    }

    private void changeDiamondIcon()
    {
        int id = 1;
        // Loads the sprite of item template id 1 into the cost coin icon.
        ItemTemplate vipJsonObject = TemplateManager.inst.GetTemplate<ItemTemplate>(id);
        IconUtils.LoadIcon(mDiamond, "Icon_Goods", vipJsonObject.icon);
    }

    public override void Dispose()
    {
        unlistenEvents();
    }
}
