/*
 * Shows a character-rename popup in one of four layouts, chosen by panelType. The single instance
 * is made on first use of Inst, which clones the "RenamePanel" template from the common view into
 * the message UI layer. It is hidden and defaulted to PANEL_TYPE_NAME. panelType is read in
 * ToShow, through InitUIStyle, so it must be set before the panel is shown. The dice button sends
 * a random-name request on the injected CreateRoleModel, and the model's update event writes the
 * name into the input. The submit button passes the input text to CreateRoleModel.NameValidation.
 */
using Interface.Base;
using UnityEngine;

public class RenamePanel : PopContainer
{

    /// <summary>
    /// These four values pick the branch in InitUIStyle; types 1 and 4 share a layout, type 2 has
    /// its own, and type 3 or any unlisted value takes the final branch.
    /// </summary>
    public static int PANEL_TYPE_NAME = 1; //改角色名字
    public static int PANEL_TYPE_CHANGE_NAME = 2; //使用改名道具
    public static int PANEL_TYPE_CHANGE_NAME_DIAMON = 3; //使用钻石改名
    public static int PANEL_TYPE_CHANGE_NAME_ITEM = 4;      //用改名卡改角色名

    private static RenamePanel inst;

    private CreateRoleModel model;
    private UIInput nameInput;
    private GameObject submitBtn;
    private GameObject closeBtn;
    private GameObject cover;
    private GameObject dice;

    private UISprite iconFrame;
    private UISprite iconNameCard;

    private UISprite diamondFrame;          //付费改名相关
    private UISprite diamondIcon;
    private UILabel diamondNum;

    private UILabel tipLabel;

    /// <summary>
    /// Holds PANEL_TYPE_NAME after InitPanel until a caller changes it; the new value only takes
    /// effect on the next ToShow.
    /// </summary>
    private int _panelType; //面板类型

    public int panelType
    {
        get { return _panelType; }
        set { _panelType = value; }
    }

    /// <summary>
    /// Every read runs InitPanel, so the first read builds the panel and later reads return the
    /// cached instance.
    /// </summary>
    public static RenamePanel Inst
    {
        get
        {
            InitPanel();
            return inst;
        }
    }

    public override int ModelId { get { return 9; } }

    /// <summary>
    /// Expects a CreateRoleModel; the listener added here is removed again in Dispose.
    /// </summary>
    public override void InjectModel(IModel modelI)
    {
        model = modelI as CreateRoleModel;
        model.AddEventListener(CreateRoleModel.EVENT_UPDATE_RANDOM_NAME, UpdateRandomName);
    }

