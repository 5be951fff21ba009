/*
 * Draws one skill slot: an icon with a background, equip, select, add, lock and arrow markers, and
 * level labels. The static factories clone the "SkillIcon" template from the common view under a
 * parent, then set its style, icon, skill id, index and layer depths. SetStyle decides which
 * markers show and whether the icon is grey. SetIconID loads the icon and scales it to 90 percent
 * of its pixel-perfect size. When the injected SceneModel reports that the scene has loaded, the
 * icon is loaded again. Clicks reach the callback given to AddClickEventListener, which also turns
 * the root widget on.
 */
using Interface.Base;
using UnityEngine;

public class SkillIcon : UIContainer
{
    UISprite m_SpriteSkillIcon;
    UISprite m_SpriteBackground;
    UISprite m_SpriteAdd;
    UISprite m_SpriteLock;
    UISprite m_SpriteEquiped;
    UISprite m_SpriteSelected;
    UILabel m_levelLabel;       //普通技能等级标签

    UILabel m_txtOpenLevel;     //格子未开启 隆重开启级别标签
    UIWidget m_Widget;
    UILabel m_txtRedOpenLevel;  //红色开启等级
    private int m_index;
    private int m_skillID;
    private string m_strSkillType;

    public int Index
    {
        get { return m_index; }
        set { m_index = value; }
    }

    /// <summary>
    /// The GameObject of the icon sprite, not of the whole slot.
    /// </summary>
    public GameObject SkillIconGO { get { return m_SpriteSkillIcon.gameObject; } }

    UISprite mSpriteArrow;   //技能进化箭头

    public StyleType Style { get { return m_Style; } }

    /// <summary>
    /// Toggles the equipped marker; isEquip reads this same active flag back.
    /// </summary>
    public void SetEquiped(bool equiped)
    {
        m_SpriteEquiped.gameObject.SetActive(equiped);
    }

    public void SetSelected(bool selected)
    {
        m_SpriteSelected.gameObject.SetActive(selected);
    }

    public void Awake()
    {
        m_SpriteSkillIcon = this.Find<UISprite>("SpriteIcon");
        m_SpriteBackground = this.Find<UISprite>("background");
        m_SpriteAdd = this.Find<UISprite>("SpriteAdd");
        m_SpriteLock = this.Find<UISprite>("SpriteLock");
        m_SpriteEquiped = this.Find<UISprite>("equiped");
        m_SpriteSelected = this.Find<UISprite>("selected");
        m_levelLabel = this.Find<UILabel>("levelLabel");
        m_txtOpenLevel = this.Find<UILabel>("openLevel");
        m_Widget = gameObject.GetComponent<UIWidget>();
        // The root widget starts disabled; AddClickEventListener turns it on, and
        // RemoveEventListener turns it off again without clearing the onClick handler.
        m_Widget.enabled = false;
        m_txtRedOpenLevel = this.Find<UILabel>("redOpenLevel");
        mSpriteArrow = this.Find<UISprite>("arraw");
    }

    /// <summary>
    /// 不在技能栏中的技能，统一写法设置开启文字 不用参数是因为会前台判断
    /// </summary>
    public void SetOpenLvText(string text)
    {
        m_txtOpenLevel.text = text;
    }

    public void SetRedOpenLvText(string text)
    {
        m_txtRedOpenLevel.text = text;
    }

    /// <summary>
    /// 只设置相应的等级的显示或隐藏
    /// </summary>
    public void SetLvVisible(bool visible)
    {
        m_levelLabel.gameObject.SetActive(visible);
    }

    public void SetLvText(string text)
    {
        m_levelLabel.text = text;
    }

    /// <summary>
    /// Normal shows a coloured icon and the level label. Add hides the icon and shows the add
    /// sprite. Lock and SkillNotOpen show a grey icon on a tinted background with the red
    /// open-level text, and SkillNotOpen adds the lock sprite. GridNotOpen hides the icon and shows
    /// only the open-level text.
    /// </summary>
    public void SetStyle(StyleType style)
    {

        m_Style = style;
        if (style == StyleType.Normal)
        {
            m_SpriteSkillIcon.gameObject.SetActive(true);
            m_SpriteSkillIcon.gray = false;
            m_SpriteBackground.color = Color.white;
            m_SpriteAdd.gameObject.SetActive(false);
            m_SpriteLock.gameObject.SetActive(false);
            m_txtRedOpenLevel.gameObject.SetActive(false);
        }
        else if (style == StyleType.Add)
        {
            m_SpriteSkillIcon.gameObject.SetActive(false);
            m_SpriteBackground.color = Color.white;
            m_SpriteAdd.gameObject.SetActive(true);
            m_SpriteLock.gameObject.SetActive(false);
            m_txtRedOpenLevel.gameObject.SetActive(false);
        }
        else if (style == StyleType.Lock)// 技能已解锁，但未到开启等级
        {
            m_SpriteSkillIcon.gameObject.SetActive(true);
            m_SpriteSkillIcon.gray = true;
            m_SpriteBackground.color = new Color32(192, 203, 211, 255);
            m_SpriteAdd.gameObject.SetActive(false);
            m_SpriteLock.gameObject.SetActive(false);
            m_txtRedOpenLevel.gameObject.SetActive(true);
        }
        else if (style == StyleType.SkillNotOpen)
        {
            m_SpriteSkillIcon.gameObject.SetActive(true);
            m_SpriteSkillIcon.gray = true;
            m_SpriteBackground.color = new Color32(192, 203, 211, 255);
            m_SpriteAdd.gameObject.SetActive(false);
            m_SpriteLock.gameObject.SetActive(true);
            m_txtRedOpenLevel.gameObject.SetActive(true);
        }
        else
        {
            m_SpriteSkillIcon.gameObject.SetActive(false);
            m_SpriteBackground.color = new Color32(192, 203, 211, 255);
            m_SpriteAdd.gameObject.SetActive(false);
            m_SpriteLock.gameObject.SetActive(false);
            m_txtRedOpenLevel.gameObject.SetActive(false);
        }
        // The level label is visible only in Normal, and the open-level label only in GridNotOpen,
        // whatever branch ran above.
        m_levelLabel.gameObject.SetActive(style == StyleType.Normal);
        m_txtOpenLevel.gameObject.SetActive(style == StyleType.GridNotOpen);
    }

