/*
 * Sets up the main view's top-left buttons and red-dot markers. Models arrive by index in the
 * order that OtherModelId lists them. Start then binds the mail button to the mail model's open
 * event and the settings button to the system-setting model, and gives the rank and share buttons
 * a notice that the feature is not open.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class MainViewTopLeftMenu : PopContainer
{
    SystemSettingModel systemSettingModel;
    MailModel mMailModel;

    void Start()
    {
        base.Start(); initButtons(); initRedPoints();
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { (int)ModelEnum.SystemSetting, (int)ModelEnum.Mail };
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        systemSettingModel = modelsI[0] as SystemSettingModel;
        mMailModel = modelsI[1] as MailModel;
    }

    void initButtons()
    {
        initUnreadyModuleButton("mailButton");
        // This assignment replaces the notice handler set just above, so mail opens its view, and
        // the handler checks the model for null at click time.
        initButton("mailButton",(go)=>{
            if(mMailModel!=null)
                mMailModel.DispatchEvent(new CustomEvent("EVENT_OPEN_MAIL_VIEW"));
        });

        initUnreadyModuleButton("rankButton");
        initUnreadyModuleButton("shareButton");
        initButton("settingButton", (go) =>
        {
            systemSettingModel.DispatchEvent(new SystemSettingEvent("EVENT_OPEN_SYSTEM_SETTING_VIEW", null));
        });
    }

    void initRedPoints()
    {
        // rp1 to rp4 fill indices 0 to 3. Entries are added even when not found, which keeps each
        // index tied to its name.
        int count = 4;
        for (int i = 1; i <= count; i++)
        {
            string name = "rp" + i;
            var rp = this.Find<UISprite>(name);
            mRedPoints.Add(rp);
        }
    }

    void initUnreadyModuleButton(string buttonName)
    {
        GameObject go = GameUITools.FindChild(gameObject, buttonName);
        if (go == null)
        {
            return;
        }

        UIEventListener.Get(go).onClick = (rGo) =>
        {
            GameUITools.ShowMsg("功能尚未开放");
        };
    }

    void initButton(string buttonName, UIEventListener.VoidDelegate vd)
    {
        GameObject go = GameUITools.FindChild(gameObject, buttonName);
        if (go == null)
        {
            return;
        }

        UIEventListener.Get(go).onClick = vd;
    }

    public void SetRedPoint(int index, bool b)
    {
        // Indices past the list end and markers that were not found are skipped.
        if (mRedPoints.Count <= index)
            return;

        if (mRedPoints[index] == null)
            return;

        mRedPoints[index].gameObject.SetActive(b);
    }

    List<UISprite> mRedPoints = new List<UISprite>();
}
