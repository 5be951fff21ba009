/*
 * A GM entry view: its enter button opens the child GMPanel, and its input field sends typed
 * commands on Return. OnSubmit dispatches the text as EVENT_SEND_GM_COMMAND on the GmModel given
 * by InjectModel, then empties the field.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using Interface.Base;

public class GmView : PopContainer
{
    private const int CARD_GAP = 150;

    private UIButton mButtonClose;
    private UIButton mButtonExplain;

    private GameObject mRollPanelPrefab;
    private UIPanel mUIPanel;

    private GMPanel mGmPanel;
    private UIInput mInput;

    private GmModel mGmModel;


    protected override void ToShow()
    {
        base.ToShow();
        if (isShowing)
            DoShow();
        else
            DoClose();
    }

    public override int ModelId
    {
        get { return (int)ModelList.GmModel; }
    }
    public override void InjectModel(IModel modelI)
    {
        mGmModel = modelI as GmModel;
        DoShow();
    }

    public override int[] OtherModelId
    {
        get { return new int[] { }; }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        ListenScenePlayer();
        DoShow();
    }

    public override void Dispose()
    {
        UnListenScenePlayer();
        base.Dispose();
    }

    void UnListenScenePlayer()
    {
    }

    public void ListenScenePlayer()
    {
        UnListenScenePlayer();
    }

    private void Awake()
    {
        // The GM panel is a child found once here and reused by OpenGMPanel.
        mGmPanel = Find<GMPanel>("gmPanel");
        UIEventListener.Get(Find("enter")).onClick = OpenGMPanel;
        mInput = Find<UIInput>("Input");
        mInput.onReturnKey = UIInput.OnReturnKey.Send;
        // Clearing first leaves OnSubmit as the only submit handler, even if the prefab had
        // others.
        mInput.onSubmit.Clear();
        mInput.onSubmit.Add(new EventDelegate(OnSubmit));
    }

    private void OnSubmit()
    {
        DebugUtil.Log("jdoe OnSubmit:"+mInput.value);
        // mGmModel must already be injected through InjectModel.
        mGmModel.DispatchEvent(new CustomEvent(GmModel.EVENT_SEND_GM_COMMAND, mInput.value));
        // Emptied after dispatch so the next command starts blank.
        mInput.value = "";
    }

    public void DoShow()
    {
        
    }

    private void DoClose()
    {
        
    }

    private void OpenGMPanel(GameObject go)
    {
        DebugUtil.Log("GM按钮");
        mGmPanel.Show(true);
    }

    private void OnButtonClose(GameObject go = null)
    {
    }

    private void Update()
    {
    }
}
