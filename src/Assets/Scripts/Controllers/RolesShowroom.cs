/*
 * Drives a character-creation popup: the player picks a gender, fetches a random name from the
 * server, previews an avatar dressed from templates and submits the new role. The container
 * injects the CreateRoleModel first, then the login, sound and scene models by list position.
 * Showing the panel picks a random gender and builds the avatar preview once. The gender handlers
 * then reapply its outfit after a deferral, and hiding destroys the preview. Random names arrive
 * asynchronously through the model's event and are written into the name input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
using pb;

using DG.Tweening;

public class RolesShowroom : PopContainer
{
    override public int ModelId { get { return 9; } }
    override public void InjectModel(IModel modelI)
    {
        // Repeated injection returns here, so the random-name listener is registered only once and
        // never duplicated.
        if (model != null) return;
        model = modelI as CreateRoleModel;
        model.AddEventListener(CreateRoleModel.EVENT_UPDATE_RANDOM_NAME, UpdateRandomName);
    }
    override public int[] OtherModelId { get { return new int[] { 5, 11, 14 }; } }
    override public void InjectOtherModels(List<IModel> modelsI)
    {
        if (loginModel != null) return;
        // The casts rely on list order: index 0 login, 1 sound, 2 scene; a model of another type
        // at a position yields null through `as`.
        loginModel = modelsI[0] as LoginModel;
        soundModel = modelsI[1] as SoundModel;
        mSceneModel = modelsI[2] as SceneModel;
    }
    override public void Dispose()
    {
        base.Dispose();

        DestroyUtil.Destroy(gameObject);
    }

    void Awake()
    {
        enterGameBtn = Find("right/bg/EnterGame");
        backBtn = Find("TopRight/Back");
        backBtn.gameObject.SetActive(false);
        maleBtn = Find("right/bg/Genders/Male");
        femaleBtn = Find("right/bg/Genders/Female");
        mMaleTweenScale = this.Find<TweenScale>("right/bg/Genders/Male/tos");
        mFemaleTweenScale = this.Find<TweenScale>("right/bg/Genders/Female/tos");
        nameInput = this.Find<UIInput>("right/bg/inputPart/Input");
        mRandomButton = this.Find<UIButton>("right/bg/inputPart/random");
        mUIPlayerHolder = Find("Left/playerHolder");        

        UIEventListener.Get(enterGameBtn).onClick = OnClickEnterGame;
        UIEventListener.Get(backBtn).onClick = OnClickBackToServerList;
        UIEventListener.Get(maleBtn).onClick = OnMale;
        UIEventListener.Get(femaleBtn).onClick = OnFemale;
        UIEventListener.Get(mRandomButton.gameObject).onClick = OnGetRandomName;

        // Scale components are added but disabled, leaving button scaling to the DOTween sequences
        // in the gender handlers.
        NGUITools.AddMissingComponent<UIButtonScale>(maleBtn).enabled = false;
        NGUITools.AddMissingComponent<UIButtonScale>(femaleBtn).enabled = false;
        NGUITools.AddMissingComponent<UIWidget>(this.gameObject).depth = 0;
        NGUITools.AddMissingComponent<UIButtonScale>(this.gameObject).enabled = false;
        // A 1000x1000 collider on the root gives the popup a large hit area behind its widgets.
        BoxCollider collider = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);
        collider.size = new Vector3(1000, 1000);

        DOTween.useSafeMode = true;
    }

    /// <summary>
    /// Alpha for the gender button that is not selected.
    /// </summary>
    float unActiveAlpha = 0.85f;

    /// <summary>
    /// Scale for the unselected gender button; the selected one tweens back to Vector3.one.
    /// </summary>
    static Vector3 ScaleDown = new Vector3(0.86f, 0.86f);

    #region public interface
    public void Show(bool isShowing)
    {
        base.Show(isShowing);
        if (isShowing)
        {
            // The sound model may be null if not injected, so the call is guarded.
            if(soundModel!=null) soundModel.PlayBgmIfDifferent(new SoundInfo(702014, true ,SoundState.Play));
            SetActive(true);
            // The integer Range(0, 2) returns 0 or 1, so each gender is equally likely, with 1
            // choosing female. If the model already holds that gender, the handler returns early
            // and nothing is refreshed.
            if (UnityEngine.Random.Range(0, 2) > 0)
                OnFemale(null);
            else
                OnMale(null);
            // The gender handler defers setPlayer, so the avatar created here exists by the time
            // the outfit is applied.
            initPlayer();

            resetOtherActive(false);
        }
        else
        {
            DestroyModel();
            SetActive(false);

            resetOtherActive(true);
        }
    }

    void resetOtherActive(bool isActive)
    {
        if (isActive)
        {
            GameObject camera = Find("CastleCamera");
            if (camera != null)
            {
                NGUITools.AddMissingComponent<Camera>(camera).enabled = true;
            }
        }
    }

    void DestroyModel()
    {
        // Clearing mAvatarInfo lets initPlayer build a new preview on the next Show.
        if (Singleton<UIAvatarDisplay>.inst != null && mAvatarInfo != null && holder != null)
        {
            Singleton<UIAvatarDisplay>.inst.Destroy(holder);
            mAvatarInfo = null;
        }
    }

    public void InitModel()
    {
        Init();
    }
    void initPlayer()
    {
        if (mAvatarInfo == null)
        {
            // A child named CreateRoleCamera serves as the anchor if present; otherwise a new root
            // GameObject is created.
            holder = Find("CreateRoleCamera");
            if (holder == null)
            {
                holder = new GameObject("CreateRoleHolder");
            }
            // mAvatarInfo is null on this path, so the display builds a fresh avatar and its info
            // is kept for later outfit changes.
            mAvatarDisplayInfo = Singleton<UIAvatarDisplay>.inst.Show(holder, new Vector3(10.45f, 0.87f, -4.36f), new Vector3(0, 163, 0), mAvatarInfo, false, 0.003125f);
            mAvatarInfo = mAvatarDisplayInfo.info;
            // Whenever an animation reaches Stop, for example after the enter animation, the
            // handler switches the avatar back to idle.
            mAvatarInfo.AddEventListener("StateChange", OnAnimationStateChange);
        }
    }

    void OnAnimationStateChange(IEvent e)
    {
        if (mAvatarInfo != null && mAvatarInfo.ActionState == ActionState.Stop)
            mAvatarInfo.Play("CommonState.idle");
    }

    int mMainMask;

    void setPlayer(int sex)
    {
        // Career templates are keyed by the sex integer.
        var careerTemplate = TemplateManager.inst.GetTemplate<CareerTemplate>(sex);
        if (careerTemplate != null)
        {
            // Each dress entry is an item template id; entries that fail TryParse are skipped.
            var list = TemplateUtil.ParseErlangList(careerTemplate.dress);
            int templateId = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (int.TryParse(list[i], out templateId))
                {
                    var itemData = new ItemData(templateId);
                    // Cloth templates are keyed by "id_sex"; for example, id 3001 with sex 2 gives
                    // "3001_2".
                    var clothTemplate = TemplateManager.inst.GetTemplate<ClothTemplate>(templateId + "_" + sex);
                    if (clothTemplate != null)
                    {
                        var avatarTemplate = TemplateManager.inst.GetTemplate<AvatarTemplate>(clothTemplate.avatar_id);
                        if (avatarTemplate != null)
                        {
                            // Each entry sets the model for its avatar part, so a later entry for
                            // the same part overwrites an earlier one.
                            if (mAvatarInfo != null)
                                mAvatarInfo[(AvatarPartsType)avatarTemplate.part] = avatarTemplate.model_id;
                        }
                    }
                }
            }
        }
        if (mAvatarInfo != null)
        {
            // The enter animation plays whenever an avatar exists, even if no template matched.
            mAvatarInfo.Play("CommonState.enter");
        }
    }

    public void UpdateRandomName(IEvent e) 
    {
        // Names arriving while the panel is hidden are ignored.
        if (isShowing && e != null && e.eventData != null && nameInput.value != null)
        {
            nameInput.value = (string)e.eventData;
        }
    }
    #endregion

    #region private methord
    private void OnMale(GameObject go = null)
    {
        DebugUtil.Log("OnMale");
        // Re-selecting the current gender does nothing, so the tweens and the avatar are not
        // restarted.
        if (model.CurGender == Gender.Male)
            return;
        UISprite maleBtnSprite = maleBtn.GetComponent<UISprite>();
        UISprite femaleBtnSprite = femaleBtn.GetComponent<UISprite>();
        Sequence seqMale = DOTween.Sequence();
        // Stops any press punch from OnTouchMale before the selection scaling begins.
        maleSequence.Kill();
        seqMale.Join(maleBtnSprite.transform.DOScale(Vector3.one,0.2f).SetEase(Ease.InSine))
            .Join(femaleBtnSprite.transform.DOScale(ScaleDown, 0.2f).SetEase(Ease.InSine));
        maleBtnSprite.alpha = 1;
        maleBtnSprite.color = Color.white;
        // Color.white / 2 gives (0.5, 0.5, 0.5, 0.5); the next line then raises the alpha to 0.85
        // while the colour stays grey.
        femaleBtnSprite.color = Color.white / 2;
        femaleBtnSprite.alpha = unActiveAlpha;
        model.CurGender = Gender.Male;

        // The lambda reads CurGender when it runs, so after quick switching the latest gender is
        // applied.
        FrameSlicer.Delay(() =>
        {
            setPlayer((int)model.CurGender);
        }, 2);

        mFemaleTweenScale.gameObject.SetActive(false);
        mMaleTweenScale.gameObject.SetActive(true);
        // Restarts the selected indicator's tween from its start each time.
        mMaleTweenScale.ResetToBeginning();
        mMaleTweenScale.PlayForward();
    }

    private void OnFemale(GameObject go = null)
    {
        DebugUtil.Log("OnFemale");
        if (model.CurGender == Gender.Female)
            return;

        UISprite maleBtnSprite = maleBtn.GetComponent<UISprite>();
        UISprite femaleBtnSprite = femaleBtn.GetComponent<UISprite>();

        Sequence seqFemale = DOTween.Sequence();
        // Stops any press punch from OnTouchFemale before the selection scaling begins.
        femaleSequence.Kill();
        seqFemale.Join(femaleBtnSprite.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InSine))
            .Join(maleBtnSprite.transform.DOScale(ScaleDown, 0.2f).SetEase(Ease.InSine));
        femaleBtnSprite.alpha = 1;
        // Dims the male button the same way the female one is dimmed when male is selected.
        maleBtnSprite.color = Color.white / 2;
        maleBtnSprite.alpha = unActiveAlpha;
        femaleBtnSprite.color = Color.white;
        model.CurGender = Gender.Female;

        FrameSlicer.Delay(() =>
        {
            setPlayer((int)model.CurGender);
        }, 2);

        mMaleTweenScale.gameObject.SetActive(false);
        mFemaleTweenScale.gameObject.SetActive(true);
        mFemaleTweenScale.ResetToBeginning();
        mFemaleTweenScale.PlayForward();
    }

    private void OnTouchMale()
    {
        DebugUtil.Log("OnTouchMale");
        if (model.CurGender == Gender.Male)
            return;
        UISprite maleBtnSprite = maleBtn.GetComponent<UISprite>();
        // The sequence is stored so that a later selection can kill the punch.
        maleSequence = DOTween.Sequence();
        maleSequence.Join(maleBtnSprite.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.2f, 10, 1));
        maleBtnSprite.alpha = unActiveAlpha;
    }

    private void OnTouchFemale()
    {
        DebugUtil.Log("OnTouchFemale");
        if (model.CurGender == Gender.Female)
            return;
        UISprite femaleBtnSprite = femaleBtn.GetComponent<UISprite>();
        femaleSequence = DOTween.Sequence();
        femaleSequence.Join(femaleBtnSprite.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.2f, 10, 1));
        femaleBtnSprite.alpha = unActiveAlpha;
    }

    /// <summary>
    /// 获取随机名称
    /// </summary>
    /// <param name="go"></param>
    private void OnGetRandomName(GameObject go)
    {
        // The server request needs a sex; its reply comes back through the model event handled by
        // UpdateRandomName.
        if (model.CurGender == Gender.None) {
            GameUITools.ShowMsg("请先选择一个性别", false);
            return;
        }

        //向服务器拉取随机名称
        cs_10057 p = new cs_10057();
        p.sex = (int)model.CurGender;
        Manager.Instance.socketManager.SendLogin(CMD_ID.Cmd10057, p);
    }

    /// <summary>
    /// 发送创建角色协议
    /// </summary>
    /// <param name="go"></param>
    private void OnClickEnterGame(GameObject go)
    {
        if (model.CurGender == Gender.None) {
            GameUITools.ShowMsg("请先选择一个性别", false);
            return;
        }

        // An invalid name aborts here without a message from this method.
        if (!CreateRoleModel.NameValidation(nameInput.value))
        {
            return;
        }
        string nick_name = nameInput.value;//昵称
        // The career is taken from the model as it stands.
        loginModel.Create(nick_name, (int)model.CurGender, model.currCareer);
    }

    private void OnClickBackToServerList(GameObject go)
    {
        model.OpenMainPanel(false);
        loginModel.OpenEnterPanel(true);
        // Resetting the gender means the next Show's random pick always passes the early-return
        // check in the handler.
        model.CurGender = Gender.None;
        DestorySelf();
    }

    private void OnClose(GameObject go)
    {
        if(model!=null) model.OpenMainPanel(false);
    }

    void DestorySelf()
    {
        // Disposal is deferred until after the click callback has finished.
        FrameSlicer.Delay(() =>
        {
            Dispose();

            DestroyUtil.Destroy(gameObject);
        });
    }

    #endregion
    CreateRoleModel model;
    LoginModel loginModel;
    SoundModel soundModel;
    SceneModel mSceneModel;

    GameObject enterGameBtn;
    GameObject backBtn;
    GameObject maleBtn;
    GameObject femaleBtn;
    SoundInfo sound;
    UIInput nameInput;
    UIButton mRandomButton;

    GameObject mUIPlayerHolder;
    TweenScale mMaleTweenScale;
    TweenScale mFemaleTweenScale;
    AnimateAvatarInfo mAvatarInfo;
    UIAvatarDisplay.AvatarDisplayInfo mAvatarDisplayInfo;
    GameObject holder;
    /// <summary>
    /// Set by the touch handlers and killed by the matching select handlers.
    /// </summary>
    Sequence maleSequence;
    Sequence femaleSequence;
}