    /// <summary>
    /// Setting this loads the icon through SetIconID, not just a plain store.
    /// </summary>
    public int IconID
    {
        get { return m_IconID; }
        set { SetIconID(value); }
    }

    /// <summary>
    /// Only stores the id; it changes nothing that is displayed.
    /// </summary>
    public int ThisSkillID
    {
        get { return m_skillID; }
        set { SetSkillId(value); }
    }

    public override int ModelId { get { return 14; } }

    private SceneModel _sceneModel;

    /// <summary>
    /// Expects a SceneModel and subscribes to its "SceneStateChange" event.
    /// </summary>
    public override void InjectModel(IModel modelI)
    {
        _sceneModel = modelI as SceneModel;
        _sceneModel.AddEventListener("SceneStateChange", OnSceneStateChange);

    }

    /// <summary>
    /// Reloads the icon once the scene state is Loaded; an icon id of 0 means none was ever set, so
    /// no load is made.
    /// </summary>
    void OnSceneStateChange(IEvent evt)
    {
        if (_sceneModel != null && _sceneModel.state == SceneState.Loaded)
        {
            if (0 != m_IconID)
            {
                IconUtils.LoadIcon(m_SpriteSkillIcon, "Icon_Skill", m_IconID);
            }
        }
    }

    public enum StyleType
    {
        Normal,
        Add,
        Lock,
        SkillNotOpen,
        GridNotOpen         //格子未开启样式
    }

    public delegate void IconDelegate(GameObject go);

    float m_deltaX = 0.0f;
    float m_deltaY = 0.0f;

    StyleType m_Style = StyleType.Normal;
    int m_IconID;
    IconDelegate m_Callback;

    /// <param name="skillId">默认为0</param>
    /// <param name="index">默认为0</param>
    /// <param name="parent">SkillIcon的外框</param>
    /// <param name="style">SkillIcon的图标样式 "normal"是默认样式</param>
    public static SkillIcon CreateSkillIcon(int skillId, int iconID, int index = 0,
        StyleType style = StyleType.Normal, GameObject parent = null,
        int iconDepth = 100, int foregroundDepth = 101)
    {
        // Looks up the template on every call; each call then adds a new clone under parent.
        var skillIcon = SystemController.commonView.Find<SkillIcon>("SkillIcon");

        var newSkillIcon = GameUITools.AddNewChild<SkillIcon>(parent, skillIcon.gameObject);
        newSkillIcon.SetStyle(style);
        newSkillIcon.SetIconID(iconID);
        newSkillIcon.SetSkillId(skillId);
        newSkillIcon.Index = index;
        newSkillIcon.ResetDepth(iconDepth, foregroundDepth);
        return newSkillIcon;
    }

    /// <summary>
    /// 默认iconID生成
    /// </summary>
    public static SkillIcon CreateSkillIconBySkillID(int skillID, GameObject parent = null, int iconDepth = 100, int foregroundDepth = 101)
    {
        // A skill with no template gives -1, which is passed on as the icon id.
        var iconID = GetSkillIconID(skillID);
        return CreateSkillIcon(skillID, iconID, 0, StyleType.Normal, parent, iconDepth, foregroundDepth);
    }

    public static int GetSkillIconID(int skillID)
    {
        var template = TemplateManager.inst.GetTemplate<SkillTemplate>(skillID);
        if (template != null)
            return template.icon;
        else
            return -1;
    }

