/*
 * Drives the battle screen HUD. Awake caches widgets, InjectModel binds a BattleModel, and
 * InjectOtherModels binds the chat and guide models. DoShow then refreshes the panels from the
 * model and subscribes to its events. Those handlers redraw the wind indicator, the fury, HP and
 * strength bars, the skill buttons, the action timeline of both sides, the kill banner with its
 * flying crown, and the turn countdown. DoClose tears the effects down and unsubscribes. Update
 * ticks the one-second countdown and repeats touch movement about every tenth of a second, and the
 * button callbacks pass player input back to the model.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pb;
using core;


/// <summary>
/// 点仙-battle => battle => BattleView
/// </summary>
public class BattleView : PopContainer
{

	public const int DIY_CIRCLE_LEVEL_MAX = 50;
	//自己血量和怒气的长度	
	public const int SELF_BAR_LENGTH = 180;

	/// <summary>
	/// Built lazily on the first GetNumberByNumber call and shared by all instances; it maps the
	/// digits 0 to 9 to sprite names.
	/// </summary>
	public static Dictionary<int, string> countDownNumberDict;

	/// <summary>
	/// Returns the sprite name for one digit. Anything outside 0 to 9, negatives included, falls
	/// back to "word_0". UpdateMyTurnCount splits its countdown into tens and units before calling
	/// this, while UpdateWindPower passes the wind value whole.
	/// </summary>
	public static string GetNumberByNumber(int i) //前0 - 9
	{
		if(countDownNumberDict == null)
		{
			countDownNumberDict = new Dictionary<int, string>();
			
			countDownNumberDict.Add(0,"word_0");
			countDownNumberDict.Add(1,"word_1");
			countDownNumberDict.Add(2,"word_2");
			countDownNumberDict.Add(3,"word_3");
			countDownNumberDict.Add(4,"word_4");
			countDownNumberDict.Add(5,"word_5");
			countDownNumberDict.Add(6,"word_6");
			countDownNumberDict.Add(7,"word_7");
			countDownNumberDict.Add(8,"word_8");
			countDownNumberDict.Add(9,"word_9");
		}
		
		string result = "word_0";
		if(countDownNumberDict.ContainsKey(i))
		   result = countDownNumberDict[i];

		return result;
	}



	/// <summary>
	/// Identifier this container reports for its primary model; InjectModel expects the injected
	/// model to be a BattleModel.
	/// </summary>
	public override int ModelId
	{
		get { return 20; }
	}

	/// <summary>
	/// Primary model, set by InjectModel. DoShow checks it for null, but the event handlers it
	/// registers dereference it directly.
	/// </summary>
	BattleModel model;
	ChatModel mChatModel;
	/// <summary>
	/// Set by InjectOtherModels. DoShow needs it for the fly button and the skill view setup, and
	/// it gates input while battleSystem is 3.
	/// </summary>
	GuideModel mGuideModel;

	/// <summary>
	/// Rest position of the launch knob 'from', restored when OnFromPress releases.
	/// </summary>
	private Vector3 originalLocalPosition;
	private UISprite back;
	private UISprite from;
	private GameObject fixedPosition;
	private UISprite skill1;
	private UISprite skill2;
	private UISprite skill3;
	private UILabel skill1Name;
	private UILabel skill2Name;
	private UILabel skill3Name;
	private UISprite left;
	private UISprite right;
	private UISprite windFlag;
	private TweenScale windTs;
	private UILabel windLabel;
	private UISprite windPic;
	private UIEffectDisplay windEffect;
	private UISprite skipBtn;
	private UISprite optBtn;
	private UISprite flyBtn;
	private UISprite cupBtn;
	private UISprite autoBtn;
	private UILabel autoValue;
	private UILabel cupValue;
	private UIEffectDisplay ultraEffect;
	private UISprite ultraBtn;
	private UISprite ultraFrom;
	private UILabel ultraValue;
	private GameObject rightBottom;
	private GameObject rightBottomleftBtns;
	/// <summary>
	/// Each TweenPosition's from/to pair is copied once in Awake, because ShowSkillsAndItems
	/// overwrites the tween's own from and to every time it runs.
	/// </summary>
	private TweenPosition mainRateTP;
	private Vector3 mrfrom;
	private Vector3 mrto;
	private TweenPosition rightBottomLeftBtnsTP;
	private Vector3 lbfrom;
	private Vector3 lbto;
	private TweenPosition rightBottomTopBtnsTP;
	private Vector3 tbfrom;
	private Vector3 tbto;
	private GameObject rightBottomtopBtns;
	private GameObject rightBottommp;
	private GameObject rightBottomhp;
	private GameObject leftTopBtn;
	private UISprite hpBar;
	private UILabel hpValue;
	private UISprite strengthBar;
	private UILabel strengthValue;
	private GameObject upOri;
	private GameObject downOri;
	private GameObject progresser;
	private UISprite flyIcon;
	/// <summary>
	/// Start point of the crown flight, captured in Awake before the icon ever moves.
	/// </summary>
	private Vector3 flyIconOriginal;
	/// <summary>
	/// Empty object created in Awake under 'top' at the cup button's world position, so its
	/// localPosition is the flight target in the same space as flyIcon.
	/// </summary>
	private GameObject fixedFlyEnd;
	private UIEffectDisplay withTexEffect;
	private UIEffectDisplay endTexEffect;
	private UISprite yourTurnTip;
	private UISprite yourTurnTipBg;
	private UISpriteAtlasAnimation yourTurnTipBgAtlasAnimation;
	private TweenPosition yourTurnTP;
	private TweenAlpha yourTurnTA;
	private UISprite autoTip;
	private UISprite count1;
	private UISprite count0;
	private TweenScale count0TS;
	private UIEffectDisplay yourTurnEffect;
	private UIEffectDisplay killEffect;
	private UISprite killInfoBg;
	private UISprite killLeft;
	private UISprite killRight;
	private UILabel killText;
	private UILabel killLeftName;
	private UILabel killRightName;
	private HeadIcon leftHead;
	private HeadIcon rightHead;
	private bool isIconFlying;
	/// <summary>
	/// Pooled effect fetched asynchronously the first time DoFlyAction runs, parented under flyIcon
	/// and reused afterwards. DoClose returns it to the resource manager and clears the field.
	/// </summary>
	private GameObject animationEffect;
		
	/// <summary>
	/// Shows the kill banner for an sc_11024 message, with the killer on the left and the victim on
	/// the right. If the fight config for the current battleSystem sets kill_show to 0, nothing
	/// happens; with no config the banner is shown. Head icons are created once and afterwards only
	/// get new avatar lists. Names are green when the object belongs to my room and red otherwise.
	/// A failed name lookup leaves that side as the previous kill left it.
	/// </summary>
	private void OnShowKillInfos(Interface.Base.IEvent e)
	{

		FightConfigTemplate config = TemplateManager.inst.GetTemplate<FightConfigTemplate>(model.battleSystem);
		if(config != null)
		{
			if(config.kill_show == 0)
				return;
		}

		sc_11024 data = (sc_11024)e.eventData;
		if(leftHead == null)
		{
			leftHead = HeadIcon.CreateHeadIcon(new AnimateAvatarInfo(), "1", killLeft.gameObject,90, 91, 92);
			leftHead.transform.localScale = new Vector3(0.8f, 0.8f);
			leftHead.transform.localPosition = new Vector3(0f, 7f, 0f);

		}
		fight_object leftFO = model.GetFightObjByName(data.sp_name);
		if(leftFO != null)
		{
			leftHead.AvatarInfoList = leftFO.model_list;

			if(leftFO.room_id == model.myRoomId)
			{
				killLeft.spriteName = "panle_touxiangjifang";
				killLeftName.text = "[00ff00]" + data.sp_name +"[-]";
			}
			else 
			{
				killLeft.spriteName = "panle_touxiangdifang";
				killLeftName.text = "[ff0000]" + data.sp_name +"[-]";
			}

		}

		if(rightHead == null)
		{
			rightHead = HeadIcon.CreateHeadIcon(new AnimateAvatarInfo(), "1", killRight.gameObject,90, 91, 92);
			rightHead.transform.localScale = new Vector3(0.8f, 0.8f);
			rightHead.transform.localPosition = new Vector3(0f, 7f, 0f);
		}

		fight_object rightFO = model.GetFightObjByName(data.tg_name);
		if(rightFO != null)
		{
			rightHead.AvatarInfoList = rightFO.model_list;

			if(rightFO.room_id == model.myRoomId)
			{
				killRight.spriteName = "panle_touxiangjifang";
				killRightName.text = "[00ff00]" + data.tg_name +"[-]";
			}
			else 
			{
				killRight.spriteName = "panle_touxiangdifang";
				killRightName.text = "[ff0000]" + data.tg_name +"[-]";
			}
			
		}
	

		string info = "击败";
		killText.text = info;
		killInfoBg.gameObject.SetActive(true);


		killEffect.DestroyEffect();
		killEffect.PlayEffect(11061, new Vector3(0f, 0f, 0.5f));
		killEffect.isToKeepLastFrame = true;

		// Cancelling the previous timer first means a second kill within 3 seconds restarts the
		// countdown, so the older timer cannot hide the new banner early.
		Timer.Remove(showKillInfoTimerId);
		showKillInfoTimerId = Timer.Add(3f, (t1, t2) =>
		{
			if(killInfoBg != null)
				killInfoBg.gameObject.SetActive(false);

			if(killEffect != null)
				killEffect.DestroyEffect();

		}, 1);


		// Only kills by my own object earn the crown flight, which starts a second later. The same
		// cancel-then-add keeps at most one flight pending.
		if(model.IsMyFightObj(data.sp_obj_id))
		{

			Timer.Remove(showCrownTimerId);
			showCrownTimerId = Timer.Add(1f, (t1, t2) =>
		    {

		        DoFlyAction();

		    }, 1);

			
		}



	}

	/// <summary>
	/// Guide dialogue hook that slides the bottom-right skill and item panels out;
	/// OnShowRightBottom slides them back in through the same method.
	/// </summary>
	private void OnHideRightBottom(Interface.Base.IEvent e)
	{
		ShowSkillsAndItems(false);
	}

	private void OnShowRightBottom(Interface.Base.IEvent e)
	{
		ShowSkillsAndItems(true);
	}

	/// <summary>
	/// 做飞举皇冠的动作
	/// </summary>
	private void DoFlyScript()
	{
		// Flies flyIcon along three control points: its original spot, a bend point, and
		// fixedFlyEnd. The bend point is half the start-to-end offset with 200 subtracted from y,
		// not the true midpoint. For start (100, 0) and end (300, 100) it is (100, -150).
		AwardIconFlyingScript script = NGUITools.AddMissingComponent<AwardIconFlyingScript>(flyIcon.gameObject);
		Vector3 _tempP1 = flyIconOriginal;
		Vector3 _tempP2 = fixedFlyEnd.transform.localPosition;
		Vector3 _tempP3 = new Vector3((_tempP2.x - _tempP1.x)/2, (_tempP2.y - _tempP1.y)/2 - 200, 0);
		script.mControlPosS = new Vector3[] { new Vector3(_tempP1.x, _tempP1.y), new Vector3(_tempP3.x, _tempP3.y), new Vector3(_tempP2.x, _tempP2.y)};
		// On landing, the trail effect is swapped for the end effect, the icon and the pooled
		// effect are hidden, and the cup label rises to the full kill count that UpdateMyKillLast
		// had shown one lower.
		script.FlyInTheSky(delegate 
		{
			//第二阶段
			withTexEffect.gameObject.SetActive(false);
			endTexEffect.gameObject.SetActive(true);
			endTexEffect.PlayEffect(11041, new Vector3(0f, 0f, 0.5f));

			isIconFlying = false;
			animationEffect.SetActive(false);
			//修改杯子
			flyIcon.gameObject.SetActive(false);
			UpdateMyKillNum();
		});
	}

	/// <summary>
	/// 做飞举皇冠的动作
	/// </summary>
	private void DoFlyAction()
	{
		// Item icon 8 is also the sprite Awake puts on the cup button, so the flying icon matches
		// its destination.
		IconUtils.LoadItemIcon(flyIcon, 8);
		flyIcon.gameObject.SetActive(true);
		isIconFlying = true;

		withTexEffect.gameObject.SetActive(true);
		// On first use the pooled effect is loaded asynchronously and the flight starts only in
		// its callback, so the effect exists before DoFlyScript hides it on landing. Later calls
		// reuse the cached object and fly at once.
		if(animationEffect == null)
		{
			Manager.Instance.resourceManager.GetEffect(CommonEffectTemplate.STEP_EFFECT_JUJIN11040, (obj) =>
	         {
				animationEffect = obj;
				animationEffect.transform.parent = flyIcon.transform;
				GameUITools.SetModelLayerRecursively(animationEffect, 11); 
				animationEffect.name = "flyEffect";
		
				animationEffect.SetActive(true);
				animationEffect.transform.localPosition = Vector3.zero;
				animationEffect.transform.localScale = Vector3.one;
				foreach (Transform tarsform in animationEffect.GetComponentsInChildren<Transform>(true))
				{
					tarsform.gameObject.SetActive(true);
				}
				DoFlyScript();
			});
		}
		else
		{
			animationEffect.SetActive(true);
			DoFlyScript();
		}


	}
	
	/// <summary>
	/// Caches widget references by hierarchy path and sets them to their idle state. The kill
	/// banner, crown icon, launch controls and wind flag start hidden, the countdown digits start
	/// blank, and the tweens are rewound. DoShow dereferences these fields, so they must be filled
	/// before InjectOtherModels or ToShow reach it.
	/// </summary>
	void Awake()
	{
		GameObject top = this.Find("top");		
		withTexEffect = this.Find<UIEffectDisplay>("top/flyIcon/withTex");
		endTexEffect = this.Find<UIEffectDisplay>("top/flyIcon/endTex");
		ultraEffect = this.Find<UIEffectDisplay>("rightBottom/mainRate/bg/mainRffect");

		killInfoBg = this.Find<UISprite>("top/killInfoBg");
		killEffect = this.Find<UIEffectDisplay>("killInfoBg/killEffect");
		killLeft = this.Find<UISprite>("top/killInfoBg/left");
		killRight = this.Find<UISprite>("top/killInfoBg/right");
		killText = this.Find<UILabel>("top/killInfoBg/text");
		killLeftName = this.Find<UILabel>("top/killInfoBg/left/lname");
		killRightName = this.Find<UILabel>("top/killInfoBg/right/rname");
		killInfoBg.gameObject.SetActive(false);


		flyIcon = this.Find<UISprite>("top/flyIcon");
		flyIconOriginal = flyIcon.transform.localPosition;
		flyIcon.gameObject.SetActive(false);
		yourTurnTipBg = this.Find<UISprite>("top/isYourTurn/value/Sprite");
		yourTurnTipBgAtlasAnimation = yourTurnTipBg.gameObject.AddMissingComponent<UISpriteAtlasAnimation>();
		List<string> yourTurnTipBgSpriteNameList = new List<string>();
		// Builds 15 frame names, shuchu_00000 to shuchu_00014; the two branches keep the number
		// padded to five digits.
		for(int i = 0 ;i<15;i++)
		{
			if(i<10)
			{
				yourTurnTipBgSpriteNameList.Add("shuchu_0000" + i);
			}
			else 
			{
				yourTurnTipBgSpriteNameList.Add("shuchu_000" + i);

			}
		}
		yourTurnTipBgAtlasAnimation.SetSpriteList(yourTurnTipBgSpriteNameList);
		yourTurnTipBgAtlasAnimation.speed = 3;
		yourTurnTipBgAtlasAnimation.Play();
		
		yourTurnTip = this.Find<UISprite>("top/isYourTurn/value");
		yourTurnTip.gameObject.SetActive(true);
		yourTurnTP = yourTurnTip.GetComponent<TweenPosition>();
		yourTurnTP.ResetToBeginning();
		yourTurnTA = yourTurnTip.GetComponent<TweenAlpha>();
		yourTurnTA.ResetToBeginning();


		yourTurnEffect = this.Find<UIEffectDisplay>("top/isYourTurn/yourTurnEffect");

		autoTip = this.Find<UISprite>("top/isYourTurn/autoTip");

		count1 = this.Find<UISprite>("top/isYourTurn/countBg/count1");
		// The countdown digits stay blank until UpdateMyTurnCount assigns their sprites.
		count1.spriteName = "";
		count0 = this.Find<UISprite>("top/isYourTurn/countBg/count0");
		count0TS = this.Find<TweenScale>("top/isYourTurn/countBg");
		count0TS.ResetToBeginning();
		count0TS.enabled = false;
		count0.spriteName = "";


		// Ten stacked labels, warning0 to warning9, that SetWarnings scrolls. SetWarnings and
		// ClearWarnings go by this list's count, so the number of lines follows this loop.
		for(int i = 0 ; i < 10 ; i++)
		{
			warnings.Add(this.Find<UILabel>("warnings/warning" + i));
		}

		back = transform.Find("back").GetComponent<UISprite>();
		back.gameObject.SetActive(false);
		
		from = transform.Find("back/from").GetComponent<UISprite>();
		fixedPosition = transform.Find("back/fixedPosition").gameObject;

		originalLocalPosition = from.transform.localPosition;


		skill1 = this.Find<UISprite>("btns/skill1");
		skill2 = this.Find<UISprite>("btns/skill2");
		skill3 = this.Find<UISprite>("btns/skill3");

		skill1Name = this.Find<UILabel>("btns/skill1/name");
		skill2Name = this.Find<UILabel>("btns/skill2/name");
		skill3Name = this.Find<UILabel>("btns/skill3/name");
		
		skill1.gameObject.SetActive(false);

		skill2.gameObject.SetActive(false);
		skill2Name.text = "散弹技能";

		skill3.gameObject.SetActive(false);
		skill3Name.text = "连发技能";

        left = this.Find<UISprite>("controls/left");
		left.gameObject.SetActive(false);

		right = this.Find<UISprite>("controls/right");
		right.gameObject.SetActive(false);
		
		windFlag = this.Find<UISprite>("top/wind");
		windTs = windFlag.GetComponent<TweenScale>();
		windTs.ResetToBeginning();
		windLabel = this.Find<UILabel>("top/wind/value");
		windPic = this.Find<UISprite>("top/wind/valuePic");

		leftTopBtn = Find("leftTop/btns");
		
		skipBtn = this.Find<UISprite>("leftTop/btns/skip");
		optBtn = this.Find<UISprite>("rightTop/btns/opt");
		optBtn.gameObject.SetActive(false);
		cupValue = this.Find<UILabel>("rightTop/btns/cup/Label");
		cupValue.text = "X0";
		cupBtn = this.Find<UISprite>("rightTop/btns/cup");
		cupBtn.spriteName = "";

        fixedFlyEnd = new GameObject();
        fixedFlyEnd.transform.parent = top.transform;
		// Setting the world position after parenting converts the cup's location into top's local
		// space for DoFlyScript.
		fixedFlyEnd.transform.position = cupBtn.transform.position;

		autoBtn = this.Find<UISprite>("leftTop/btns/auto");
		autoValue = this.Find<UILabel>("leftTop/btns/auto/Label");

        IconUtils.LoadItemIcon(cupBtn, 8);


        // These values are read before ShowSkillsAndItems edits the tweens. ShowSkillsAndItems
        // treats the 'from' values as the shown positions and the 'to' values as the hidden ones.
        rightBottomLeftBtnsTP   = this.Find<TweenPosition>("rightBottom/leftBtns");
        lbfrom = rightBottomLeftBtnsTP.from;
		lbto = rightBottomLeftBtnsTP.to;

        rightBottomTopBtnsTP    = this.Find<TweenPosition>("rightBottom/topBtns");
        tbfrom = rightBottomTopBtnsTP.from;
		tbto = rightBottomTopBtnsTP.to;

        mainRateTP              = this.Find<TweenPosition>("rightBottom/mainRate");
        mrfrom = mainRateTP.from;
		mrto = mainRateTP.to;

		flyBtn = this.Find<UISprite>("rightBottom/leftBtns/fly");
		ultraBtn = this.Find<UISprite>("rightBottom/mainRate/bg");
		ultraFrom = this.Find<UISprite>("rightBottom/mainRate/bg/from");

		rightBottom = Find("rightBottom");
		rightBottomleftBtns = Find("rightBottom/leftBtns");
		rightBottomtopBtns = Find("rightBottom/topBtns");
		rightBottommp = Find("rightBottom/leftBtns/mp");
		rightBottomhp = Find("rightBottom/leftBtns/hp");

		ultraValue = this.Find<UILabel>("rightBottom/mainRate/bg/Label");

		hpBar = this.Find<UISprite>("rightBottom/leftBtns/hp/content");
		hpValue = this.Find<UILabel>("rightBottom/leftBtns/hp/value");

		strengthBar = this.Find<UISprite>("rightBottom/leftBtns/mp/content");
		strengthValue = this.Find<UILabel>("rightBottom/leftBtns/mp/value");


		progresser = Find("leftTop/progresser");
		upOri = Find("leftTop/progresser/upOri");
		upOri.SetActive(false);
		downOri = Find("leftTop/progresser/downOri");
		downOri.SetActive(false);

		windEffect = this.Find<UIEffectDisplay>("effect");
		windFlag.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called on killnum updates. Shows one less than my kill count, never below zero: 3 kills
	/// display X2 until the crown flight lands and UpdateMyKillNum shows X3.
	/// </summary>
	private void UpdateMyKillLast()
	{
		int killNum = model.GetMyKillNum()-1;
		if(killNum<0)killNum = 0;
		cupValue.text = "X" + killNum;
	}

	private void UpdateMyKillNum()
	{
		int killNum = model.GetMyKillNum();
		cupValue.text = "X" + killNum;
	}
	
	/// <summary>
	/// Binds four normal-skill views (leftBtns/btn1 to btn4) and four item-skill views
	/// (topBtns/btn1 to btn4). The lists are cleared first so repeated DoShow calls do not
	/// duplicate entries. AddMissingComponent reuses an existing BattleSkillView instead of adding
	/// another.
	/// </summary>
	private void InitBattleSkills()
	{
		normalSkills.Clear();
		for(int i = 1 ; i < 5 ; i++)
		{
			GameObject go = Find("leftBtns/btn" + i);
			BattleSkillView skill = go.AddMissingComponent<BattleSkillView>();
			skill.Setup(model, mGuideModel);
			normalSkills.Add(skill);
		}

		itemSkills.Clear();
		for(int i = 1 ; i < 5 ; i++)
		{
			GameObject go = Find("topBtns/btn" + i);
			BattleSkillView skill = go.AddMissingComponent<BattleSkillView>();
			skill.Setup(model, mGuideModel);
			itemSkills.Add(skill);
		}
	}
	
	/// <summary>
	/// Refreshes the fly button sprite and fills the skill slots. In battleSystem 3 nothing changes
	/// until the guide model allows skill updates. The event argument is never read, so callers may
	/// pass null.
	/// </summary>
	private void UpdateBattleSkills(Interface.Base.IEvent e)
	{
        if (model.battleSystem == 3 && mGuideModel.AllowBattleUpdateSkills == false)
        {

        }
        else 
        {
            // The fly sprite rules apply in order, each later one overriding the earlier. The
            // default is button_yidong. It becomes button_yidong1 if my action points divided by
            // 1000 are below the skill's act cost, if either cooldown is positive, or if a
            // different normal skill is selected. It becomes button_yidong2 if this fly skill is
            // the one selected, even while on cooldown. For example, cur_act 2500 against act 3
            // gives 2.5 < 3, so yidong1.
            flyBtn.spriteName = "button_yidong";
            List<fight_skill> fight_skills = model.GetBattleSkillByType(BattleConst.BattleSkillType.fly);
            if (fight_skills.Count > 0)
            {
                SkillDataTemplate temp = TemplateManager.inst.GetTemplate<SkillDataTemplate>(fight_skills[0].skill_id);
                if (temp != null)
                {
                    fight_object fo = model.GetFightObj(model.GetMyFightObjId());
                    if (fo != null)
                    {
                        if ((fo.cur_act / 1000f) < temp.act)
                        {
                            flyBtn.spriteName = "button_yidong1";
                        }
                    }
                }
                int cd = Mathf.Max(fight_skills[0].pre_cd, fight_skills[0].round_cd);
                if (cd > 0)
                {
                    flyBtn.spriteName = "button_yidong1";
                }
                if (model.currentMySelectNormalSkillId != 0)
                {
                    if (fight_skills[0].skill_id != model.currentMySelectNormalSkillId)
                    {
                        flyBtn.spriteName = "button_yidong1";
                    }
                    else
                    {
                        flyBtn.spriteName = "button_yidong2";
                    }
                }

            }

            // Skills are sorted by slot ascending and assigned to the views in order; views past
            // the end of the data get null. With two normal skills in slots 3 and 1, view 0 shows
            // slot 1, view 1 shows slot 3, and views 2 and 3 are cleared.
            List<fight_skill> normalSkillDatas = model.GetBattleSkillByType(BattleConst.BattleSkillType.normal);
            normalSkillDatas.Sort(delegate(fight_skill x, fight_skill y)
            {
                if (x.slot > y.slot)
                {
                    return 1;
                }
                else if (x.slot < y.slot)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });

            for (int i = 0; i < normalSkills.Count; i++)
            {
                if (normalSkillDatas.Count > i)
                {
                    normalSkills[i].UpdateSkillInfo(normalSkillDatas[i]);
                }
                else
                {
                    normalSkills[i].UpdateSkillInfo(null);
                }
            }

            // Item skills follow the same slot ordering and null-filling as the normal skills.
            List<fight_skill> itemSkillDatas = model.GetBattleSkillByType(BattleConst.BattleSkillType.item);
            itemSkillDatas.Sort(delegate(fight_skill x, fight_skill y)
            {
                if (x.slot > y.slot)
                {
                    return 1;
                }
                else if (x.slot < y.slot)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });


            for (int i = 0; i < itemSkills.Count; i++)
            {
                if (itemSkillDatas.Count > i)
                {
                    itemSkills[i].UpdateSkillInfo(itemSkillDatas[i]);
                }
                else
                {
                    itemSkills[i].UpdateSkillInfo(null);
                }
            }
        }
	}

    //!!!PlayWindEffect can only be called by the self player else the other will have the wind effect all the time
    public void PlayWindEffect()
    {
        if (windEffect != null && windEffect.isPlaying == false)//在播动画，就不播了
        {
            DebugUtil.LogWarning("PlayWindEffect 11058");
            windEffect.PlayEffect(11058, new Vector3(0f, 0f, 1.35f));
        }
    }

    //!!!RemoveWindEffect can only be called by the self player
    public void RemoveWindEffect()
    {
        if (windEffect != null)
        {
            DebugUtil.LogWarning("DestroyEffect 11058");
            windEffect.DestroyEffect();
        }
    }

    //!!!ChangeWindEffectDir can only be called by the self player
    public void ChangeWindEffectDir(int dir)
    {
        if (windEffect != null)
        {
            // The angle is SELF_BAR_LENGTH times dir, so dir 0 gives a Y rotation of 0 and dir 1
            // gives 180.
            windEffect.transform.localEulerAngles = new Vector3(0f, SELF_BAR_LENGTH * dir, 0f);
        }
    }

    /// <summary>
    /// Draws the wind indicator from model.windPower: the sign picks the direction and the absolute
    /// value is shown. For example, -4 turns the effect 180 degrees, flips the flag horizontally,
    /// and shows "4" with sprite word_4. A value of 12 shows "12" in the label but word_0 in the
    /// picture. In battleSystem 3 the flag is hidden and the effect is skipped.
    /// </summary>
    private void UpdateWindPower(Interface.Base.IEvent e)
	{
		if(model.battleSystem == 3)
		{
			windFlag.gameObject.SetActive(false);
		}
		else 
		{
            PlayWindEffect();
			if(model.windPower >= 0)
			{
				ChangeWindEffectDir(0);
				windFlag.flip = UIBasicSprite.Flip.Nothing;
			}
			else 
			{
				ChangeWindEffectDir(1);
				windFlag.flip = UIBasicSprite.Flip.Horizontally;
			}
			int absWind = Mathf.Abs(model.windPower);


			// The flag pulses only when there is wind and it is my turn.
			if(absWind != 0 && model.IsMyTurn())
			{
				windTs.ResetToBeginning();
				windTs.Play();
			}

			windLabel.text = absWind.ToString();
			windPic.spriteName = GetNumberByNumber(absWind);
		}
	}

	/// <summary>
	/// Fury ratio of my fight object, or 0 when the object is not found.
	/// </summary>
	private void UpdateMainPower()
	{
		float p = 0;
		fight_object fo = model.GetFightObj(model.GetMyFightObjId());
		if(fo != null)
		{
			DebugUtil.Log("怒气值" + fo.cur_fury + "/" + fo.total_fury);
			p =  fo.cur_fury / (float)fo.total_fury;
		}
		SetMainPower(p);
	}
	/// <summary>
	/// The percent is rounded up. 45/60 shows 75%, and a ratio of 0.991 already shows 100 and
	/// starts the full-fury effect. The fill itself uses the unrounded ratio.
	/// </summary>
	private void SetMainPower(float percent)
	{
		int cur = Mathf.CeilToInt(percent * 100);
		ShowMainPowerEffect(cur >= 100);
        ultraValue.text = cur + "%";
		ultraFrom.fillAmount = percent;
	}

	private void ShowMainPowerEffect(bool flag)
	{
		if(flag)
		{
            ultraEffect.PlayEffect(11062, new Vector3(0f, 0f, 0.5f));
		}
		else 
		{
			ultraEffect.DestroyEffect();
		}
	}

	/// <summary>
	/// The bar width is floor(180 * hp ratio), so 350/1000 gives 63. A zero width hides the bar.
	/// With no fight object the bar hides and the label keeps its old text.
	/// </summary>
	private void UpdateMainHp()
	{
		float p = 0;
		fight_object fo = model.GetFightObj(model.GetMyFightObjId());
		if(fo != null)
		{
			p = fo.cur_hp / (float)fo.total_hp;
			hpValue.text = fo.cur_hp + "/" + fo.total_hp;
		}
		int length = Mathf.FloorToInt(SELF_BAR_LENGTH * p);
		hpBar.width = length;
		hpBar.gameObject.SetActive(length > 0);
	}



    /// <summary>
    /// Strength is measured against a fixed maximum of 100, so 40 gives floor(180 * 0.4) = 72.
    /// </summary>
    private void UpdateMainStrength()
    {
        float p = 0;
        fight_object fo = model.GetFightObj(model.GetMyFightObjId());
        if (fo != null)
        {
            p = fo.strength / 100f;
			strengthValue.text = fo.strength + "/100";
        }
        int length = Mathf.FloorToInt(SELF_BAR_LENGTH * p);
        strengthBar.width = length;
        strengthBar.gameObject.SetActive(length > 0);
    }

	/// <summary>
	/// The event data is an object array holding the changed field and the fight object id. Fury,
	/// hp and strength are redrawn only when the object is mine. A motion change moves that
	/// object's timeline marker whoever owns it, and also refreshes the skills when it is mine,
	/// since the fly button depends on my action points.
	/// </summary>
	private void UpdateBattleObject(Interface.Base.IEvent e)
	{
		object[] d = (object[])e.eventData;
		
		BattleConst.BattleUpdateObjectField field = (BattleConst.BattleUpdateObjectField)d[0];
		int objId = (int)d[1];
		if(model.IsMyFightObj(objId) && field == BattleConst.BattleUpdateObjectField.fury)
		{
			UpdateMainPower();
		}
		if(model.IsMyFightObj(objId) && field == BattleConst.BattleUpdateObjectField.hp)
		{
			UpdateMainHp();
		}
		if (model.IsMyFightObj(objId) && field == BattleConst.BattleUpdateObjectField.strength)
        {
            UpdateMainStrength();
        }
		if(field == BattleConst.BattleUpdateObjectField.motion)
		{
			UpdateMotionsPosition(objId);

            if (objId == model.GetMyFightObjId())
                UpdateBattleSkills(null);
        }

		//更新本回合是否已杀死对方
		if(field == BattleConst.BattleUpdateObjectField.killnum)
		{
			UpdateMyKillLast();
		}
	}

	private void OnAddPlayers(Interface.Base.IEvent e)
	{
		AddBattleMotions();
	}

	/// <summary>
	/// Hidden in battleSystem 3 and shown otherwise.
	/// </summary>
	private void UpdateOptBtn()
	{
		if(model.battleSystem == 3)
		{
			optBtn.gameObject.SetActive(false);
		}
		else 
		{
			optBtn.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The wind flag follows the same rule. UpdateWindPower can also hide it in battleSystem 3 but
	/// never shows it.
	/// </summary>
	private void UpdateWindFlag()
	{
		if(model.battleSystem == 3)
		{
			windFlag.gameObject.SetActive(false);
		}
		else 
		{
			windFlag.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// In battleSystem 1, shows the wind guide at most three times per player id, counted in
	/// PlayerPrefs. A stored 2 becomes 3 and opens the guide; a stored 3 opens nothing.
	/// </summary>
	private void UpdateWindGuide()
	{
		if(model.battleSystem == 1)
		{
			int times = PlayerPrefs.GetInt(SelfPlayer.inst.id + "CupGuideTimes", 0);
			if(times < 3)
			{
				times++;
                PlayerPrefs.SetInt(SelfPlayer.inst.id + "CupGuideTimes", times);
				mGuideModel.DispatchEvent(new CustomEvent(GuideModel.EVENT_OPEN_WIND_GUIDE_VIEW, windFlag.gameObject));
			}
		}
	}

	/// <summary>
	/// Handler for the players-initialized event. It sets the mode-dependent buttons, then redraws
	/// the counters, the bars and the whole timeline.
	/// </summary>
	private void InitBattleObject(Interface.Base.IEvent e)
	{
		UpdateOptBtn();
		UpdateWindFlag();
		UpdateWindGuide();

		UpdateMyKillNum();
		UpdateMainPower();
		UpdateMainHp();
		UpdateMainStrength();
		InitBattleMotions();
	}

	/// <summary>
	/// Adds timeline markers only for alive objects not already tracked in either team, so existing
	/// markers keep their state. Objects in my room go to upTeam, cloned from upOri. The others go
	/// to downTeam, cloned from downOri with the flag set to true. Each new object is reported to
	/// the guide model and placed at its current action value.
	/// </summary>
	private void AddBattleMotions()
	{
		Dictionary<int, fight_object> battleObject = model.GetAliveBattleObjectDict();
		foreach(KeyValuePair<int, fight_object> kvp in battleObject)
		{
			if(!upTeam.ContainsKey(kvp.Key) && !downTeam.ContainsKey(kvp.Key))
			{
				if(kvp.Value.room_id == model.myRoomId)
				{
					upTeam[kvp.Key] = GameUITools.AddNewChild<BattleMotionView>(progresser, upOri);
					upTeam[kvp.Key].name = "upOri" + kvp.Value.obj_id;
					upTeam[kvp.Key].Setup(kvp.Value.name, false, kvp.Value.model_list);
					upTeam[kvp.Key].UpdateAct(0);
				}
				else 
				{
					downTeam[kvp.Key] = GameUITools.AddNewChild<BattleMotionView>(progresser, downOri);
					downTeam[kvp.Key].name = "downOri" + kvp.Value.obj_id;
					downTeam[kvp.Key].Setup(kvp.Value.name, true, kvp.Value.model_list);
					downTeam[kvp.Key].UpdateAct(0);
				}

				mGuideModel.DispatchEvent(new CustomEvent(GuideModel.EVENT_CHECK_BATTLE_REFRESH_MONSTER, kvp.Value.unique_id));
				UpdateMotionsPosition(kvp.Key);
			}

		}
	}

	/// <summary>
	/// Destroys all markers and rebuilds them from the alive objects, without the guide
	/// notification that AddBattleMotions sends.
	/// </summary>
	private void InitBattleMotions()
	{
		RemoveBattleMotions();
		Dictionary<int, fight_object> battleObject = model.GetAliveBattleObjectDict();
        foreach (KeyValuePair<int, fight_object> kvp in battleObject)
        {
			if(kvp.Value.room_id == model.myRoomId)
			{
				upTeam[kvp.Key] = GameUITools.AddNewChild<BattleMotionView>(progresser, upOri);
				upTeam[kvp.Key].name = "upOri" + kvp.Value.obj_id;
				upTeam[kvp.Key].Setup(kvp.Value.name, false, kvp.Value.model_list);
				upTeam[kvp.Key].UpdateAct(0);
			}
			else 
			{
				downTeam[kvp.Key] = GameUITools.AddNewChild<BattleMotionView>(progresser, downOri);
				downTeam[kvp.Key].name = "downOri" + kvp.Value.obj_id;
				downTeam[kvp.Key].Setup(kvp.Value.name, true, kvp.Value.model_list);
				downTeam[kvp.Key].UpdateAct(0);
			}
			UpdateMotionsPosition(kvp.Key);
        }
	}

	/// <summary>
	/// Shared by the remove and death events. The id is checked in both teams, and an unknown id is
	/// ignored.
	/// </summary>
	private void OnRemoveMotion(Interface.Base.IEvent e)
	{
		int objId = (int)e.eventData;
		if(upTeam.ContainsKey(objId))
		{
			DestroyUtil.Destroy(upTeam[objId].gameObject);
			upTeam.Remove(objId);
		}
		if(downTeam.ContainsKey(objId))
		{
			DestroyUtil.Destroy(downTeam[objId].gameObject);
			downTeam.Remove(objId);
		}
	}

	/// <summary>
	/// A marker's position is its object's cur_act, falling back to 0 when the model no longer has
	/// the object.
	/// </summary>
	private void UpdateMotionsPosition(int objId)
	{
		int pos = 0;
		fight_object fo = model.GetFightObj(objId);
		if(fo != null)
		{
			pos = fo.cur_act;
		}
		if(upTeam.ContainsKey(objId))
		{
			upTeam[objId].UpdateAct(pos);
		}
		if(downTeam.ContainsKey(objId))
		{
			downTeam[objId].UpdateAct(pos);
		}
	}

	/// <summary>
	/// Markers are destroyed inside the loops but the dictionaries are cleared afterwards, since a
	/// dictionary cannot be modified while it is being enumerated.
	/// </summary>
	private void RemoveBattleMotions()
	{
		foreach(KeyValuePair<int, BattleMotionView> kvp in upTeam)
		{
			DestroyUtil.Destroy(kvp.Value.gameObject);
		}
		upTeam.Clear();
		foreach(KeyValuePair<int, BattleMotionView> kvp in downTeam)
		{
			DestroyUtil.Destroy(kvp.Value.gameObject);
		}
		downTeam.Clear();
	}

	private bool circlePressed = false;

	/// <summary>
	/// Holds ±0.2 from the last left or right press; SendMove sends this value.
	/// </summary>
	float moveDis = 0;
	bool movePressed = false;
	/// <summary>
	/// timeInterval throttles SendTouchMove to roughly once every 0.1 seconds. clockInterval counts
	/// down to the next one-second countdown tick.
	/// </summary>
	float timeInterval = 0f;
	float clockInterval = 0f;

	/// <summary>
	/// Filled with ten labels in Awake; the last index holds the newest warning.
	/// </summary>
	private List<UILabel> warnings = new List<UILabel>();
	private float xVecs = 0;
	private float yVecs = 0;


	private List<BattleSkillView> normalSkills = new List<BattleSkillView>();
	private List<BattleSkillView> itemSkills = new List<BattleSkillView>();

	/// <summary>
	/// Timeline markers keyed by fight object id: upTeam for my room, downTeam for the rest. The
	/// add paths put an id in only one of them.
	/// </summary>
	private Dictionary<int, BattleMotionView> upTeam = new Dictionary<int, BattleMotionView>();
	private Dictionary<int, BattleMotionView> downTeam = new Dictionary<int, BattleMotionView>();

	/// <summary>
	/// Both are -999 before any timer is added. Passing them to Timer.Remove lets each new timer
	/// replace the old one.
	/// </summary>
	int showKillInfoTimerId = -999;
	int showCrownTimerId = -999;

	/// <summary>
	/// While model.movingDir is non-zero, sends a move each time more than 0.1 seconds have built
	/// up. The countdown ticks when clockInterval reaches zero and then waits one second.
	/// OnUpdateTypeAndTurn zeroes clockInterval so the next frame redraws at once.
	/// </summary>
	void Update()
	{
		if(model != null && model.movingDir != 0)
		{
			if(timeInterval > 0.1)
			{
				timeInterval = 0f;
				SendTouchMove();
			}
			timeInterval += Time.deltaTime;
		}

		if(clockInterval <= 0)
		{
			clockInterval = 1;
			UpdateMyTurnCount();
		}
		clockInterval -=  Time.deltaTime;

	}

	/// <summary>
	/// Faces 1 for a positive movingDir and 0 for a negative one, matching the right and left
	/// buttons. It then moves 0.2 times movingDir, for example -0.2 when movingDir is -1.
	/// </summary>
	private void SendTouchMove()
	{
		if(model.movingDir > 0)
		{
			MoveFaceTo(1);
		}
		if(model.movingDir < 0)
		{
			MoveFaceTo(0);
		}
		model.ControlMove(0.2f * model.movingDir);
	}

	private void SendMove()
	{
		model.ControlMove(moveDis);
	}

	/// <summary>
	/// In battleSystem 3 the fly button stays hidden until the guide model has counted at least one
	/// guided battle.
	/// </summary>
	private void InitFlyButtonShow()
	{
		if(model.battleSystem == 3 && mGuideModel.GuideBattleTimes < 1)
		{
			flyBtn.gameObject.SetActive(false);
		}
		else flyBtn.gameObject.SetActive(true);
	}


	/// <summary>
	/// Resets the HUD, redraws it from the model, then registers the handlers. Skill views are
	/// bound before the handlers, so skill events find them. The turn and battle-system refreshes
	/// run last, after ResetSkillsAndItems has snapped the panels hidden, so ChangeTurnShow can
	/// slide them in. Nothing happens until a model has been injected.
	/// </summary>
	private void DoShow()
	{
		if(model != null)
		{	
			ResetSkillsAndItems();

			yourTurnTP.ResetToBeginning();
			yourTurnTA.ResetToBeginning();
			RemoveYourTurnEffect();

			InitFlyButtonShow();

            killInfoBg.gameObject.SetActive(false);
			killEffect.DestroyEffect();

			InitBattleSkills();

			ClearWarnings();
			OnUpdateMyAuto(null);
			UpdateWindPower(null);
			UpdateMainPower();
			UpdateMainHp();
			UpdateMainStrength();
			InitBattleMotions();
			RegisterEventHandlers();
			
			OnUpdateTypeAndTurn(null);


			OnChangeBattleSystem(null);
		}
	}

	/// <summary>
	/// Undoes DoShow: the panels are snapped hidden, effects destroyed, warnings cleared and
	/// handlers removed. The pooled crown effect goes back to the resource manager and the field is
	/// cleared, so the next DoFlyAction fetches a new one.
	/// </summary>
	private void DoClose()
	{
		ResetSkillsAndItems();

		yourTurnTP.ResetToBeginning();
		yourTurnTA.ResetToBeginning();
		RemoveYourTurnEffect();

		ShowMainPowerEffect(false);

		killInfoBg.gameObject.SetActive(false);
		killEffect.DestroyEffect();
		RemoveWindEffect();
		ClearWarnings();
		OnUpdateMyAuto(null);
		UnregisterEventHandlers();

		withTexEffect.DestroyEffect();
		endTexEffect.DestroyEffect();
		if(animationEffect != null)
		{
			Manager.Instance.resourceManager.ReturnEffect(CommonEffectTemplate.STEP_EFFECT_JUJIN11040, animationEffect);
		}
		animationEffect = null;
	}

	/// <summary>
	/// For battleType 2, starts a countdown from model.fightLastTime divided by 10000 twice and
	/// shows the digits. Otherwise the countdown is set to 0, so the next tick hides the digits.
	/// Either way clockInterval is zeroed for an immediate redraw, and the turn display then
	/// switches according to IsMyTurn.
	/// </summary>
	private void OnUpdateTypeAndTurn(Interface.Base.IEvent e)
	{
		if(model.battleType == 2)
		{
			myTurnLastTime = model.fightLastTime / 10000f / 10000f;

			clockInterval = 0;
			count1.gameObject.SetActive(true);
			count0.gameObject.SetActive(true);
		}
		else 
		{
			myTurnLastTime = 0;
			clockInterval = 0;
		}

		if(model.IsMyTurn())
		{
			ChangeTurnShow(true);
		}
		else 
		{
			ChangeTurnShow(false);
		}
	}

	/// <summary>
	/// Ticked once a second, it splits the remaining whole seconds into tens and units. 12.4 shows
	/// word_1 at x -15 and word_2 at x 15; below 10 only the units digit shows, at x 0. Under 6
	/// seconds the digits pulse on each tick. One is then subtracted, so 12.4 becomes 11.4. At zero
	/// or below the digits are hidden.
	/// </summary>
	private void UpdateMyTurnCount()
	{
		if(myTurnLastTime > 0)
		{
			int time = Mathf.FloorToInt(myTurnLastTime);
			int shiwei = time / 10;
			int gewei = time % 10;

			if(shiwei == 0)
			{
				count1.spriteName = "";
				count1.transform.localPosition = new Vector3(0, 0, 0);
				count0.transform.localPosition = new Vector3(0, 0, 0);
			}
			else 
			{
				count1.spriteName = GetNumberByNumber(shiwei);

				count1.transform.localPosition = new Vector3(-15, 0, 0);
				count0.transform.localPosition = new Vector3(15, 0, 0);
			}
			count0.spriteName = GetNumberByNumber(gewei);


			count0TS.enabled = false;

			if(myTurnLastTime < 6)
			{
				count0TS.enabled = true;
				count0TS.ResetToBeginning();
				count0TS.PlayForward();
			}

			myTurnLastTime--;
		}
		else     
		{	
			count1.gameObject.SetActive(false);
			count0.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The your-turn banner plays only at the start of my turn, but the panels slide in or out
	/// either way. In battleSystem 3 the countdown digits are hidden.
	/// </summary>
	private void ChangeTurnShow(bool flag)
	{
		if(flag)
		{	
			yourTurnTP.ResetToBeginning();
			yourTurnTP.PlayForward();
			yourTurnTA.ResetToBeginning();
			yourTurnTA.PlayForward();
		}

		if(model.battleSystem == 3)
		{
			count1.gameObject.SetActive(false);
			count0.gameObject.SetActive(false);
		}
		ShowSkillsAndItems(flag);		
	}

	/// <summary>
	/// Snaps the three panels to their hidden 'to' positions with the tweens disabled, so the next
	/// ShowSkillsAndItems starts from a known place.
	/// </summary>
	private void ResetSkillsAndItems()
	{
        rightBottomLeftBtnsTP.enabled = false;
		rightBottomLeftBtnsTP.transform.localPosition = lbto;

        rightBottomTopBtnsTP.enabled = false;
		rightBottomTopBtnsTP.transform.localPosition = tbto;

        mainRateTP.enabled = false;
        mainRateTP.transform.localPosition = mrto;
	}

	/// <summary>
	/// Slides the panels from wherever they are now. Showing plays in reverse, from the current
	/// value back to the stored shown position. Hiding plays forward, from the current value to the
	/// stored hidden one. Starting from the live value lets a slide reverse midway without a jump.
	/// </summary>
	private void ShowSkillsAndItems(bool flag)
	{
        rightBottomLeftBtnsTP.enabled = true;
        rightBottomTopBtnsTP.enabled = true;
        mainRateTP.enabled = true;
		if(flag)
		{
            rightBottomLeftBtnsTP.from = lbfrom;
            rightBottomLeftBtnsTP.to = rightBottomLeftBtnsTP.value;
            rightBottomLeftBtnsTP.PlayReverse();
			
            rightBottomTopBtnsTP.from = tbfrom;
            rightBottomTopBtnsTP.to = rightBottomTopBtnsTP.value;
            rightBottomTopBtnsTP.PlayReverse();
			
            mainRateTP.from = mrfrom;
            mainRateTP.to = mainRateTP.value;
            mainRateTP.PlayReverse();
            // In battleSystem 3, the guide's round-begin limit blocks input while the panels slide
            // in. When mainRate finishes, the limit is lifted and EVENT_BATTLE_UI_READY is sent.
            // Clearing onFinished first keeps only one callback.
            if (model.battleSystem == 3)
            {
                mainRateTP.onFinished.Clear();
                mGuideModel.GuideRoundBeginLimit = true;
                mainRateTP.SetOnFinished(delegate
                    {
                        mGuideModel.GuideRoundBeginLimit = false;
                        mGuideModel.DispatchEvent(new CustomEvent(GuideModel.EVENT_BATTLE_UI_READY, null));
                    });   
            }
		}
		else 
		{
            rightBottomLeftBtnsTP.from = rightBottomLeftBtnsTP.value;
            rightBottomLeftBtnsTP.to = lbto;
            rightBottomLeftBtnsTP.PlayForward();
			
            rightBottomTopBtnsTP.from = rightBottomTopBtnsTP.value;
            rightBottomTopBtnsTP.to = tbto;
            rightBottomTopBtnsTP.PlayForward();
			
            mainRateTP.from = mainRateTP.value;
            mainRateTP.to = mrto;
            mainRateTP.PlayForward();
            // Hiding sets the limit and drops any pending ready callback, so a slide-in cut short
            // never lifts the limit.
            if (model.battleSystem == 3)
            {
                mGuideModel.GuideRoundBeginLimit = true;
                mainRateTP.onFinished.Clear();
            }
		}
	}
	
	/// <summary>
	/// battleType 1 plays the battle-start effect after a second; battleType 2 moves the camera to
	/// the acting object.
	/// </summary>
	private void OnBattleTypeChange(Interface.Base.IEvent e) 
	{
		if(model.battleType == 1)
		{
			OnBattleStart();
		}
		else if(model.battleType == 2)
		{
            model.BattleCameraAutoMoveToObject(model.fightObjId);
		}
	}

	private void OnBattleWarnings(Interface.Base.IEvent e)
	{
		string w = (string)e.eventData;
		SetWarnings(w);
	}

	/// <summary>
	/// Scrolls the warnings up one line: each label takes the next label's text and the last one
	/// gets w, so the oldest message, in warning0, is dropped.
	/// </summary>
	public void SetWarnings(string w)
	{
		for(int i = 0 ; i < warnings.Count ; i++)
		{
			if(i + 1 >= warnings.Count)
			{
				warnings[i].text = w;
				continue;
			}

			warnings[i].text = warnings[i + 1].text;
		}
	}

	private void ClearWarnings()
	{
		for(int i = 0 ; i < warnings.Count ; i++)
		{
			warnings[i].text = "";
		}
	}

	/// <summary>
	/// Each listener added here has a matching removal in UnregisterEventHandlers, which DoClose
	/// calls. UpdateBattleSkills and OnRemoveMotion each serve two events.
	/// </summary>
	private void RegisterEventHandlers()
	{
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_BATTLE_TYPE_CHANGE, OnBattleTypeChange);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_ADD_WARNINGS, OnBattleWarnings);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_WIND_POWER, UpdateWindPower);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_SKILL_INFOS, UpdateBattleSkills);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_SELECT_CURRENT_NORMAL_SKILL, UpdateBattleSkills);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, UpdateBattleObject);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_INIT_PLAYERS, InitBattleObject);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_ADD_PLAYERS, OnAddPlayers);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_REMOVE_PLAYER, OnRemoveMotion);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_DEAD_PLAYER, OnRemoveMotion);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN, OnUpdateTypeAndTurn);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_KILL_INFO_WARNING, OnShowKillInfos);

		model.AddEventListener(BattleModelEvent.EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM, OnHideRightBottom);
		model.AddEventListener(BattleModelEvent.EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM, OnShowRightBottom);

        model.AddEventListener(BattleModelEvent.EVNET_BATTLE_SYSTEM_CHANGE, OnChangeBattleSystem);
		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_SELF_PLAYER_DIE, OnSelfPlayerDie);

		model.AddEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_MY_AUTO, OnUpdateMyAuto);
		
	}



	private void UnregisterEventHandlers()
	{
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_BATTLE_TYPE_CHANGE, OnBattleTypeChange);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_ADD_WARNINGS, OnBattleWarnings);
		
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_WIND_POWER, UpdateWindPower);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_SKILL_INFOS, UpdateBattleSkills);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_SELECT_CURRENT_NORMAL_SKILL, UpdateBattleSkills);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_OBJECT, UpdateBattleObject);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_INIT_PLAYERS, InitBattleObject);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_ADD_PLAYERS, OnAddPlayers);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_REMOVE_PLAYER, OnRemoveMotion);

		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_DEAD_PLAYER, OnRemoveMotion);

		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_BATTLE_TYPE_AND_TURN, OnUpdateTypeAndTurn);

		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_KILL_INFO_WARNING, OnShowKillInfos);
		model.RemoveEventListener(BattleModelEvent.EVENT_GUIDE_TALK_HIDE_RIGHT_BOTTOM, OnHideRightBottom);
		model.RemoveEventListener(BattleModelEvent.EVENT_GUIDE_TALK_SHOW_RIGHT_BOTTOM, OnShowRightBottom);

        model.RemoveEventListener(BattleModelEvent.EVNET_BATTLE_SYSTEM_CHANGE, OnChangeBattleSystem);
		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_SELF_PLAYER_DIE, OnSelfPlayerDie);

		model.RemoveEventListener(BattleModelEvent.EVENT_BATTLE_UPDATE_MY_AUTO, OnUpdateMyAuto);
	
	}

	public override void InjectModel(Interface.Base.IModel modelI)
	{
		model = modelI as BattleModel;
	}

	/// <summary>
	/// The order matters: InjectOtherModels reads index 0 as the ChatModel and index 1 as the
	/// GuideModel.
	/// </summary>
	public override int[] OtherModelId 
    {
        get
        {
            return new int[] { 7, 2 };
        }
    }

    /// <summary>
    /// If the view is already showing, DoShow runs now, because it needs the guide model. Touch
    /// handlers are assigned with '=', so repeated injections replace them rather than stacking
    /// them.
    /// </summary>
    public override void InjectOtherModels(List<Interface.Base.IModel> modelsI)
	{
		mChatModel = modelsI[0] as ChatModel;
	
	    mGuideModel = modelsI[1] as GuideModel;
		if(isShowing)
		{
			DoShow();
		}
		InitTouchEvents();	
	}

    float myTurnLastTime = 0;
	/// <summary>
	/// Runs the base first, then shows or tears down according to isShowing.
	/// </summary>
	protected override void ToShow()
	{
		base.ToShow();
		
		if(isShowing)
		{
			DoShow();
		}
		else 
		{
			DoClose();
		}
	}

	/// <summary>
	/// Removes effects and listeners before the base dispose.
	/// </summary>
	public override void Dispose()
	{		
		DoClose();

		base.Dispose();
	}
	private void InitTouchEvents()
	{
		UIEventListener.Get(skill1.gameObject).onClick = OnClickSkill1;
		UIEventListener.Get(skill2.gameObject).onClick = OnClickSkill2;
		UIEventListener.Get(skill3.gameObject).onClick = OnClickSkill3;
		
        UIEventListener.Get(left.gameObject).onPress = OnPressLeft;
        UIEventListener.Get(right.gameObject).onPress = OnPressRight;

		UIEventListener.Get(skipBtn.gameObject).onClick = OnClickSkipBtn;
		
		UIEventListener.Get(autoBtn.gameObject).onClick = OnClickAutoBtn;

		UIEventListener.Get(optBtn.gameObject).onClick = OnClickOptBtn;
		UIEventListener.Get(flyBtn.gameObject).onClick = OnClickFlyBtn;
		UIEventListener.Get(ultraBtn.gameObject).onClick = OnClickUltraBtn;

	}

	/// <summary>
	/// In battleSystem 3 the click is refused with a guide prompt in four cases. These are: the
	/// guide blocks input; a guide step is running but not stable; the current step targets another
	/// object, matched by name substring; or it targets this button while the guide is not visible.
	/// Otherwise the first fly skill, if there is one, is selected.
	/// </summary>
	private void OnClickFlyBtn(GameObject go)
	{

		if(model.battleSystem == 3)
		{
            if (mGuideModel.GuidingUsingSkillBlockVisible || mGuideModel.GuidingGetSkill || mGuideModel.GuideRoundBeginLimit)
			{
				GameUITools.ShowMsg("要按指引进行操作哦！", false);
				return;
			}
			if(mGuideModel.GetGuideId() != -1 && !mGuideModel.GuideStable)
			{
				GameUITools.ShowMsg("要按指引进行操作哦！", false);
				return;
			}
			GuideSystemTemplate temp = TemplateManager.inst.GetTemplate<GuideSystemTemplate>(mGuideModel.GetGuideId());
			if(temp != null && !temp.target_name.Contains(go.name))
			{
				GameUITools.ShowMsg("要按指引进行操作哦！", false);
				return;
			}
			if(temp != null && temp.target_name.Contains(go.name) && !mGuideModel.GuideVisible)
			{
				GameUITools.ShowMsg("要按指引进行操作哦！", false);
				return;
			}
		}

		DebugUtil.Log("fly");

		List<fight_skill> skills = model.GetBattleSkillByType(BattleConst.BattleSkillType.fly);
		if(skills.Count > 0)
		{
			model.SelectSkill(skills[0].skill_id);
		}
	}

	/// <summary>
	/// Selects the first ultra skill, if any, without the guide checks the fly button makes.
	/// </summary>
	private void OnClickUltraBtn(GameObject go)
	{
		DebugUtil.Log("ultra");
		List<fight_skill> skills = model.GetBattleSkillByType(BattleConst.BattleSkillType.ultra);
		if(skills.Count > 0)
		{
			model.SelectSkill(skills[0].skill_id);
		}
	}

	private void OnClickOptBtn(GameObject go)
	{
		DebugUtil.Log("option");
		model.SendQuitBattle();
	}

	private void OnClickAutoBtn(GameObject go)
	{
        
		DebugUtil.Log("auto");
		model.SendMyAuto();
	}

	private void OnClickSkipBtn(GameObject go)
	{
		DebugUtil.Log("pass");
		model.SendPass();
	}

	/// <summary>
	/// Sends the facing only in battleType 2 while the acting object is mine: 0 for left, 1 for
	/// right.
	/// </summary>
	private void MoveFaceTo(int dir)
	{
        if (model.battleType == 2 && model.IsMyFightObj(model.fightObjId))
		{
			model.SendFaceTo(dir);
		}
	}

	/// <summary>
	/// Runs on both press and release, so each tap sends two 0.2 steps to the left. Continuous
	/// movement is sent from Update while model.movingDir is non-zero.
	/// </summary>
	private void OnPressLeft(GameObject go, bool delta)
	{
		DebugUtil.Log("press left");
		movePressed = delta;
		moveDis = -0.2f;
		SendMove();
		MoveFaceTo(0);
	}

	private void OnPressRight(GameObject go, bool delta)
	{
		DebugUtil.Log("press right");
		movePressed = delta;
		moveDis = 0.2f;
		SendMove();
		MoveFaceTo(1);
	}

	/// <summary>
	/// Each of the three fixed skill buttons selects a hard-coded skill id.
	/// </summary>
	private void OnClickSkill1(GameObject go)
	{
		DebugUtil.Log("click skill 1");
        model.SelectSkill(200001);
	}

	private void OnClickSkill2(GameObject go)
	{
		DebugUtil.Log("click skill 2");
        model.SelectSkill(100301);
	}

	private void OnClickSkill3(GameObject go)
	{
		DebugUtil.Log("click skill 3");
        model.SelectSkill(100101);
	}

	private void OnBackClick(GameObject go, Vector2 delta)
	{	
	}

	/// <summary>
	/// Pressing marks the battle UI as touched. Releasing snaps the knob home, resets the
	/// trajectory and launches with the current xVecs and yVecs.
	/// </summary>
	private void OnFromPress(GameObject go, bool delta)
	{	
		circlePressed = delta;
		model.isClickBattleUI = circlePressed;
		if(!delta)
		{
			from.transform.localPosition = originalLocalPosition;
			float xx = xVecs;
			float yy = yVecs;
			model.ResetBattleParebola();
			model.SendLaunch(new Vector2(xx, yy));
		}
	}

	private void OnBattleStart()
	{
		Timer.Add(1f, (t1, t2) =>
		{
			if(yourTurnEffect != null)
			{
                yourTurnEffect.PlayEffect(11031, new Vector3(0f, 0f, 2f));
			}
		}, 1);
	}

	private void OnSelfPlayerDie(Interface.Base.IEvent e)
	{
	}

	/// <summary>
	/// Mirrors model.isAuto: the auto sign, the tip, and the button sprite and label switch
	/// together.
	/// </summary>
	private void OnUpdateMyAuto(Interface.Base.IEvent e)
	{
		if(model.isAuto)
		{
			AutoSignUtil.inst.Open(AutoSignType.AutoFight);
			autoTip.gameObject.SetActive(true);
			autoBtn.spriteName = "button_quxiaotuoguan";
			autoValue.text = "取消";
		}
		else 
		{
			AutoSignUtil.inst.Close(AutoSignType.AutoFight);
			autoTip.gameObject.SetActive(false);
			autoBtn.spriteName = "button_tuoguan";
			autoValue.text = "托管";
		}
	}
	
	private void RemoveYourTurnEffect()
	{
		if(yourTurnEffect != null)
		{
			yourTurnEffect.DestroyEffect();
		}
	}
	
    /// <summary>
    /// The leftTop buttons show only in battleSystem 1. The cup follows the config's crown_show;
    /// with no config it keeps its current state.
    /// </summary>
    private void OnChangeBattleSystem(Interface.Base.IEvent e = null)
    {
        leftTopBtn.SetActive(model.battleSystem == 1);
		FightConfigTemplate config = TemplateManager.inst.GetTemplate<FightConfigTemplate>(model.battleSystem);
		if(config != null)
		{
			if(config.crown_show == 0)
			{
				cupBtn.gameObject.SetActive(false);
			}
			else 
			{
				cupBtn.gameObject.SetActive(true);
			}
		}
    }

    /// <summary>
    /// The 'this != null' test uses Unity's overloaded comparison, so a destroyed view is skipped.
    /// Outside battleSystem 3, the chat model is asked to open its prepanel.
    /// </summary>
    public override void NotifyPopInVec()
    {
        if (this != null && isShowing && gameObject.activeInHierarchy && mChatModel != null && model.battleSystem != 3)
        {
            mChatModel.DispatchEvent(new CustomEvent(ChatModel.EVENT_OPEN_PREPANEL_IF_MAINPANEL_CLOSE, (null)));
        }
    }
}
