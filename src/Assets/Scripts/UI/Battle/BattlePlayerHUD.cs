/*
 * Draws an overlay that follows one battle unit on screen. It shows the unit's level and name, and
 * a health bar coloured by whether the unit is in the local room. It also stacks skill icons above
 * the unit and spawns floating text. Setup binds the overlay to a fight object, a unit and a
 * model, subscribes to model events and hooks the joystick press; DoClose undoes those steps, so
 * the two calls must be paired. While the joystick is held, LateUpdate turns the touch into a
 * clamped knob offset and sends the model an aim vector each frame, and releasing the joystick
 * sends the last vector as a launch.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using pb;

/// <summary>
/// 玩家HUD
/// </summary>
public class BattlePlayerHUD : PopContainer
{
    /// <summary>
    /// SetHp scales this full-health width by the HP fraction to get the hp sprite's width.
    /// </summary>
    public const int BAR_LENGTH = 100; //血条长度像素
    public const int DIY_CIRCLE_LEVEL_MAX = 75;

    private UISprite skillIcon;
    private UISprite hpBg;
    private UISprite hp;
    private UILabel name;
    private UILabel stateInfoOri;
    private GameObject numberInfoOri;

    /// <summary>
    /// Icon objects cloned by AddObjectSkill; this HUD owns them and destroys them in
    /// ClearObjectSkills.
    /// </summary>
    private List<GameObject> skills = new List<GameObject>();

    private BattleModel model;

    /// <summary>
    /// Rest position of the knob, captured in Awake and restored on release, on cancel and when the
    /// turn ends.
    /// </summary>
    private Vector3 originalLocalPosition;

    private GameObject fixedPosition;
    private UISprite from;

    /// <summary>
    /// True while the joystick is held; each change is copied into model.isClickBattleUI.
    /// </summary>
    private bool circlePressed = false;
    private float moveDis = 0f;
    private bool movePressed = false;

    private float timeInterval = 0f;

    /// <summary>
    /// Last aim vector computed by LateUpdate; OnFromPress reads it on release as the launch
    /// vector.
    /// </summary>
    private float xVecs = 0f;
    private float yVecs = 0f;

    public UISprite bubbleMessage;

    private BattlePlayerUnit player;
    /// <summary>
    /// Used to look up this unit's fight object in the model and to filter model events meant for
    /// other units.
    /// </summary>
    private int fightObjectId;

    private UISprite joyStick;

    public BattlePlayerUnit GetPlayer()
    {
        return this.player;
    }


    /// <summary>
    /// Caches child widgets by path; it must run before Setup, which uses name, hp and joyStick.
    /// The joystick stays hidden until IsYourTurn(true).
    /// </summary>
    protected void Awake()
    {
        this.numberInfoOri = this.Find("infoText");

        this.skillIcon = this.Find<UISprite>("skillIcon");
        UISprite iconValue = this.skillIcon.transform.Find("value").GetComponent<UISprite>();
        // Blanks the template's inner sprite; AddObjectSkill clones this template and loads the
        // real icon into each clone's "value" child.
        iconValue.spriteName = "";

        this.hpBg = this.Find<UISprite>("hpBg");
        this.hp = this.Find<UISprite>("hpBg/hp");

        this.name = this.Find<UILabel>("name");

        this.joyStick = this.Find<UISprite>("joyStick");
        this.from = this.Find<UISprite>("joyStick/from");
        this.fixedPosition = this.Find("joyStick/fixedPosition");
        this.originalLocalPosition = this.from.transform.localPosition;
        this.joyStick.gameObject.SetActive(false);

        this.stateInfoOri = this.Find<UILabel>("stateInfoOri");

        this.effect = this.Find<UIEffectDisplay>("effect");
        this.myEffect = this.Find<UIEffectDisplay>("myEffect");
        this.bubbleMessage = this.Find<UISprite>("bubbleMessage");
        bubbleMessage.gameObject.SetActive(false);
    }

    protected void LateUpdate()
    {
        if (this.circlePressed && this.joyStick != null && this.from != null && this.fixedPosition != null)
        {
            UICamera.MouseOrTouch mte = UICamera.GetTouch(0);
            Vector3 from1 = UICamera.currentCamera.WorldToScreenPoint(this.joyStick.transform.position);
            Vector3 m = mte.pos;
            Vector3 to1 = UICamera.currentCamera.WorldToScreenPoint(this.fixedPosition.transform.position);
            // Screen-space height from the joystick centre to the fixedPosition marker, treated as
            // the radius that maps to 75 local units so the drag scale follows the on-screen size.
            float mr = to1.y - from1.y;

            // Example: with the marker 150 px above the centre and the touch 60 px to the right,
            // the knob x is 75*60/150 = 30.
            this.from.transform.localPosition = new Vector3(75 * (m.x - from1.x) / mr, 75 * (m.y - from1.y) / mr, 0);

            float dis = Mathf.Sqrt(Mathf.Pow(this.from.transform.localPosition.x, 2) + Mathf.Pow(this.from.transform.localPosition.y, 2));

            // Clamps the knob to radius 75 while keeping its direction: an offset of (90,120) has
            // dis 150 and becomes (45,60).
            if(dis > 75)
            {
				
                this.from.transform.localPosition = new Vector3(75f * this.from.transform.localPosition.x / dis, 75f * this.from.transform.localPosition.y / dis, 0);
            }

			// The aim vector points opposite to the drag and is scaled by 1/5, so a full-radius
			// drag gives magnitude 15; knob (45,60) gives (-9,-12).
			xVecs = -this.from.transform.localPosition.x / 5f;
			yVecs = -this.from.transform.localPosition.y / 5f;

            if (this.model != null)
            {
                this.model.ChangeBattleParebola(new Vector2(xVecs, yVecs));
                // In NEW3V3PVP mode, when the model's current fight object is one of mine, sends
                // facing 1 for a non-negative x aim, otherwise 0.
                if ((this.model.battleType == (int)BattleConst.BattleType.NEW3V3PVP) && this.model.IsMyFightObj(this.model.fightObjId))
			    {
				    int fac = 0;
				    if (xVecs >= 0f) fac = 1;
				    this.model.SendFaceTo(fac);
			    }
            }
        }
    }

    /// <summary>
    /// Maps the unit's world position to screen pixels, normalises it by the screen size, then
    /// rescales it into UI units centred on 0. Example: x=1440 on a 1920 screen gives 0.75; with
    /// uiWidth 1280 that is 960-640 = 320.
    /// </summary>
    protected void Update()
    {
        if (this.player != null)
        {
            this.UpdateVisibleState(this.player.IsVisible());

            Vector3 screenPos = BattleCamera.inst.WorldToScreenPoint(this.player.transform.position);
            float centerOffsetXRatio = screenPos.x / Screen.width;
            float centerOffsetYRatio = screenPos.y / Screen.height;

            float backgroundXPos = GameUITools.uiWidth * centerOffsetXRatio - GameUITools.uiWidth / 2f;
            float backgroundYPos = GameUITools.uiHeight * centerOffsetYRatio - GameUITools.uiHeight / 2f;
            this.transform.localPosition = new Vector3(backgroundXPos, backgroundYPos, 0);
        }
    }

    /// <summary>
    /// Uses hpBg's active state to gate the toggle of hpBg, name and effect together, so SetActive
    /// is called only on change. Skill icons are checked one by one because new ones start
    /// inactive.
    /// </summary>
    private void UpdateVisibleState(bool flag)
    {
        if (this.hpBg.gameObject.activeSelf != flag)
        {
            this.hpBg.gameObject.SetActive(flag);
            this.name.gameObject.SetActive(flag);
            this.effect.gameObject.SetActive(flag);
        }

        for (int i = 0; i < this.skills.Count; i++)
        {
            if (this.skills[i] != null && this.skills[i].activeSelf != flag)
                this.skills[i].SetActive(flag);
        }
    }

    /// <summary>
    /// Fields are assigned first because UpdateRoonInfo and UpdatePlayerHp look the object up
    /// through model and fightObjectId. The uncoloured name set here is overwritten with a coloured
    /// one when the fight object is found.
    /// </summary>
    public void Setup(fight_object fo, BattlePlayerUnit bpu, BattleModel bm)
    {
        this.player = bpu;
        this.fightObjectId = fo.obj_id;
        this.model = bm;

        this.name.text = fo.level + "级 " + fo.name;

        this.UpdateRoonInfo();

        this.UpdatePlayerHp();

        this.InitTouchEvents();

        this.Listen();

        // Effect 11028 marks the HUD whose object is the model's current fight object; 11087 marks
        // objects that belong to me.
        if (this.fightObjectId == this.model.fightObjId)
        {
            this.Play11028Effect();
        }
        if (this.model.IsMyFightObj(this.fightObjectId))
        {
            Play11087Effect();
        }
    }

    public void UpdateStateInfo(string info)
    {
        // Each call clones the hidden stateInfoOri template as a new child, so repeated calls add
        // separate text objects.
        BattleHUDText hudText = GameUITools.AddNewChild<BattleHUDText>(this.gameObject, this.stateInfoOri.gameObject);
        hudText.gameObject.SetActive(true);

        hudText.Setup(info);
    }

    public void UpdateNumberInfo(int i, bool positive, bool crit)
    {
        BattleHUDSpriteText hudSp = GameUITools.AddNewChild<BattleHUDSpriteText>(this.gameObject, this.numberInfoOri);
        hudSp.gameObject.SetActive(true);

        hudSp.Setup(i, positive, crit);
    }

    /// <summary>
    /// A unit in the same room as me gets a green name and the panel_jifangHP bar; any other unit
    /// gets red and panel_difangHP. The colours use [rrggbb]...[-] label markup.
    /// </summary>
    public void UpdateRoonInfo()
    {
        fight_object fo = this.model.GetFightObj(this.fightObjectId);
        if (fo != null)
        {
            if (fo.room_id == this.model.myRoomId)
            {
                IconUtils.LoadIcon(this.hpBg, "BattleViewAtlas", "panel_tiaotiaodi");
                IconUtils.LoadIcon(this.hp, "BattleViewAtlas", "panel_jifangHP");
                this.name.text = "[00ff00]" + fo.level + "级 " + fo.name + "[-]";
            }
            else
            {
                IconUtils.LoadIcon(this.hpBg, "BattleViewAtlas", "panel_tiaotiaodi");
                IconUtils.LoadIcon(this.hp, "BattleViewAtlas", "panel_difangHP");
                this.name.text = "[ff0000]" + fo.level + "级 " + fo.name + "[-]";
            }
        }
    }
    /// <summary>
    /// 更新进度条
    /// </summary>
    public void UpdatePlayerHp()
    {
        // Stays 0 when the fight object is missing, which hides the bar.
        float percent = 0f;
        fight_object foObj = this.model.GetFightObj(this.fightObjectId);
        if (foObj != null)
        {
            // Example: 30 of 120 HP gives 0.25, which is 25 px.
            percent = (float)foObj.cur_hp / (float)foObj.total_hp;
        }
        this.SetHp(percent);
    }
    private void SetHp(float p)
    {
        // Floors the width, so any fraction below 0.01 gives 0 and hides the hp sprite.
        int length = Mathf.FloorToInt(BattlePlayerHUD.BAR_LENGTH * p);
        this.hp.width = length;
        this.hp.gameObject.SetActive(length > 0);
    }

    /// <summary>
    /// Drops a drag in progress without launching; it does nothing when the joystick is not held.
    /// </summary>
    private void OnCancelLaunchPre(IEvent e)
    {
        if (this.circlePressed)
        {
            this.from.transform.localPosition = this.originalLocalPosition;
            this.model.ResetBattleParebola();
            this.circlePressed = false;
            model.isClickBattleUI = this.circlePressed;
            this.from.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the joystick. On false it also abandons any drag without sending a launch.
    /// </summary>
    public void IsYourTurn(bool flag)
    {
        this.joyStick.gameObject.SetActive(flag);

        if (!flag)
        {
            this.from.transform.localPosition = this.originalLocalPosition;
            this.model.ResetBattleParebola();
            this.circlePressed = flag;
            model.isClickBattleUI = this.circlePressed;
            this.from.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// delta is the pressed state. A release with no recorded press is ignored. On release, the
    /// vector computed by the last LateUpdate is sent as the launch after the parabola is reset.
    /// The knob is visible only while pressed.
    /// </summary>
    private void OnFromPress(GameObject go, bool delta)
    {
        if (!delta && !this.circlePressed)
            return;

        this.circlePressed = delta;
        model.isClickBattleUI = this.circlePressed;

        if (!delta)
        {
            this.from.transform.localPosition = this.originalLocalPosition;
            float x0 = this.xVecs;
            float y0 = this.yVecs;
            this.model.ResetBattleParebola();
            this.model.SendLaunch(new Vector2(x0, y0));
        }

        this.from.gameObject.SetActive(delta);
    }


    /// <summary>
    /// 初始化触屏对象
    /// </summary>
    private void InitTouchEvents()
    {
        UIEventListener.Get(this.joyStick.gameObject).onPress = OnFromPress;
    }
    /// <summary>
    /// 销毁对象
    /// </summary>
    private void UnloadTouchEvents()
    {
        UIEventListener.Get(this.joyStick.gameObject).onPress = null;
    }

    public void DoShow()
    {

    }

    /// <summary>
    /// Reverses Setup: it unsubscribes, detaches the press handler, removes both effects and
    /// destroys the skill icons. Clearing player stops Update from repositioning the HUD.
    /// </summary>
    public void DoClose()
    {
        this.UnListen();

        this.UnloadTouchEvents();

        this.Remove11028Effect();
        this.Remove11087Effect();

        this.ClearObjectSkills();

        this.player = null;
    }

    /// <summary>
    /// Does nothing without a model; UnListen must remove these same handlers for the same event
    /// names.
    /// </summary>
    private void Listen()
    {
        if (this.model != null)
        {
            this.model.AddEventListener("EVENT_BATTLE_BATTLE_OBJECT_CHANGE", OnBattleObjectChange);
            this.model.AddEventListener("EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW", OnUpdateObjectSkillShow);
            this.model.AddEventListener("EVENT_BATTLE_CLEAR_OBJECT_SKILL_SHOW", this.OnClearObjectSkillShow);
            this.model.AddEventListener("EVENT_BATTLE_CANCEL_LAUNCH_PRE", this.OnCancelLaunchPre);
        }
    }

    private void UnListen()
    {
        if (this.model != null)
        {
            this.model.RemoveEventListener("EVENT_BATTLE_BATTLE_OBJECT_CHANGE", OnBattleObjectChange);
            this.model.RemoveEventListener("EVENT_BATTLE_UPDATE_OBJECT_SKILL_SHOW", OnUpdateObjectSkillShow);
            this.model.RemoveEventListener("EVENT_BATTLE_CLEAR_OBJECT_SKILL_SHOW", this.OnClearObjectSkillShow);
            this.model.RemoveEventListener("EVENT_BATTLE_CANCEL_LAUNCH_PRE", this.OnCancelLaunchPre);
        }
    }

    private void ClearObjectSkills()
    {
        for (int i = 0; i < this.skills.Count; i++)
        {
            DestroyUtil.Destroy(this.skills[i]);
        }
        this.skills.Clear();
    }

    /// <summary>
    /// An unknown skill id adds no icon, but the row is still repositioned. New icons start
    /// inactive and UpdateVisibleState shows them on the next Update if the unit is visible.
    /// </summary>
    private void AddObjectSkill(int skillId)
    {
        SkillTemplate skillTemplate = TemplateManager.inst.GetTemplate<SkillTemplate>(skillId);
        if (skillTemplate != null)
        {
            UISprite skill = GameUITools.AddNewChild<UISprite>(this.gameObject, this.skillIcon);
            skill.gameObject.SetActive(false);
            UISprite value = skill.transform.Find("value").GetComponent<UISprite>();
            IconUtils.LoadIcon(value, "Icon_Skill", skillTemplate.icon);
            skills.Add(skill.gameObject);
        }
        RePositionSkills();
    }

    /// <summary>
    /// Centres the icons in a row at y=80 with 70 spacing. Four icons start at 35-140 = -105,
    /// giving -105, -35, 35, 105; three give -70, 0, 70.
    /// </summary>
    private void RePositionSkills()
    {
        float width = 70;
        float tempWidth;
        if (skills.Count % 2 == 0)
        {
            tempWidth = 35 - (skills.Count / 2) * 70;
            for (int i = 0; i < skills.Count; i++)
            {
                skills[i].transform.localPosition = new Vector3(tempWidth + width * i, 80, 0);
            }
        }
        else
        {
            tempWidth = -((int)((skills.Count - 1) / 2)) * 70;
            for (int i = 0; i < skills.Count; i++)
            {
                skills[i].transform.localPosition = new Vector3(tempWidth + width * i, 80, 0);
            }
        }
    }

    /// <summary>
    /// 刷新技能图标
    /// </summary>
    /// <param name="e"></param>
    private void OnUpdateObjectSkillShow(IEvent e)
    {
        // Every HUD listens to the same model, so events for other object ids are ignored.
        sc_11006 fightObjSkill = (sc_11006)e.eventData;
        if (this.fightObjectId == fightObjSkill.obj_id)
        {
            this.AddObjectSkill(fightObjSkill.skill_id);
            // 头顶技能图标UI
            SkillDataTemplate sdt = TemplateManager.inst.GetTemplate<SkillDataTemplate>(fightObjSkill.skill_id);
            // The skill name floats up only when its template exists and the unit is visible.
            if (sdt != null && this.player.IsVisible())
            {
                this.UpdateStateInfo("[ff7335]" + sdt.name + "[-]");
            }
        }
    }

    private void OnClearObjectSkillShow(IEvent e)
    {
        this.ClearObjectSkills();
    }

    #region 场景特效
    private UIEffectDisplay effect;

    private UIEffectDisplay myEffect;
    /// <summary>
    /// Moves effect 11028 onto whichever HUD matches the model's current fight object and removes
    /// it from the others.
    /// </summary>
    private void OnBattleObjectChange(IEvent e)
    {
        if (this.fightObjectId == this.model.fightObjId)
        {
            this.Play11028Effect();
        }
        else
        {
            this.Remove11028Effect();
        }
    }

    public void Play11028Effect()
    {
        // The isPlaying check stops a running effect from restarting when change events repeat.
        if (this.effect != null && !this.effect.isPlaying)
        {
            this.effect.PlayEffect(11028, new Vector3(0f, 1f, 4f), null);
        }
    }

    public void Remove11028Effect()
    {
        if (this.effect != null)
        {
            this.effect.DestroyEffect();
        }
    }

    public void Play11087Effect()
    {
        if (myEffect != null && !myEffect.isPlaying)
        {
            myEffect.PlayEffect(11087, new Vector3(0f, 0.2f, 6f), null);
        }
    }

    public void Remove11087Effect()
    {
        if (myEffect != null)
        {
            myEffect.DestroyEffect();
        }
    }
    #endregion
}