    /// <summary>
    /// 创建一个带特殊样式的技能按钮
    /// 如果只需要特殊样式（主要为锁状态，添加按钮样式），
    /// 使用此函数，无icon的生成
    /// </summary>
    public static SkillIcon CreateSkillIcon(StyleType st, GameObject parent = null, int iconDepth = 100, int foregroundDepth = 101)
    {
        // No icon id is set, so m_IconID stays 0 and scene reloads skip this icon.
        var mSkillIcon = SystemController.commonView.Find<SkillIcon>("SkillIcon");

        var newSkillIcon = GameUITools.AddNewChild<SkillIcon>(parent, mSkillIcon.gameObject);
        newSkillIcon.SetStyle(st);
        newSkillIcon.ResetDepth(iconDepth, foregroundDepth);
        return newSkillIcon;
    }

    /// <summary>
    /// 创建一个开启等级模式的技能按钮
    /// </summary>
    public static SkillIcon CreateSkillIconOpenlev(StyleType st, int openLevel = 0,
        GameObject parent = null, int iconDepth = 100, int foregroundDepth = 101)
    {
        var mSkillIcon = SystemController.commonView.Find<SkillIcon>("SkillIcon");

        var newSkillIcon = GameUITools.AddNewChild<SkillIcon>(parent, mSkillIcon.gameObject);
        newSkillIcon.SetStyle(st);
        // E.g. openLevel 30 gives "30级", a line break, then "开启"; the text shows only when the
        // style is GridNotOpen.
        newSkillIcon.m_txtOpenLevel.text = string.Format("{0}级\n开启", openLevel);
        newSkillIcon.ResetDepth(iconDepth, foregroundDepth);
        return newSkillIcon;
    }

    public void Remove()
    {
        GameUITools.Destroy(gameObject);
    }

    public void AddClickEventListener(IconDelegate callback)
    {
        // Replaces any earlier onClick, so each slot has only one click callback at a time.
        UIEventListener.Get(gameObject).onClick = OnIconClick;
        m_Widget.enabled = true;
        m_Callback = callback;
    }

    public void AddDoubleClickEventListener(UIEventListener.VoidDelegate callback)
    {
        // Set directly on the listener; it does not pass through m_Widget or m_Callback.
        UIEventListener.Get(gameObject).onDoubleClick = callback;
    }

    public void RemoveEventListener()
    {
        m_Widget.enabled = false;
    }

    void SetSkillId(int skillId)
    {
        m_skillID = skillId;
    }

    void SetIconID(int iconID)
    {
        // Guards calls made before Awake has cached the sprite; in that case m_IconID is left
        // unchanged.
        if (m_SpriteSkillIcon == null)
        {
            if (DebugUtil.Active)
            {
                DebugUtil.Log("SkillIcon SetIconID m_SpriteSkillIcon is null!");
            }
            return;
        }

        m_IconID = iconID;
        IconUtils.LoadIcon(m_SpriteSkillIcon, "Icon_Skill", m_IconID,
            () =>
            {
                // Checked again inside the completion callback, since the sprite may be gone by
                // the time it runs.
                if (m_SpriteSkillIcon == null)
                {
                    if (DebugUtil.Active)
                    {
                        DebugUtil.Log("SkillIcon SetIconID LoadIcon m_SpriteSkillIcon is null!");
                    }
                    return;
                }
                m_SpriteSkillIcon.MakePixelPerfect();
                // Shrinks to 90 percent with truncation; e.g. 80x80 becomes 72x72, and 75 becomes
                // 67.
                m_SpriteSkillIcon.width = (int)(m_SpriteSkillIcon.width * 0.9f);
                m_SpriteSkillIcon.height = (int)(m_SpriteSkillIcon.height * 0.9f);
            });
    }

    public void SetIconIsGray(bool isGray)
    {
        m_SpriteSkillIcon.gray = isGray;
    }

    public void UpdateArrowState(bool show)
    {
        this.mSpriteArrow.gameObject.SetActive(show);
    }

    public void SetEmptyGripRedPointShow(bool show)
    {
        // Uses the same add sprite that SetStyle toggles, so a later SetStyle call overrides this.
        m_SpriteAdd.gameObject.SetActive(show);
    }

    /// <summary>
    /// With the defaults 100/101: background 99, icon and root 100, add and lock 101, equipped 102,
    /// arrow 103, and all three labels 121.
    /// </summary>
    void ResetDepth(int iconDepth, int addDepth)
    {
        m_Widget.depth = iconDepth;
        m_SpriteBackground.depth = iconDepth - 1;
        m_SpriteEquiped.depth = iconDepth + 2;
        m_SpriteSkillIcon.depth = iconDepth;
        m_SpriteAdd.depth = addDepth;
        m_SpriteLock.depth = addDepth;
        this.mSpriteArrow.depth = iconDepth + 3;
        m_txtOpenLevel.depth = addDepth + 20;
        m_levelLabel.depth = addDepth + 20;
        m_txtRedOpenLevel.depth = addDepth + 20;
    }

    void OnIconClick(GameObject go = null)
    {
        if (m_Callback != null)
        {
            m_Callback(go);
        }
    }

    public bool isEquip()
    {
        return m_SpriteEquiped.gameObject.activeSelf;
    }
}
