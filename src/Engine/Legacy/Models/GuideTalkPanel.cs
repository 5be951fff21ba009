/*
 * Plays a guide conversation as a queue of dialogue lines, each shown with a speaker avatar, a
 * name and text. ShowTaskTalk parses a brace-delimited script into Talk entries with AddTxt and
 * activates the panel. Update then calls Set each frame until the scene is loaded, and Set shows
 * the first line through OnClickNext. Each click on the cover dequeues the next line. When the
 * queue is empty, FinishTalk restores the other views, hides the panel, runs the OnFinish callback
 * once and stops the text refresh timer. The talks queue, curTalk and UpdateTimer are shared by
 * all of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Interface.Base;
using strength;
using table;

public class GuideTalkPanel : PopContainer
{
    /// <summary>
    /// Pending lines. OnClickNext takes one per click, and when it finds the queue empty it ends
    /// the conversation.
    /// </summary>
    private Queue<NpcTalkConst.Talk> talks = new Queue<NpcTalkConst.Talk>();
	/// <summary>
	/// Assigned at the end of InitUI; IsShowing reads it.
	/// </summary>
	private static GuideTalkPanel inst = null;
    // Model
    private GuideModel model = null;
    private SceneModel sceneModel = null;
    private BagModel bagModel = null;
    private ChatModel chatModel = null;
	private MainViewModel mainViewModel = null;
	private BattleModel battleModel = null;

    // View
    private GameObject mainView = null;
    private GameObject chatView = null;
	private GameObject battleView = null;
    private GameObject modelTex = null;
    private ScenePlayer modelPlayer = null;
    private UILabel modelName = null;
    private const int FontSize = 22;
    private GameObject text = null;
    private UILabel mTextLabel = null;
    private GameObject cover = null;
    private ScenePlayer sceneSelf = null;
    private bool IsAccept = false;
    private int taskState = 0;
    /// <summary>
    /// Run once by FinishTalk and then cleared. ShowTaskTalk sets it to call
    /// model.GuideTalkEndAction(false).
    /// </summary>
    private Action OnFinish = null;
    private NpcTalkConst.Talk curTalk = null;
    private AvatarView view = null;
    private AnimateAvatarInfo info = null;

    private bool isInit = false;
    /// <summary>
    /// Reset to false whenever the panel is shown. Update keeps calling Set until the scene has
    /// loaded, and Set then shows the first line and raises this flag.
    /// </summary>
    private bool isSet = false;
    /// <summary>
    /// Last visibility applied by SetMainView. Because it starts true, an initial SetMainView(true)
    /// does nothing.
    /// </summary>
    private bool setMainView = true;
    private ChatRichText mRichText = null;
    private static Dictionary<long, List<NpcTalkConst.Talk>> supplantTalk = new Dictionary<long, List<NpcTalkConst.Talk>>();

    private Func<ISceneRole, bool> oldCullFilter = null;
    private Queue<SceneRole> cullingQueue = new Queue<SceneRole>();
    /// <summary>
    /// Id of the TimerUtils task that refreshes the text. It is also passed to curTalk.GetText.
    /// </summary>
    private int UpdateTimer = 0;

    public static bool IsShowing
    {
        get { return null != inst && inst.gameObject.activeSelf; }
    }
    public override int ModelId
    {
        get { return 2; }
    }

    public override void InjectModel(IModel modelI)
    {
        model = modelI as GuideModel;
    }

    public override int[] OtherModelId
    {
        // InjectOtherModels reads its list by position and casts index 0 (id 14) to SceneModel,
        // index 1 to BagModel, and so on. Reordering these ids needs the same change there.
        get { return new int[] { 14, 18, 7, 15, 20 }; }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        // An "as" cast gives null instead of throwing when the model has another type.
        sceneModel = modelsI[0] as SceneModel;
        bagModel = modelsI[1] as BagModel;
        chatModel = modelsI[2] as ChatModel;
        mainViewModel = modelsI[3] as MainViewModel;
		battleModel = modelsI[4] as BattleModel;
    }

    private void registerEvent()
    {
    }

    private void UnregisterEvent()
    {
    }

    private void Awake()
    {
        if (isInit) return;
        Init();
    }

    public void InitModel()
    {
        Init();
        InitUI();
        registerEvent();
    }

    public override void Dispose()
    {
        UnregisterEvent();

        base.Dispose();
    }

    public void Update()
    {
        // Polled every frame until Set has shown the first line.
        if (isSet || model == null) return;
        Set();
    }

    private void InitUI()
    {
        if (isInit) return;

        modelTex = Find("Bottom/Model");
		modelName = Find<UILabel>("Bottom/Text/Name");
        modelName.effectStyle = UILabel.Effect.Outline;
        modelName.effectDistance = new Vector2(1f, 1f);
        modelName.effectColor = new Color32(255, 255, 255, 255);
        modelName.fontSize = 22;
        modelName.color = new Color32(255, 115, 53, 255);
        text = Find("Bottom/Text");
        mTextLabel = Find<UILabel>("Bottom/Text/UILabel");
        cover = Find("Bottom/cover");
        // Clicking the full-panel cover advances to the next line.
        UIEventListener.Get(cover).onClick = OnClickNext;

        // The panel is reparented under the middleground and raised to the top before inst is
        // published.
        GameUITools.AddChild(GameUITools.middleground.gameObject, this.gameObject);
        GameUITools.ToTop(GameUITools.middleground.gameObject, this.gameObject, true);
        inst = this;
        isInit = true;
    }

    private void Set()
    {
        if (!isInit) InitUI();

        // If the scene is not loaded yet, nothing happens and the next Update retries.
        if (sceneModel.state == SceneState.Loaded)
        {
            OnClickNext();

            isSet = true;
        }
    }

    private void Show(IEvent e)
    {
        // Events without data are ignored. The main view is hidden only when lines are queued.
        if (e == null || e.eventData == null) return;
        if (!isInit) InitUI();

        if (talks.Count > 0)
            SetMainView(false);

        SetActive(true);
        isSet = false;
    }

    /// <summary>
    /// Replaces the queue and shows its first line at once, without waiting for Set.
    /// </summary>
    public void ResetConversation(List<NpcTalkConst.Talk> conversation)
    {
        talks = new Queue<NpcTalkConst.Talk>(conversation);
        OnClickNext();
    }

    public void ShowTaskTalk(string conversation)
    {

		// Clears any previous lines, parses the new script and sets the end callback before
		// activating the panel.
		System.Action toDo = () => { 

			clearTxt();
		    AddTxt (conversation);

			OnFinish = () => {
                if (model.GuideTalkEndAction != null)
                    model.GuideTalkEndAction(false);
			};

			if (talks.Count > 0)
				SetMainView(false);

			SetActive(true);
			isSet = false;
		};

		isShowing = true;

		toDo();

        // Removing before adding keeps repeated calls from registering OnBattleEnd twice.
        model.RemoveEventListener("EVENT_GUIDE_BATTLE_END", OnBattleEnd);
        model.AddEventListener("EVENT_GUIDE_BATTLE_END", OnBattleEnd);
    }

    private void OnBattleEnd(IEvent e)
    {
        // A battle end that arrives after the panel is hidden does not finish the talk a second
        // time.
        if (null == base.gameObject || !base.gameObject.activeSelf)
            return;

        FinishTalk();
    }

    private void FinishTalk(GameObject go = null)
    {
        // Rich text labels go back to white with no effect before the text is cleared.
        if(null != mRichText)
        {
            UILabel[] labels = mRichText.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels)
            {
                label.color = Color.white;
                label.effectStyle = UILabel.Effect.None;
            }
        }

        clearTxt();
        SetMainView(true);
        SetActive(false);
        isShowCoverPanel = false;
        ShowCoverPanel();

        // Invoked and then nulled, so it runs at most once per conversation.
        if (OnFinish != null)
            OnFinish();
        OnFinish = null;

        model.RemoveEventListener("EVENT_GUIDE_BATTLE_END", OnBattleEnd);
        // Pairs with the hide event sent by OnClickNext, so bottom-right UI hidden for the talk
        // during battle is shown again.
        if (battleModel.isInBattle)
        {
            battleModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM"));
        }
        TimerUtils.ins.DelTask(UpdateTimer);
    }

    private void OnClickNext(GameObject go = null)
    {
        if (talks.Count > 0)
        {
            curTalk = talks.Dequeue();

            // The previous line's timer is deleted first. A new UpdateTalkText task is scheduled
            // only when the line's intervalUpdateTime is positive.
            TimerUtils.ins.DelTask(UpdateTimer);
            if (curTalk.intervalUpdateTime > 0)
            {
                UpdateTimer = TimerUtils.ins.AddTask(curTalk.intervalUpdateTime, UpdateTalkText, -1);
            }

            // The previous avatar is disposed before a new one is built on modelTex.
            if (view != null) view.Dispose();
            info = new AnimateAvatarInfo();
            info.Layer = 8;
            view = new AvatarView();
            info.ScaleRatio = curTalk.scale;
            view.Setup(info, modelTex);
            modelTex.transform.localEulerAngles = curTalk.rot;
            modelTex.transform.localPosition = curTalk.pos;
            // An NPC speaker sets only the Body part to its model and borrows the player's body
            // colour. The player branch copies every AvatarPartsType part and colour from
            // SelfPlayer and plays idle.
            if (curTalk.npcId != 0)
            {
                info[AvatarPartsType.Body] = curTalk.modelId;
                info.SetColor(AvatarPartsType.Body, SelfPlayer.inst.animateAvatarInfo.GetColorInfo(AvatarPartsType.Body).Color);
            }
            else
            {
                Type t = typeof(AvatarPartsType);
                foreach (var o in Enum.GetValues(t))
                {
                    var p = (AvatarPartsType)Enum.ToObject(t, o);

                    info[p] = SelfPlayer.inst.animateAvatarInfo[p];
                    info.SetColor(p, SelfPlayer.inst.animateAvatarInfo.GetColorInfo(p).Color);
                }
                view.Play("CommonState.idle");
            }
            modelName.text = curTalk.name;
            MakeChatText(TransformContent(curTalk.GetText(UpdateTimer)));

            // showMask switches the cover panel on or off for this line.
            if (curTalk.showMask)
            {
                isShowCoverPanel = true;
                ShowCoverPanel();
            }
            else
            {
                isShowCoverPanel = false;
                ShowCoverPanel();
            }

			if (battleModel.isInBattle)
			{
				battleModel.DispatchEvent(new CustomEvent("EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM"));
			}
        }
        else
        {
            FinishTalk();
        }
    }

    private void MakeChatText(string str)
    {
        // Without a TextCompsPool instance the plain UILabel is used. Otherwise a ChatRichText
        // child named DynamicText is created under text the first time and reused afterwards.
        if (!TextCompsPool.HasInstance())
        {
            if (null != mRichText)
                mRichText.gameObject.SetActive(false);

            if (null != mTextLabel)
            {
                mTextLabel.gameObject.SetActive(true);
                mTextLabel.text = str;
            }
        }
        else 
        {
            if(null != mRichText)
                mRichText.gameObject.SetActive(true);

            if (null != mTextLabel)
                mTextLabel.gameObject.SetActive(false);

            if (null == mRichText)
            {
                GameObject obj = new GameObject();
                mRichText = NGUITools.AddMissingComponent<ChatRichText>(obj);
                obj.name = "DynamicText";

                GameUITools.AddChild(text, obj);
                obj.transform.localPosition = Vector3.zero;
            }

            if (null != mRichText)
            {
                UILabel[] labels = mRichText.GetComponentsInChildren<UILabel>();
                foreach (UILabel label in labels)
                {
                    label.color = Color.white;
                    label.effectStyle = UILabel.Effect.None;
                }

                mRichText.Reset();
                // Text wraps at a width of 584 and uses FontSize.
                mRichText.SetLineWidth(584);
                mRichText.mFontSize = FontSize;
                mRichText.showContentUnit(ChatContentUnit.makeTextUnit(str, 1));

                // fix childrens localposition;
                if (mRichText.transform.childCount > 0)
                {
                    // Starting at the float forms of int min and max, the loop finds the vertical
                    // extent of the laid-out children. The block is then shifted so its middle
                    // sits at y 0. For children at y 20 and -40, the shift is -0.5*(20-40) = 10.
                    // The name is placed its own height plus 10 above that.
                    float maxY = -2147483648.0f;
                    float minY = 2147483648.0f;
                    for (int i = 0; i < mRichText.transform.childCount; i++)
                    {
                        Transform trans = mRichText.transform.GetChild(i);

                        if (trans.localPosition.y > maxY)
                            maxY = trans.localPosition.y;
                        if (trans.localPosition.y < minY)
                            minY = trans.localPosition.y;
                    }

                    mRichText.transform.localPosition = new Vector3(0, -0.5f * (maxY + minY));
                    modelName.transform.localPosition = new Vector3(0, mRichText.transform.localPosition.y + modelName.height + 10, 0);
                }

                // Recolouring happens after showContentUnit, because laying out the text creates
                // the child labels.
                labels = mRichText.GetComponentsInChildren<UILabel>();
                foreach (UILabel label in labels)
                {
                    label.color = new Color32(71, 109, 136, 255);
                    label.effectStyle = UILabel.Effect.None;
                }
            }
        }
    }

    private void UpdateTalkText()
    {
        // The timer callback can fire after the object is destroyed; Unity's overloaded null check
        // covers that case.
        if (null == this || null == gameObject)
            return;

        if (isActiveAndEnabled)
        {
            if (null != curTalk)
            {
                MakeChatText(TransformContent(curTalk.GetText(UpdateTimer)));
            }
        }
    }

    public static string TransformContent(string str)
    {
        // Each "[ta]" placeholder becomes a third-person pronoun chosen by the player's sex.
        return str.Replace("[ta]", SelfPlayer.inst.sex == PlayerConst.Sex.Male ? "他" : "她");
    }

    public static Vector3 ParsePostion(string str)
    {
        // Needs at least three numeric fields. Fewer fields throw IndexOutOfRangeException, and
        // non-numeric text throws FormatException.
        string[] pos = TemplateUtil.ParseFieldToArray(str, "");
        return new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
    }

    private void SetMainView(bool show)
    {
        // Returns early when the state is unchanged, so lookups and chat events happen only on a
        // change.
        if (show == setMainView) return;
        setMainView = show;
        if (battleModel.isInBattle)
        {
            if(null == mainView)
                mainView = GameObject.Find("MainView");
            if (null != mainView)
                mainView.SetActive(setMainView);
        }
        else
        {
            if(null == battleView)
                battleView = GameObject.Find("BattleView");
            if (null != battleView)
                battleView.SetActive(setMainView);
        }
        // Outside battle, the chat model is asked to reopen its panel when showing (only if logged
        // in) or to close all views except the main panel when hiding.
        if (null != chatModel && !battleModel.isInBattle)
        {
            if (setMainView && LoginModel.Inst.isLogin) chatModel.DispatchEvent(new CustomEvent("EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE"));
            else if (!setMainView) chatModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_ALL_VIEW_BUT_MAIN_PANEL"));
        }
    }

    private void AddTxt(string txt)
    {
        // Each non-greedy {...} group is one line made of npc id, mask flag, text and an optional
        // animation, split on commas. The text field therefore cannot contain a comma. For
        // example, "{0,1,Hi}" gives a player line reading Hi with no mask.
        MatchCollection mc = Regex.Matches(txt, @"\{(.+?)\}");
        foreach (Match m in mc)
        {
            NpcTalkConst.Talk t = new NpcTalkConst.Talk();
            string[] field = m.Groups[1].Value.Split(',');
            // Groups with fewer than three fields are logged and skipped, and later groups still
            // parse.
            if (field.Length < 3)
            {
                DebugUtil.Log(string.Format("对白配置错误：{0}, 请检查", txt));
                continue;
            }
            if (field[0] != "0")
            {
                // If no template is found, the line keeps default values and is still enqueued.
                GuideNpcTemplate guideNpcTemplate = TemplateManager.inst.GetTemplate<GuideNpcTemplate>(field[0]);
                if (guideNpcTemplate != null)
                {
                    t.modelId = guideNpcTemplate.npc_model_id;
                    t.name = guideNpcTemplate.name;
                    t.pos = ParsePostion(guideNpcTemplate.pos);
                    t.rot = ParsePostion(guideNpcTemplate.rot);
                    t.scale = ParsePostion(guideNpcTemplate.scale);
                    t.npcId = guideNpcTemplate.npc_id;
                }
            }
            else
            {
                // Id "0" means the player speaks, using the placement from template 0.
                t.modelId = SelfPlayer.inst.modelId;
                t.name = SelfPlayer.inst.name;
                t.npcId = 0;

                GuideNpcTemplate guideNpcTemplate = TemplateManager.inst.GetTemplate<GuideNpcTemplate>(0);
                t.pos = ParsePostion(guideNpcTemplate.pos);
                t.rot = ParsePostion(guideNpcTemplate.rot);
                t.scale = ParsePostion(guideNpcTemplate.scale);
            }
            // A flag of 0 shows the mask; any other integer hides it, and a non-integer throws.
            t.showMask = int.Parse(field[1]) == 0 ? true : false;
            t.text = field[2];

            if (field.Length >= 4)
            {
                t.animation = field[3].Trim();
                if (string.IsNullOrEmpty(t.animation))
                {
                    string.Format("Conversation: {0}， Parsing animation failed", txt);
                }
            }

            talks.Enqueue(t);
        }
    }

    private void clearTxt()
    {
        // Only the queue is emptied; curTalk and the text on screen stay as they are.
        talks.Clear();
    }
}
