/*
 * Turns touch input on a battle panel into model calls. Dragging the knob inside the circular pad
 * aims a launch, the left and right buttons send repeated move commands, and three skill buttons
 * select fixed skills. InjectModel stores the model, registers listeners if the panel is already
 * showing, and wires the touch handlers, so the model must be injected before any touch arrives.
 * ToShow and Dispose pair listener registration with removal. While the knob is held, LateUpdate
 * recomputes its offset each frame and pushes a trajectory to the model; releasing it launches
 * with the last aim vector.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class BattleJoyStickView : PopContainer
{
	/// <summary>
	/// Radius, in the knob's local units, that the knob offset is clamped to; it also scales screen
	/// distance into local offset.
	/// </summary>
	public const int DIY_CIRCLE_LEVEL_MAX = 50;
	
	private BattleModel model;
	
    private Vector3 originalLocalPosition;

	private UISprite back;
	private UISprite from;
	private GameObject fixedPosition;
	
	private bool circlePressed = false;
	
	private UISprite skill1;
	
	private UISprite skill2;
	
	private UISprite skill3;
	
	private UILabel skill1Name;
	
	private UILabel skill2Name;
	
	private UILabel skill3Name;
	
	private UISprite left;
	
	private UISprite right;
	
	/// <summary>
	/// Signed step sent with each move command: -0.2 for left, 0.2 for right.
	/// </summary>
	private float moveDis = 0f;
	
	private bool movePressed = false;
	
	/// <summary>
	/// Seconds accumulated since the last repeated move command while a move button is held.
	/// </summary>
	private float timeInterval = 0f;
	
	private List<UILabel> warnings = new List<UILabel>();

	/// <summary>
	/// Last aim vector computed by LateUpdate; read again when the knob is released.
	/// </summary>
	private float xVecs = 0f;
	private float yVecs = 0f;

	private void LateUpdate()
    {
		InputUtil.inst.IsHitUI();

		if(circlePressed && back != null && from != null && fixedPosition != null)
		{
			UICamera.MouseOrTouch touch = UICamera.GetTouch(0);
			Vector3 backPos = UICamera.currentCamera.WorldToScreenPoint(back.transform.position);
			Vector3 fixedPos = UICamera.currentCamera.WorldToScreenPoint(fixedPosition.transform.position);
			
			// Screen-space height from the pad's center to the fixed marker, taken as the pixel
			// length of the full radius.
			float dis = fixedPos.y - backPos.y;
			
			// Scales the touch offset from the pad's center so a touch dis pixels away maps to
			// DIY_CIRCLE_LEVEL_MAX units; e.g. with dis 100, a touch 40 px to the right gives x =
			// 50*40/100 = 20.
			from.transform.localPosition = new Vector3((DIY_CIRCLE_LEVEL_MAX*(touch.pos.x - backPos.x))/dis, (DIY_CIRCLE_LEVEL_MAX*(touch.pos.y - backPos.y))/dis, 0f);
			float transDis = Mathf.Sqrt(Mathf.Pow(from.transform.localPosition.x, 2) + Mathf.Pow(from.transform.localPosition.y, 2));
			
			// Beyond the radius the offset is rescaled to length 50 in the same direction; e.g.
			// (60, 80) has length 100 and becomes (30, 40).
			if(transDis > DIY_CIRCLE_LEVEL_MAX)
			{
				
				from.transform.localPosition = new Vector3((DIY_CIRCLE_LEVEL_MAX*from.transform.localPosition.x)/transDis, (DIY_CIRCLE_LEVEL_MAX*from.transform.localPosition.y)/transDis, 0f);
			}

			// Aim points opposite the drag at a fifth of the offset, so a full-radius drag gives a
			// vector of length 10.
			xVecs = -from.transform.localPosition.x/5f;
			yVecs = -from.transform.localPosition.y/5f;

			if(model != null)
			{
				model.ChangeBattleParebola(new Vector2(xVecs, yVecs));
				// In PVP only the player whose fight object is active reports facing: 1 when aim x
				// is zero or positive, 0 otherwise.
				if(model.battleType == (int)pb.BATTLE_SEQ_TYPE.BATTLE_SEQ_PVP)
				{
					if(model.IsMyFightObj(model.fightObjId))
					{
						int faceTo = xVecs >= 0 ? 1 : 0;
						model.SendFaceTo(faceTo);
					}
				} 
			}
		}
    }
	
	private void Awake()
	{
		// Expects ten labels named warning0 to warning9; index 0 holds the oldest line.
		for(int i=0; i<10; i++)
		{
			warnings.Add(Find<UILabel>("warnings/warning" + i));
		}
		
		back = transform.Find("back").GetComponent<UISprite>();
		from = transform.Find("back/from").GetComponent<UISprite>();
		fixedPosition = transform.Find("back/fixedPosition").gameObject;
		
		// Rest position the knob returns to on release.
		originalLocalPosition = from.transform.localPosition;
		
		skill1 = Find<UISprite>("btns/skill1");
		skill2 = Find<UISprite>("btns/skill2");
		skill3 = Find<UISprite>("btns/skill3");
		
		skill1Name = Find<UILabel>("btns/skill1/name");
		skill2Name = Find<UILabel>("btns/skill2/name");
		skill3Name = Find<UILabel>("btns/skill3/name");
		
	
		skill2Name.text = "散弹技能";
		skill3Name.text = "连发技能";
		
		left = Find<UISprite>("controls/left");
		right = Find<UISprite>("controls/right");
	}
	
	private void Update()
	{
		if(model != null && movePressed)
		{
			// While a button is held a move is resent about every 0.2 s; the press handler sends
			// the first one at once.
			if(timeInterval > 0.2)
			{
				timeInterval = 0f;

				SendMove();			
			}
			
			timeInterval += Time.deltaTime;
		}
	}

	private void SendMove()
	{
		model.ControlMove(moveDis);
	}
	
	private void DoShow()
	{
		if(model != null) 
		{
			// Warnings are cleared and listeners added only with a model present, since both need
			// it.
			ClearWarnings();
			RegisterEventHandlers();
		}
	}
	
	private void DoClose()
	{
		ClearWarnings();
		UnregisterEventHandlers();
	}
	
	/// <summary>
	/// Posts a start message in PVE, or in PVP names whose turn it is; other battle types post
	/// nothing.
	/// </summary>
	private void OnBattleTypeChange(IEvent e)
	{
		if(model.battleType == (int)pb.BATTLE_SEQ_TYPE.BATTLE_SEQ_PVE)
		{
			SetWarnings("战斗开始");
		}
		else if(model.battleType == (int)pb.BATTLE_SEQ_TYPE.BATTLE_SEQ_PVP)
		{
			pb.fight_object fight = model.GetFightObj(model.fightObjId);
			if(fight != null)
			{
				SetWarnings("轮到" + fight.name + "出手");
			}
		}
	}

	private void OnBattleWarnings(IEvent e)
	{
		string s = (string)e.eventData;
		SetWarnings(s);
	}
	
	/// <summary>
	/// Scrolls the log up one line: each label takes the next label's text and the last gets w, so
	/// the oldest message drops off.
	/// </summary>
	public void SetWarnings(string w)
	{
		for(int i=0; i<warnings.Count; i++)
		{
			if(i+1 >= warnings.Count)
			{
				warnings[i].text = w;
			}
			else
			{
				warnings[i].text = warnings[i+1].text;
			}
		}
	}
	
	private void ClearWarnings()
	{
		for(int i=0; i<warnings.Count; i++)
		{
			warnings[i].text = "";
		}
	}
	
	private void RegisterEventHandlers()
	{
		model.AddEventListener("EVENT_BATTLE_BATTLE_TYPE_CHANGE", OnBattleTypeChange);
		model.AddEventListener("EVENT_BATTLE_ADD_WARNINGS", OnBattleWarnings);
	}
	
	private void UnregisterEventHandlers()
	{
		model.RemoveEventListener("EVENT_BATTLE_BATTLE_TYPE_CHANGE", OnBattleTypeChange);
		model.RemoveEventListener("EVENT_BATTLE_ADD_WARNINGS", OnBattleWarnings);
	}
	
	public override int ModelId
	{
		get 
		{
			return (int)Constant.ID.BattleJoystick;
		}
	}
	
	public override void InjectModel(IModel modelI)
	{
		this.model = modelI as BattleModel;
		
		// A panel shown before its model arrived skipped DoShow, so it runs here.
		if(isShowing)
		{
			DoShow();
		}
		
		// Handlers are assigned rather than added, so a repeated injection replaces them.
		InitTouchEvents();
	}
	
	protected override void ToShow()
	{
		base.ToShow();
		
		// Handles both showing and hiding; isShowing after base.ToShow decides which.
		if(isShowing)
		{
			DoShow();
		}
		else
		{
			DoClose();
		}
	}
	
	public override void Dispose()
	{
		DoClose();
		base.Dispose();
	}
	
	private void InitTouchEvents()
	{
		UIEventListener.Get(back.gameObject).onDrag = OnBackClick;
		UIEventListener.Get(from.gameObject).onPress = OnFromPress;
		
		UIEventListener.Get(skill1.gameObject).onClick = OnClickSkill1;
		UIEventListener.Get(skill2.gameObject).onClick = OnClickSkill2;
		UIEventListener.Get(skill3.gameObject).onClick = OnClickSkill3;
		UIEventListener.Get(left.gameObject).onPress = OnPressLeft;
		UIEventListener.Get(right.gameObject).onPress = OnPressRight;
	}

	private void MoveFaceTo(int dir)
	{
		if(model.battleType == (int)pb.BATTLE_SEQ_TYPE.BATTLE_SEQ_PVP)
		{
			if(model.IsMyFightObj(model.fightObjId))
			{
				model.SendFaceTo(dir);
			}
		} 
	}

	/// <summary>
	/// Runs on both press and release, with delta true while held; each sends one move and a facing
	/// update.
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
	/// Press marks the knob held for LateUpdate; release recenters it, clears the trajectory and
	/// launches.
	/// </summary>
	private void OnFromPress(GameObject go, bool delta)
	{
		circlePressed = delta;
		
		model.isClickBattleUI = circlePressed;
		
        if (!delta)
        {
			from.transform.localPosition = originalLocalPosition;
			
			// The launch uses the aim from the last frame LateUpdate ran while the knob was held.
			float _xVecs = xVecs;
            float _yVecs = yVecs;

            model.ResetBattleParebola();

            model.SendLaunch(new Vector2(_xVecs, _yVecs));
		}
	}
}
