/*
 * A full-screen system settings pop-up. Awake finds the buttons and sub-panels, wires their clicks
 * and places the currency displays. InjectOtherModels then takes the settings and chat models,
 * builds the chat-shield, voice auto-play and feature toggles, and subscribes to settings events,
 * which Dispose removes. Chat toggles write straight to the chat model. Feature toggles go out as
 * a settings event that OnChangeFeatures turns into a server request. On each show, the account
 * buttons are chosen by whether the SDK reports a silent version.
 */
using System.Collections.Generic;
using Interface.Base;
using core;
using UnityEngine;
using pb;
using SDK_SPACE;

public class SystemSettingView : PopContainer {

    private SystemSettingModel mSystemSettingModel;
    private ChatModel mChatModel;

    private UIButton mBackButton;
    private CurrencyItemView mCurrencyDiamond;
    private CurrencyItemView mCurrencyGoldCoin;
    private MusicSettingView mMusicSettingView;
    private PatchNotice mPatchNotice;
    private RedeemGift mRedeemGift;

    private UIButton mChangeAccount;
    private UIButton mAccountSetting;
    private UIButton mCustomService;

    private UIButton mPatchNoticeButton;
    private UIButton mGiftButton;

    private List<UIToggle> uiToggles = new List<UIToggle>();

    protected override bool fullScreen {
        get { return true; }
    }

    void Awake() {

        // Lets UIController hide this view when the map changes.
        IsToCloseWhenMapChange = true;

        mCurrencyDiamond = CurrencyItemView.Create(CurrencyType.Diamond, gameObject, 100, -1, -1);
        mCurrencyDiamond.transform.localPosition = new Vector3(90, 278);

        mCurrencyGoldCoin = CurrencyItemView.Create(CurrencyType.GoldCoin, gameObject, 100, -1, -1);
        mCurrencyGoldCoin.transform.localPosition = new Vector3(360, 278);

        mBackButton = Find<UIButton>("buttonClose");
        UIEventListener.Get(mBackButton.gameObject).onClick = OnButtonClose;

        mMusicSettingView = Find("voiceSetting").AddMissingComponent<MusicSettingView>();
        mPatchNotice = Find("patchPanel").AddMissingComponent<PatchNotice>();
        mRedeemGift = Find("redeemGiftPanel").AddMissingComponent<RedeemGift>();

        mChangeAccount = Find<UIButton>("changeUserButton");
        mCustomService = Find<UIButton>("customServiceButton");
        mAccountSetting = Find<UIButton>("accountSettingButton");
        
        mPatchNoticeButton = Find<UIButton>("updateNewButton");
        mGiftButton = Find<UIButton>("redeemPackageButton");

        // These start hidden; DoShow sets their visibility each time the view is shown.
        mCustomService.gameObject.SetActive(false);
        mAccountSetting.gameObject.SetActive(false);

        UIEventListener.Get(mPatchNoticeButton.gameObject).onClick = go => 
        { 
            mPatchNotice.Show(true); 
        };
        UIEventListener.Get(mGiftButton.gameObject).onClick = go => mRedeemGift.Show(true);

        UIEventListener.Get(mChangeAccount.gameObject).onClick = onChangeAccount;
        UIEventListener.Get(mCustomService.gameObject).onClick = onCustomService;
        UIEventListener.Get(mAccountSetting.gameObject).onClick = onAccountSetting;
    }

    void OnButtonClose(GameObject go = null) {
        // Closing is only requested through a model event, so before the models are injected the
        // button does nothing.
        if (mSystemSettingModel != null) {
            mSystemSettingModel.DispatchEvent(new SystemSettingEvent("EVENT_CLOSE_SYSTEM_SETTING_VIEW", null));
        }
    }

    protected override void ToShow() {
        // The cover panel is set before base.ToShow so the base show uses it. DoShow runs only if
        // the view is actually showing afterwards.
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();
        if (isShowing) DoShow();
    }

    void DoShow() {

        bool isSilentVersion = FNSdk.IsSilentVersion();
        // A silent build swaps the change-account button for the customer service and account
        // setting buttons.
        mChangeAccount.gameObject.SetActive(!isSilentVersion);
        mCustomService.gameObject.SetActive(isSilentVersion);
        mAccountSetting.gameObject.SetActive(isSilentVersion);

    }

    void initMessageToggles() {
        // The loop is inclusive, so checkBox_0 to checkBox_6 make seven toggles for channels 1 to
        // 7.
        int key_max = 6;
        // Channel states are seeded only the first time, while no msgShieldFlag preference exists
        // yet.
        if (!PlayerPrefs.HasKey("msgShieldFlag")) {
            mChatModel.InitChannelsState("msgShieldFlag", -3);
        }
        for (int i = 0; i <= key_max; ++i) {
            UIToggle mToggle = this.Find<UIToggle>("checkBox_" + i);
            if (mToggle != null) {
                // channel and mToggle are new locals on each pass, so each lambda keeps its own;
                // checkBox_2 always writes channel 3.
                int channel = i + 1;
                mToggle.value = mChatModel.GetChannelSetState(channel, "msgShieldFlag");
                mToggle.onChange.Add(new EventDelegate(() => {
                    mChatModel.SetChannelState(channel, "msgShieldFlag", mToggle.value);
                }));
            }
        }
    }
    
