/*
 * Displays one currency's icon and current amount as a header widget, and keeps it in step with
 * player and bag data. Create clones a template and only records the type and depths. The icon,
 * value, depths, listeners and input handlers are applied later in InjectOtherModels, after
 * InjectModel has supplied the bag model. A player-info change either rewrites the label directly
 * or, when PlayDotweenAction is set, plays a one-shot animation: the widget slides in, fades up
 * and counts from its old to its new value. Pressing the background shows CurrencyItemTip.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using Interface.Base;
using UnityEngine;

public class CurrencyItemView : UIContainer
{
	/// <summary>
	/// Effect id passed to texEffect when the count-up animation finishes.
	/// </summary>
	private const int EffectNumbers = 16550;

	private BagModel bagModel;

	private SceneModel sceneModel;

	private BattleModel mBattleModel;

	public static readonly Vector3 POSITION_FIRST = new Vector3(-210f, 283f);

	public static readonly Vector3 POSITION_SECOND = new Vector3(40f, 283f);

	public static readonly Vector3 POSITION_THIRD = new Vector3(290f, 283f);

	public static readonly Color VALUE_COLOR = new Color(0.40392157f, 0.5058824f, 0.5803922f);

	private UISprite m_bg;

	private UISprite m_resourceItemIcon;

	private UILabel m_resourceValue;

	private UIButton m_resourceAdd;

	private UIWidget m_goWidget;

	private CurrencyType m_currencyId;

	private CurrencyType willShowType;

	private int willShowDepth;

	private int willShowValueDepth;

	private int willShowIconDepth;

	private UIRect mRect;

	/// <summary>
	/// Value currently shown. Play tweens it toward newNumbers, and the label task reads it.
	/// </summary>
	private long numbers;

	private long newNumbers;

	private float alphaValue;

	private UIEffectDisplay texEffect;

	public Vector3 orignVec;

	protected Sequence sequence;

	/// <summary>
	/// Handle of the TimerUtils task that writes numbers into the label during the animation.
	/// Play's final callback and Remove delete it.
	/// </summary>
	private int m_numberAddTimerHandler;

	/// <summary>
	/// One-shot flag: the next matching player-info change animates, then clears it.
	/// </summary>
	private bool playDotTween;

	public bool PlayDotweenAction
	{
		get
		{
			return playDotTween;
		}
		set
		{
			playDotTween = value;
		}
	}

	public override int ModelId
	{
		get
		{
			return 18;
		}
	}

	/// <summary>
	/// InjectOtherModels expects at least two entries. It reads index 0 as SceneModel and index 1
	/// as BattleModel.
	/// </summary>
	public override int[] OtherModelId
	{
		get
		{
			return new int[2]
			{
				14,
				20
			};
		}
	}

	/// <summary>
	/// Looks up the UIRect on this object first, then in its children, and caches the result. The
	/// alpha property reads and writes through it.
	/// </summary>
	public UIRect cachedRect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null)
				{
					mRect = GetComponentInChildren<UIRect>();
				}
			}
			return mRect;
		}
	}

	public float alpha
	{
		get
		{
			return cachedRect.alpha;
		}
		set
		{
			// Skips the write when the value is unchanged.
			if (cachedRect.alpha != value)
			{
				cachedRect.alpha = value;
			}
		}
	}

	public void Awake()
	{
		m_bg = Find<UISprite>("bg");
		m_resourceItemIcon = Find<UISprite>("currencyIcon");
		m_resourceValue = Find<UILabel>("value");
		m_resourceValue.color = VALUE_COLOR;
		m_resourceAdd = Find<UIButton>("btnCurrencyAdd");
		m_goWidget = base.gameObject.GetComponent<UIWidget>();
		texEffect = FindChild<UIEffectDisplay>("texture");
	}

	/// <summary>
	/// Cancels the label task and detaches listeners before destroying the object, so no handler
	/// runs against a destroyed view.
	/// </summary>
	public void Remove()
	{
		if (m_numberAddTimerHandler >= 0)
		{
			TimerUtils.ins.DelTask(m_numberAddTimerHandler);
		}
		RemoveEvent();
		GameUITools.Destroy(base.gameObject);
	}

	/// <summary>
	/// The display values are only stored here. InjectOtherModels applies them once the models
	/// exist; depth defaults to 10.
	/// </summary>
	public static CurrencyItemView Create(CurrencyType type, GameObject parentGo, int depth = 10, int valueDepth = -1, int iconDepth = -1)
	{
		CurrencyItemView template = SystemController.commonView.Find<CurrencyItemView>("currencyItemView");
		CurrencyItemView currencyItemView = GameUITools.AddNewChild<CurrencyItemView>(parentGo, template.gameObject);
		currencyItemView.willShowType = type;
		currencyItemView.willShowDepth = depth;
		currencyItemView.willShowValueDepth = valueDepth;
		currencyItemView.willShowIconDepth = iconDepth;
		return currencyItemView;
	}

	private void UpdateCurrencyId(CurrencyType type, int depth, int valueDepth, int iconDepth)
	{
		UpdateCurrencyId(type);
		ResetDepth(depth, valueDepth, iconDepth);
	}

	/// <summary>
	/// Reads the count twice: once for the label and once to seed numbers, so a later tween starts
	/// from the shown value.
	/// </summary>
	public void UpdateCurrencyId(CurrencyType type)
	{
		m_currencyId = type;
		IconUtils.LoadIcon(m_resourceItemIcon, "Icon_Goods", Currency.getIconName(m_currencyId));
		m_resourceItemIcon.width = 80;
		m_resourceItemIcon.height = 80;
		m_resourceValue.text = Currency.ConvertValueToString(GetCurrencyCountById(m_currencyId));
		numbers = GetCurrencyCountById(m_currencyId);
	}

	/// <summary>
	/// Builds and returns a DOTween sequence. First the widget moves from 10 units above back to
	/// its current position while alpha rises to 1, over 0.5 s. Then numbers tweens to newNumbers
	/// over 1 s. A final callback plays the effect, stops the label task, and snaps position,
	/// numbers and alphaValue to their end values.
	/// </summary>
	public Sequence Play()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.Append(base.transform.DOLocalMove(base.transform.localPosition + new Vector3(0f, 10f, 0f), 0.5f).From()
			.SetEase(Ease.OutCubic)).Join(DOTween.To(() => alpha, delegate(float value)
		{
			alpha = value;
		}, 1f, 0.5f))
			.Append(DOTween.To(() => numbers, delegate(long value)
			{
				numbers = value;
			}, newNumbers, 1f).SetEase(Ease.OutCubic))
			.AppendCallback(delegate
			{
				texEffect.PlayEffect(EffectNumbers, new Vector3(0f, -0.08f, 0.3f));
				if (m_numberAddTimerHandler >= 0)
				{
					TimerUtils.ins.DelTask(m_numberAddTimerHandler);
				}
				base.transform.localPosition = orignVec;
				numbers = newNumbers;
				alphaValue = 1f;
			});
		return sequence;
	}

	/// <summary>
	/// Currencies mapped to a player-info type are read from SelfPlayer. Others (type None) are
	/// counted in the bag by item template id, which needs bagModel from InjectModel.
	/// </summary>
	public long GetCurrencyCountById(CurrencyType type)
	{
		long num = 0L;
		PlayerInfoType infoTypeFromCurrencyType = Currency.GetInfoTypeFromCurrencyType(type);
		if (infoTypeFromCurrencyType != PlayerInfoType.None)
		{
			num += SelfPlayer.inst[infoTypeFromCurrencyType];
		}
		else
		{
			int templateFromCurrenyType = Currency.GetTemplateFromCurrenyType(type);
			num += (long)bagModel.GetNumByTID(templateFromCurrenyType);
		}
		return num;
	}

	/// <summary>
	/// Stacks the parts above the root depth. With depth 10: bg 11, add button 12, icon 30, value
	/// 31.
	/// </summary>
	private void ResetDepth(int depth, int valueDepth, int iconDepth)
	{
		m_goWidget.depth = depth;
		m_bg.depth = depth + 1;
		m_resourceItemIcon.depth = depth + 20;
		m_resourceValue.depth = depth + 21;
		m_resourceAdd.GetComponent<UISprite>().depth = depth + 2;
	}

	private void RegisterEvent()
	{
		SelfPlayer.inst.AddEventListener("PlayerInfoChange", OnPlayerInfoChange);
		sceneModel.AddEventListener("SceneStateChange", SceneStateChangeHandler);
		mBattleModel.AddEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
		bagModel.AddEventListener("EVENT_BAG_UPDATE_ITEMS", OnUpdateGoods);
	}

	/// <summary>
	/// Each source is null-checked, so this can run before injection or after a model is gone.
	/// </summary>
	private void RemoveEvent()
	{
		if (SelfPlayer.inst != null)
		{
			SelfPlayer.inst.RemoveEventListener("PlayerInfoChange", OnPlayerInfoChange);
		}
		if (sceneModel != null)
		{
			sceneModel.RemoveEventListener("SceneStateChange", SceneStateChangeHandler);
		}
		if (bagModel != null)
		{
			bagModel.RemoveEventListener("EVENT_BAG_UPDATE_ITEMS", OnUpdateGoods);
		}
		if (mBattleModel != null)
		{
			mBattleModel.RemoveEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
		}
	}

	/// <summary>
	/// Bag updates only matter for currencies not backed by player info.
	/// </summary>
	private void OnUpdateGoods(IEvent e)
	{
		if (Currency.GetInfoTypeFromCurrencyType(m_currencyId) == PlayerInfoType.None)
		{
			m_resourceValue.text = Currency.ConvertValueToString(GetCurrencyCountById(m_currencyId));
		}
	}

	private void OnPlayerInfoChange(IEvent evt)
	{
		// eventData carries the PlayerInfoType that changed. Other types, and a destroyed label,
		// are ignored.
		PlayerInfoType playerInfoType = (PlayerInfoType)evt.eventData;
		if (!(m_resourceValue != null) || Currency.GetInfoTypeFromCurrencyType(m_currencyId) != playerInfoType)
		{
			return;
		}
		// Animated path: resets position and alpha to the start state, sets the target, starts the
		// sequence, and schedules a task that copies the tweened numbers into the label after 0.1
		// s.
		if (PlayDotweenAction)
		{
			PlayDotweenAction = false;
			base.transform.localPosition = orignVec;
			alpha = 0f;
			alphaValue = 0f;
			newNumbers = GetCurrencyCountById(m_currencyId);
			Play();
			m_numberAddTimerHandler = TimerUtils.ins.AddTask(0.1f, delegate
			{
				m_resourceValue.text = Currency.ConvertValueToString(numbers);
			});
		}
		else
		{
			m_resourceValue.text = Currency.ConvertValueToString(GetCurrencyCountById(m_currencyId));
			numbers = GetCurrencyCountById(m_currencyId);
		}
	}

	/// <summary>
	/// The division is long arithmetic done before CeilToInt. So 250000 gives 25 plus the second
	/// suffix, and exactly 100000000 fails the strict first test and gives 10000 plus the second
	/// suffix.
	/// </summary>
	private string ConvertLongToString(long value)
	{
		if (value > 100000000)
		{
			return Mathf.CeilToInt(value / 100000000) + "\u4ebf";
		}
		if (value > 99999)
		{
			return Mathf.CeilToInt(value / 10000) + "\u4e07";
		}
		return value.ToString();
	}

	/// <summary>
	/// On press, the tip goes 40 left of and 68 below this view, then a further half the widget's
	/// size. For example, at (100, 300) with a 200x60 widget the tip opens at (-40, 202). Release
	/// hides it.
	/// </summary>
	private void OnTargetPress(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			UIWidget component = base.gameObject.GetComponent<UIWidget>();
			Vector2 pos = new Vector2(base.transform.localPosition.x - 40f, base.transform.localPosition.y - 68f);
			if ((bool)component)
			{
				pos = new Vector2(pos.x - (float)(component.width / 2), pos.y - (float)(component.height / 2));
			}
			CurrencyItemTip.inst.Show(m_currencyId, pos, GetCurrencyCountById(m_currencyId));
		}
		else
		{
			CurrencyItemTip.inst.Show(false);
		}
	}

	private void OnAddResourceClick(GameObject go = null)
	{
		// These four currencies open the item source panel for their template id. Every other
		// type, Diamond included, shows a fixed message.
		switch (m_currencyId)
		{
		case CurrencyType.Diamond:
			GameUITools.ShowMsg("暂未开放呵呵呵功能");
			break;
		case CurrencyType.GoldCoin:
		case CurrencyType.Lolly:
		case CurrencyType.ClothChip:
		case CurrencyType.DyeTool:
			ItemObtainPanel.instance.ShowItem(Currency.GetTemplateFromCurrenyType(m_currencyId));
			break;
		default:
			GameUITools.ShowMsg("暂未开放呵呵呵功能");
			break;
		}
	}

	/// <summary>
	/// Reloads the icon once the scene reports Loaded.
	/// </summary>
	private void SceneStateChangeHandler(IEvent e)
	{
		if (sceneModel != null && sceneModel.state == SceneState.Loaded && m_resourceItemIcon != null)
		{
			IconUtils.LoadIcon(m_resourceItemIcon, "Icon_Goods", Currency.getIconName(m_currencyId));
		}
	}

	/// <summary>
	/// Reloads the icon when isInBattle turns false.
	/// </summary>
	private void BattleStateChangeHandler(IEvent e)
	{
		if (!mBattleModel.isInBattle)
		{
			IconUtils.LoadIcon(m_resourceItemIcon, "Icon_Goods", Currency.getIconName(m_currencyId));
		}
	}

	public override void InjectModel(IModel modelI)
	{
		bagModel = (modelI as BagModel);
	}

	/// <summary>
	/// Handlers are wired only after both models are set, because the refresh and listener methods
	/// read them.
	/// </summary>
	public override void InjectOtherModels(List<IModel> modelsI)
	{
		sceneModel = (modelsI[0] as SceneModel);
		mBattleModel = (modelsI[1] as BattleModel);
		UpdateCurrencyId(willShowType, willShowDepth, willShowValueDepth, willShowIconDepth);
		RegisterEvent();
		UIEventListener.Get(m_bg.gameObject).onPress = OnTargetPress;
		UIEventListener.Get(m_resourceAdd.gameObject).onClick = OnAddResourceClick;
	}

	public override void Dispose()
	{
		RemoveEvent();
		// Nulling sceneModel after detaching makes any later RemoveEvent skip it.
		if (sceneModel != null)
		{
			sceneModel.RemoveEventListener("SceneStateChange", SceneStateChangeHandler);
			sceneModel = null;
		}
		base.Dispose();
	}
}