    /// <summary>
    /// Called once from InitPanel, so a freshly built panel starts hidden.
    /// </summary>
    public void InitModel()
    {
        Init();
        SetActive(false);
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { };
        }
    }

    public override void InjectOtherModels(System.Collections.Generic.List<IModel> modelsI)
    {
        //RenamePanel component 就放在CommonView.prefab 里面
        //因此临时注入CreateRoleModel.
        //功能实现只依赖其 ModelId
    }

    void Awake()
    {
        InitUI();
    }

    /// <summary>
    /// Caches child widgets by their path under this panel and binds the close, submit and dice
    /// clicks.
    /// </summary>
    void InitUI()
    {
        nameInput = Find<UIInput>("TxtArea");
        submitBtn = Find("SubmitBtn");
        closeBtn = Find("CloseBtn");
        cover = Find("Cover");
        dice = Find("Dice");
        iconFrame = Find<UISprite>("IconFrame");
        iconNameCard = Find<UISprite>("IconFrame/IconNameCard");
        diamondFrame = Find<UISprite>("DiamondFrame");
        diamondIcon = Find<UISprite>("DiamondFrame/diamond");
        diamondNum = Find<UILabel>("DiamondFrame/num");
        tipLabel = Find<UILabel>("tipLabel");

        // The close button gets a 40x40 collider so NGUI can deliver clicks to it; the cover gets
        // a widget.
        NGUITools.AddMissingComponent<BoxCollider>(closeBtn).size = new Vector3(40, 40, 0);
        NGUITools.AddMissingComponent<UIWidget>(cover);

        UIEventListener.Get(this.closeBtn).onClick = OnClose;
        UIEventListener.Get(this.submitBtn).onClick = OnClickSubmit;
        UIEventListener.Get(this.dice).onClick = OnClickRand;
    }

    void InitUIStyle()
    {

        // Types 1 and 4 put the submit button higher at y 36 and hide both the name-card and
        // diamond frames.
        if (panelType == PANEL_TYPE_NAME || panelType == PANEL_TYPE_CHANGE_NAME_ITEM)
        {
            //UI调整
            submitBtn.gameObject.transform.localPosition = new Vector3(-1, 36, 0);
            iconFrame.gameObject.SetActive(false);
            diamondFrame.gameObject.SetActive(false);
            //40以下玩家免费修改名字
            if (SelfPlayer.inst[PlayerInfoType.Level] <= 40 && !SelfPlayer.inst.renameUsed)
            {
                // Shown at level 40 or below when the free rename has not been used, e.g. level 40
                // qualifies and level 41 does not.
                tipLabel.text = "40级及以下玩家可免费修改名字一次";
            }
            else//非sp后 根据策划要求调整
            {
                tipLabel.text = "提示：角色名可通过改名卡修改";
            }
            tipLabel.gameObject.SetActive(true);


            // Only type 1 prefills the current name; type 4 starts with an empty field.
            if (panelType == PANEL_TYPE_NAME)
                nameInput.value = SelfPlayer.inst.name;
            else
                nameInput.value = string.Empty;
        }
        else if (panelType == PANEL_TYPE_CHANGE_NAME)
        {
            //UI调整
            submitBtn.gameObject.transform.localPosition = new Vector3(-1, -15, 0);
            // Type 2 lowers submit to y -15 to leave room for the item icon, then loads the
            // name-card icon into it.
            iconFrame.gameObject.SetActive(true);
            diamondFrame.gameObject.SetActive(false);
            tipLabel.gameObject.SetActive(false);

            //更改输入框里角色名
            nameInput.value = "";

            //改角色名Icon
            IconUtils.LoadItemIcon(iconNameCard, 920001);
        }
        else
        {
            //UI调整
            if (SelfPlayer.inst[PlayerInfoType.Level] <= 40 && !SelfPlayer.inst.renameUsed)
            {
                // Type 3 and unlisted types first check the same free-rename condition; when it
                // passes, the panel uses the higher submit layout with no cost shown.
                tipLabel.text = "当前可免费改名一次";
                tipLabel.gameObject.SetActive(true);
                submitBtn.gameObject.transform.localPosition = new Vector3(-1, 36, 0);
                iconFrame.gameObject.SetActive(false);
                diamondFrame.gameObject.SetActive(false);
                nameInput.value = string.Empty;
            }
            else
            {
                // Otherwise the diamond frame is shown and submit moves down to y -15, as in type
                // 2.
                tipLabel.gameObject.SetActive(false);
                submitBtn.gameObject.transform.localPosition = new Vector3(-1, -15, 0);
                iconFrame.gameObject.SetActive(false);
                diamondFrame.gameObject.SetActive(true);
                nameInput.value = string.Empty;

                IconUtils.LoadItemIcon(diamondIcon, 1);


            }
        }

    }

    /// <summary>
    /// Clones the template only while inst is null, so repeated Inst reads share one panel under
    /// the message layer.
    /// </summary>
    static void InitPanel()
    {
        if (inst == null)
        {
            GameObject renamePanel = SystemController.commonView.Find("RenamePanel");

            //Add to message UILayer
            inst = GameUITools.AddNewChild<RenamePanel>(GameUITools.message.gameObject, renamePanel);

            // Gives the clone its own UIPanel before InitModel hides it.
            NGUITools.AddMissingComponent<UIPanel>(inst.gameObject);
            inst.InitModel();

            inst.panelType = PANEL_TYPE_NAME;
        }
    }

    /// <summary>
    /// The layout is rebuilt only when isShowing is already true, before the base class runs its
    /// own show steps.
    /// </summary>
    protected override void ToShow()
    {
        if (isShowing)
        {
            InitUIStyle();
        }

        base.ToShow();
    }

    public override void Dispose()
    {
        base.Dispose();
        // The null check covers a panel whose model was never injected.
        if (model != null)
            model.RemoveEventListener(CreateRoleModel.EVENT_UPDATE_RANDOM_NAME, UpdateRandomName);
    }

    /// <summary>
    /// Click Submit btn
    /// </summary>
    void OnClickSubmit(GameObject go)
    {
        // Passes the raw input text on; this panel takes no further step on submit.
        CreateRoleModel.NameValidation(nameInput.value);
    }


    /// <summary>
    /// Random name when clicked
    /// </summary>
	public void OnClickRand(GameObject go)
    {
        // Only asks the model for a name; the input changes only when EVENT_UPDATE_RANDOM_NAME
        // reaches UpdateRandomName.
        model.DispatchEvent(new CustomEvent(CreateRoleModel.EVENT_GET_RANDOM_NAME));
    }

    private void OnConfirm()
    {
    }



    public void UpdateRandomName(IEvent e)
    {
        // Ignores events with no payload; a payload is cast to string and replaces the current
        // input.
        if (e != null && e.eventData != null && nameInput.value != null)
        {
            nameInput.value = (string)e.eventData;
        }
    }

}