    void initAutoVoiceMsgToggles() {
        if (!PlayerPrefs.HasKey("voiceAutoPlayFlag")) {
            mChatModel.InitChannelsState("voiceAutoPlayFlag", -1);
        }
        // Five voice toggles, checkBoxV_0 to checkBoxV_4, map to channels 2 to 6, seeded only when
        // no voiceAutoPlayFlag preference exists.
        for (int i = 0; i <= 4; ++i) {
            UIToggle mToggle = this.Find<UIToggle>("checkBoxV_" + i);
            if (mToggle != null) {
                int channel = i + 2;
                mToggle.value = mChatModel.GetChannelSetState(channel, "voiceAutoPlayFlag");
                mToggle.onChange.Add(new EventDelegate(() => {
                    mChatModel.SetChannelState(channel, "voiceAutoPlayFlag", mToggle.value);
                }));
            }
        }
    }

    void initFeatureToggles() {
        for (int i = 0; i <= 2; ++i) {
            UIToggle mToggle = this.Find<UIToggle>("checkBoxF_" + i);
            if (mToggle != null) {
                // uiToggles holds only the toggles that were found, so its indexes shift if one is
                // missing. OnChangeCupSetting relies on index 1.
                uiToggles.Add(mToggle);
                string state = "SystemFeature_" + i;
                // Every feature toggle starts from the model's initRejectCup value.
                mToggle.value = mSystemSettingModel.initRejectCup;
                UIEventListener.Get(mToggle.gameObject).onClick = go => {
                    // The click sends the key and the toggle's value through the settings model
                    // rather than to the server; OnChangeFeatures picks it up.
                    mSystemSettingModel.DispatchEvent(new CustomEvent("SystemSetting_Event_ModuleSettingChangeFromView", new object[] { state, mToggle.value }));
                    mToggle.value = !mToggle.value;
                };
            }
        }
    }

    void onChangeAccount(GameObject go) {
        GeneralSDK.SwitchUser();
    }

    void onCustomService(GameObject go) {
        GeneralSDK.ShowCustomService();
    }
    void onAccountSetting(GameObject go) {
        GeneralSDK.AccountSetting();
    }

    public override int[] OtherModelId
    {
        get
        {
            // The order sets the indexes in InjectOtherModels: [0] is model 25 (settings) and [2]
            // is model 7 (chat). Model 11 is passed on only inside the whole list given to the
            // music view.
            return new int[] { 25, 11, 7 };
        }
    }
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        mSystemSettingModel = modelsI[0] as SystemSettingModel;
        mChatModel = modelsI[2] as ChatModel;

        mMusicSettingView.InjectOtherModels(modelsI);
        // The toggle setup needs both models, so it runs only after they are assigned.
        this.initMessageToggles();
        this.initAutoVoiceMsgToggles();
        this.initFeatureToggles();
        this.listenEvent();
    }

    private void listenEvent() {

        mSystemSettingModel.AddEventListener("SystemSetting_Event_ModuleSettingChangeFromView", OnChangeFeatures);
        mSystemSettingModel.AddEventListener("Event_Change_Cup_Request_Setting_Success", OnChangeCupSetting);
    }
    private void unlistenEvent() {

        mSystemSettingModel.RemoveEventListener("SystemSetting_Event_ModuleSettingChangeFromView", OnChangeFeatures);
        mSystemSettingModel.RemoveEventListener("Event_Change_Cup_Request_Setting_Success", OnChangeCupSetting);
    }
    public override void Dispose() {
        // Removes the two listeners added in listenEvent so the model no longer calls into this
        // view.
        unlistenEvent();
        base.Dispose();
    }

    private void OnChangeCupSetting(IEvent e) {
        // After the server confirms the cup setting, the second found feature toggle is refreshed
        // from the model.
        uiToggles[1].value = mSystemSettingModel.initRejectCup;
    }
    private void OnChangeFeatures(IEvent e) {
        // eventData is the {key, value} array built in initFeatureToggles; the casts throw if a
        // sender uses another shape.
        object[] objs = (object[])e.eventData;
        string key = (string)objs[0];
        bool value = (bool)objs[1];

        switch (key) {
            // Only SystemFeature_1 reaches the server: message 13013 with is_refuse 1 for on and 0
            // for off. Other keys are ignored.
            case "SystemFeature_1":
                cs_13013 request = new cs_13013();
                request.is_refuse = value ? 1 : 0;
                Manager.Instance.socketManager.Send(13013, request);
                break;
        }
    }

}
