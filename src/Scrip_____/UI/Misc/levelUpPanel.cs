/*
 * Shows level-up rewards one level at a time. addLevels queues each level reached from 5 upward,
 * and every change to the semaphore counter that leaves it at or above zero calls showLevelUpInfo.
 * That method finishes the award stage when the queue is empty; otherwise it sends message 10009
 * to the server, or, if attributes already arrived, goes straight to OnReceiveNewAttri.
 * OnReceiveNewAttri computes how the player's real attributes differ from config, dequeues a level
 * and shows it, filling cloned attribute rows and up to three skill slots. Closing calls
 * showLevelUpInfo again, so one level is shown per close, and hiding destroys the rows and icons.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

/// <summary>
/// more like a queue
/// </summary>
public class levelUpPanel: PopContainer
{
    List<GameObject> mGoList = new List<GameObject>();
    Queue<int> mBoostLevelRange = new Queue<int>();
    List<GameObject> mSkillObjectList = new List<GameObject>();
    List<UILabel> mSkillNameList = new List<UILabel>();
    List<SkillIcon> mSkillIconList = new List<SkillIcon>();
    /// <summary>
    /// Set once attributes arrive; while it is true, later levels skip the server request. Cleared
    /// when the queue empties.
    /// </summary>
    public bool hasNewAttri = false;
    /// <summary>
    /// Set when the request is sent; OnReceiveNewAttri ignores calls while it is false.
    /// </summary>
    bool isOpening = false;
    const int attriNum = 16;
    /// <summary>
    /// Per-attribute offset of the player's real value over the config value, indexed in the same
    /// order as the config rows and chineseForNameInConfig.
    /// </summary>
    double[] attriDiff = new double[attriNum];
    int _semaphore = 0;
    /// <summary>
    /// Setting any value at or above zero triggers showLevelUpInfo; a negative value is stored
    /// without showing anything, and showLevelUpInfo also stops while the value is negative.
    /// </summary>
    private int semaphore
    {
        get { return _semaphore; }
        set
        {
            _semaphore = value;
            if (_semaphore < 0)
            {
                return;
            }
            showLevelUpInfo();
        }
    }
    Dictionary<string, AttributeType> configNameToAttriType = new Dictionary<string, AttributeType>();
    /// <summary>
    /// Display names matched to config rows by position, not by key, so the config row order has to
    /// follow this array.
    /// </summary>
    readonly string[] chineseForNameInConfig = new string[] { "生命", "伤害", "护甲", "攻击", "防御", "敏捷", "暴击", "抗暴", "暴伤", "伤害增加", "怒气", "体力", "爆炸范围", "行动值", "行动值回复速度","炸毁地面范围" };

    static levelUpPanel _instance;
    /// <summary>
    /// The parent is set only when the panel is first found; if commonView is null, the getter
    /// returns null and tries again on the next access.
    /// </summary>
    public static levelUpPanel instance
    {
        get
        {
            if (_instance == null)
            {
                if (SystemController.commonView != null)
                {
                    _instance = SystemController.commonView.Find<levelUpPanel>("levelUpPanel");
                    _instance.parent = GameUITools.message.gameObject;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Attribute rows start at this local position inside attrIncPanel, and each shown row sits 25
    /// units below the previous one.
    /// </summary>
    const int startingXPosition = 48;
    const float startingYPosition = 16.56f;
    const int yDelta = -25;
    /// <summary>
    /// Offset of 80 on y passed to the skill info window relative to the clicked icon.
    /// </summary>
    const int distFromObject = 80;

    MainViewModel mainViewModel;
    GameObject attrPrefab;
    UILabel newLevel;
    UISprite attrIncPanel;
    UIEffectDisplay mStrengthSuccessEffect;
    UIEffectDisplay mBgEffect;
	
    /// <summary>
    /// Marks the panel to close on map change and caches the three skill slots and their name
    /// labels, found as skill1..3 and skillName1..3.
    /// </summary>
    void Awake()
    {
        IsToCloseWhenMapChange = true;
        newLevel = Find<UILabel>("levelValue");
        attrPrefab = Find("newIncAttr");
        attrIncPanel = Find<UISprite>("attrIncPanel");
        mStrengthSuccessEffect = Find<UIEffectDisplay>("strengthEffect");
        mBgEffect = Find<UIEffectDisplay>("bgEffect");
        initSkillNameList();
        initSkillObjectList();
    }

    void initSkillObjectList()
    {
        const int amount = 3;
        for (int i = 1; i <= amount; ++i)
        {
            GameObject skillObject = Find("skill" + i);
            mSkillObjectList.Add(skillObject);
        }
    }

    void initSkillNameList()
    {
        const int amount = 3;
        for (int i = 1; i <= amount; ++i)
        {
            UILabel skillNameLabel = Find<UILabel>("skillName" + i);
            mSkillNameList.Add(skillNameLabel);
        }
    }

    /// <summary>
    /// Does nothing until the instance has been resolved through the static getter; shows first,
    /// then fills the level number, attribute rows and unlocked skills.
    /// </summary>
    public void Show(int level)
    {
        if (_instance == null) return;
        base.Show(true);
        newLevel.text = level + "";
        showIncAttri(level);
        showUnlockSkills(level);
    }

    /// <summary>
    /// Runs on both show and hide, branching on isShowing. On show it restarts the background
    /// effect; on hide it destroys the cloned rows and skill icons so the next level starts empty.
    /// The cover settings are assigned before the base call.
    /// </summary>
    protected override void ToShow()
    {
        isClickCoverClose = isShowCoverPanel = true;
        coverAlpha = 0.7f;
        base.ToShow();

        if (isShowing)
        {
            if (mBgEffect != null)
            {
                mBgEffect.DestroyEffect();
                mBgEffect.PlayEffect(11069, new Vector3(0f, -0.06f, 4.76f));
            }
        }
        if (!isShowing)
        {
            //sometimes call clean progressively 
            //this clean is not asynchronous, don't woory
            //but every prefab with its components has to be destroyed one by one
            clearAttrObject();
            clearSkillObjects();
        }
    }

    /// <summary>
    /// Replaces any pending levels with those in (from, to] that are 5 or higher: going from 3 to 7
    /// queues 5, 6 and 7. Passing level 5 also dispatches the chest-state event. Nothing is shown
    /// until the semaphore changes.
    /// </summary>
    public void addLevels(int from, int to)
    {
        mBoostLevelRange.Clear();
        for (int level = from + 1; level <= to; ++level)
        {
            if (level < 5)
                continue;
            else
            {
                mBoostLevelRange.Enqueue(level);
                if (level == 5)
                {
                    mainViewModel.DispatchEvent(new CustomEvent("EVENT_UPDATE_CHEST_STATE", null));
                }

            }
        }
    }
    /// <summary>
    /// On the stop branch both flags are reset, so the next batch of levels starts with a fresh
    /// server request.
    /// </summary>
    public void showLevelUpInfo()
    {
        if (mBoostLevelRange.Count <= 0 || semaphore < 0)
        {
            hasNewAttri = false;
            isOpening = false;
            closeCurrentAwardSettledStage();
            return;
        }
        else if (hasNewAttri)
            OnReceiveNewAttri();
        else
        {
            isOpening = true;
            pb.cs_10009 req = new pb.cs_10009();
            Manager.Instance.socketManager.Send(10009, req);
        }
    }
    /// <summary>
    /// Compares column 2 of each config row for this level with the previous level, and skips rows
    /// with no change. The displayed value is the previous level's config value plus attriDiff: a
    /// config value of 90 and a diff of 30 show 120, with the increase in a separate "+" label. Row
    /// i of both lists has to describe the same attribute.
    /// </summary>
    void showIncAttri(int level)
    {
        GrowTemplate growTpt = TemplateManager.inst.GetTemplate<GrowTemplate>(level);
        if (growTpt == null)
            return;
        string fightAttriString = growTpt.fight_attribute;
        List<string[]> fightAttriDoubleList = TemplateUtil.ParseFieldTo2DList(fightAttriString);
        //level should never be less than 2, or else...
        string fightAttriStringWithoutAdjustment = TemplateManager.inst.GetTemplate<GrowTemplate>(level - 1).fight_attribute;
        List<string[]> fightAttriDoubleListWithoutAdjustment = TemplateUtil.ParseFieldTo2DList(fightAttriStringWithoutAdjustment);

        float yPosition = startingYPosition;
        for (int i = 0; i < fightAttriDoubleList.Count; ++i)
        {
            string name = chineseForNameInConfig[i];
            string name2 = fightAttriDoubleList[i][0];
            int deltaLevel = int.Parse(fightAttriDoubleList[i][2]) - int.Parse(fightAttriDoubleListWithoutAdjustment[i][2]);
            int currentValue = int.Parse(fightAttriDoubleListWithoutAdjustment[i][2]) + (int)attriDiff[i];
            if (deltaLevel == 0)
            {
                continue;
            }
            GameObject go = cloneAttriPrefab(startingXPosition, yPosition);
            setGOdata(go, name, currentValue, deltaLevel);
            mGoList.Add(go);
            // Only shown rows advance the position, so skipped attributes leave no gap.
            yPosition += yDelta;
        }
    }
    /// <summary>
    /// Each unlocked skill id fills the slot at the same index, so the list can hold at most three
    /// ids. The icon is created inside the slot, its level label and background are hidden, and a
    /// click handler for the info window is registered.
    /// </summary>
    void showUnlockSkills(int level)
    {
        UnlockSkillTemplate unlockedSkillTpt = TemplateManager.inst.GetTemplate<UnlockSkillTemplate>(level);
        if (unlockedSkillTpt == null)
            return;
        string unlockedSkillString = unlockedSkillTpt.unlock_skills;
        string[] unlocledSkillList = TemplateUtil.ParseFieldToArray(unlockedSkillString, "{}");
        for (int i = 0; i < unlocledSkillList.Length; ++i)
        {
            int skillID = int.Parse(unlocledSkillList[i]);

            SkillIcon mSkillIcon = SkillIcon.CreateSkillIconBySkillID(skillID, mSkillObjectList[i], 100, 101);
            mSkillIconList.Add(mSkillIcon);

            mSkillObjectList[i].SetActive(true);
            hideLevelFromSkillIcon(mSkillObjectList[i]);
            hideBgFromSkillIcon(mSkillObjectList[i]);
            mSkillNameList[i].text = getNameFromSkillID(skillID);
            setSkillInfoWindow(skillID, i);
        }
    }
    //dirty, must set because there is no proper place to init skillinfowindow, or else would be null
    void setSkillInfoWindow(int skill_id, int skillIconListIndex)
    {
        // Relies on mSkillIconList being appended in slot order and cleared on hide, so
        // skillIconListIndex addresses the icon just created. Registration is skipped if either
        // skill template is missing; the damage text is the act value from the skill data.
        UIWidget mW = mSkillIconList[skillIconListIndex].GetComponent<UIWidget>();
        if (mW == null)
            return;
        NGUITools.AddMissingComponent<UIWidget>(mW.gameObject).enabled = true;
        mW.autoResizeBoxCollider = true;
        SkillTemplate skillTpt = TemplateManager.inst.GetTemplate<SkillTemplate>(skill_id);
        SkillDataTemplate skillDataTpt = TemplateManager.inst.GetTemplate<SkillDataTemplate>(skill_id);
        if (skillTpt == null || skillDataTpt == null)
            return;
        string skillName = skillTpt.name;
        string damageText = skillDataTpt.act + "";
        string detailText = skillTpt.desc;
        SkillInfoWindow.inst.regClickEvents(mSkillIconList[skillIconListIndex].gameObject, skillName, damageText, detailText,
           new Vector3(0, distFromObject, 0));
    }
    string getNameFromSkillID(int id)
    {
        SkillTemplate skillTpt = TemplateManager.inst.GetTemplate<SkillTemplate>(id);
        if (skillTpt == null)
            return "";
        return skillTpt.name;
    }
    void hideLevelFromSkillIcon(GameObject skillIcon)
    {
        GameObject levelHidden = GameUITools.FindByName(skillIcon, "", "levelLabel");
        levelHidden.SetActive(false);
    }
    void hideBgFromSkillIcon(GameObject skillIcon)
    {
        GameObject bgHidden = GameUITools.FindByName(skillIcon, "", "background");
        bgHidden.SetActive(false);
    }

    GameObject cloneAttriPrefab(float xPosition, float yPosition)
    {
        // Instantiates the row template, parents it to attrIncPanel, then sets local position and
        // unit scale, because reparenting keeps the world transform.
        GameObject go = (GameObject)UnityEngine.MonoBehaviour.Instantiate(attrPrefab, Vector3.zero, Quaternion.identity);
        go.transform.parent = attrIncPanel.transform;
        go.transform.localPosition = new Vector3(xPosition, yPosition, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        return go;
    }

    void setGOdata(GameObject go, string name, int currentValue, int deltaValue)
    {
        // Adds UILabel components if the named children lack them, then writes "name: value" and
        // "+delta".
        UILabel attr = NGUITools.AddMissingComponent<UILabel>(GameUITools.FindByName(go, "", "attribute"));
        UILabel delta = NGUITools.AddMissingComponent<UILabel>(GameUITools.FindByName(go, "", "incValue"));
        attr.text = name + ": " + currentValue;
        delta.text = "+" + deltaValue;
    }
    void clearAttrObject()
    {
        for (int i = 0; i < mGoList.Count; ++i)
        {
            Destroy(mGoList[i]);
        }
        mGoList.Clear();
    }
    void clearSkillObjects()
    {
        // Destroys the created icons but only deactivates the three fixed slots, which are reused;
        // the slot name labels keep their old text until overwritten.
        for (int i = 0; i < mSkillIconList.Count; ++i)
        {
            Destroy(mSkillIconList[i].gameObject);
        }
        for (int i = 0; i < mSkillObjectList.Count; ++i)
        {
            mSkillObjectList[i].SetActive(false);
        }
        mSkillIconList.Clear();
    }

    protected override void OnClose(GameObject go = null)
    {
        // After the base close, moves on to the next queued level or finishes the sequence.
        base.OnClose();
        showLevelUpInfo();
    }

    void closeCurrentAwardSettledStage()
    {
        // Only asks the main view model to close its award stage while it reports an award being
        // settled; with no model injected, nothing happens.
        if (mainViewModel != null)
        {
            if (mainViewModel.isSettlingAward)
            {
                mainViewModel.closeCurrentAwardSettledStage();
            }
        }
    }

    #region public method
    public void quickInjectMainViewModel(MainViewModel model)
    {
        // Keeps a model that is already set; InjectOtherModels, by contrast, always overwrites it.
        if (mainViewModel == null)
        {
            mainViewModel = model;
        }
    }
    public void increaseSema()
    {
        // Each change goes through the semaphore setter, which shows the next level when the
        // result is zero or more.
        semaphore += 1;
    }
    public void decreaseSema()
    {
        semaphore -= 1;
    }



    #endregion



    #region to get the difference between config values and the new attributes(maybe from equipment)
    void getDiffBetweenConfigAndRealAttri()
    {
        // Builds the key map on first use, then, for each config row of the player's current
        // level, stores the real attribute minus column 2. Row keys must be in the map, and the
        // config can hold at most 16 rows, the size of attriDiff.
        if (configNameToAttriType.Count == 0)
            initDict_configNameToAttriType();
        GrowTemplate growTpt = TemplateManager.inst.GetTemplate<GrowTemplate>((int)SelfPlayer.inst[PlayerInfoType.Level]);
        string fightAttriString = growTpt.fight_attribute;
        List<string[]> fightAttriDoubleList = TemplateUtil.ParseFieldTo2DList(fightAttriString);

        for (int i = 0; i < fightAttriDoubleList.Count; ++i)
        {
            string name = fightAttriDoubleList[i][0];
            double attriDiff = SelfPlayer.inst[configNameToAttriType[name]] - int.Parse(fightAttriDoubleList[i][2]);
            this.attriDiff[i] = attriDiff;
        }
    }
    void initDict_configNameToAttriType()
    {
        // Maps config row keys (column 0) to player attribute types; there are 16 keys, matching
        // attriNum.
        configNameToAttriType["hp"] = AttributeType.Hp;
        configNameToAttriType["dmg"] = AttributeType.Damage;
        configNameToAttriType["armor"] = AttributeType.Armor;
        configNameToAttriType["atk"] = AttributeType.Attack;
        configNameToAttriType["def"] = AttributeType.Deffence;
        configNameToAttriType["agility"] = AttributeType.Agility;
        configNameToAttriType["crit"] = AttributeType.Critical;
        configNameToAttriType["crit_res"] = AttributeType.CriticalRes;
        configNameToAttriType["crit_inc"] = AttributeType.CriticalInc;
        configNameToAttriType["dmg_inc"] = AttributeType.DamageInc;
        configNameToAttriType["fury"] = AttributeType.Fury;
        configNameToAttriType["strength"] = AttributeType.Strength;
        configNameToAttriType["radius"] = AttributeType.Radius;
        configNameToAttriType["act"] = AttributeType.ActValue;
        configNameToAttriType["act_rate"] = AttributeType.ActValueResumeRate;
        configNameToAttriType["surface"] = AttributeType.Surface;
    }
    #endregion


    public void OnReceiveNewAttri(Interface.Base.IEvent e = null)
    {
        // Ignored unless a request is pending via isOpening. isOpening stays true afterwards, so
        // later calls from showLevelUpInfo pass this check. Each call consumes one queued level.
        if (!isOpening)
            return;
        hasNewAttri = true;
        getDiffBetweenConfigAndRealAttri();
        int level = mBoostLevelRange.Dequeue();
        Show(level);
    }

    public override int[] OtherModelId
    {
        get
        {
            // Requests one other model; InjectOtherModels reads it as the MainViewModel at index
            // 0.
            return new int[] { 15 };
        }
    }

    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
    {
        mainViewModel = modelsI[0] as MainViewModel;
    }
}
