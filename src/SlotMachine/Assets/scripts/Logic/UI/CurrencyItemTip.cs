/*
 * Shows one shared popup with a currency's icon and amount near a given point. The first read of
 * inst clones a template under the message layer, and that copy stays until ClearInst destroys it.
 * Show sets the icon and value, clamps the position to the UI bounds, then opens the popup through
 * the base Show(true).
 */
using UnityEngine;

public class CurrencyItemTip : PopContainer
{
	private UISprite mBg;

	private UISprite mResourceItemIcon;

	private UILabel mResourceValue;

	private UIButton mResourceAdd;

	private UIWidget mGoWidget;

	private CurrencyType mCurrencyId;

	private static CurrencyItemTip mInst = null;

	public static CurrencyItemTip inst
	{
		get
		{
			if (mInst == null)
			{
				CurrencyItemTip template = SystemController.commonView.Find<CurrencyItemTip>("currencyItemTip");
				CurrencyItemTip currencyItemTip = GameUITools.AddNewChild<CurrencyItemTip>(GameUITools.message.gameObject, template.gameObject);
				currencyItemTip.parent = GameUITools.message.gameObject;
				mInst = currencyItemTip;
			}
			return mInst;
		}
	}

	/// <summary>
	/// Detaches the parent before destroying and nulls the field, so the next read of inst builds a
	/// fresh copy.
	/// </summary>
	public static void ClearInst()
	{
		if (mInst != null)
		{
			mInst.parent = null;
			Object.Destroy(mInst.gameObject);
			mInst = null;
		}
	}

	private void Awake()
	{
		mBg = Find<UISprite>("bg");
		mResourceItemIcon = Find<UISprite>("currencyIcon");
		mResourceValue = Find<UILabel>("value");
		mResourceAdd = Find<UIButton>("btnCurrencyAdd");
		mGoWidget = base.gameObject.GetComponent<UIWidget>();
	}

	public void Show(CurrencyType type, Vector2 pos, long count)
	{
		UpdateCurrencyId(type, count);
		UpdateCurrentPos(pos);
		Show(true);
	}

	/// <summary>
	/// Clamps x to [-uiWidth/2, uiWidth/2 - width], and y the same way with height. For example,
	/// uiWidth 1280 and width 300 give [-640, 340], so x = 500 becomes 340. The Max step runs last,
	/// so a tip wider than the UI ends at the left bound. Without a UIWidget the position is used
	/// as given.
	/// </summary>
	public void UpdateCurrentPos(Vector2 pos)
	{
		UIWidget component = base.gameObject.GetComponent<UIWidget>();
		if (component != null)
		{
			pos.x = System.Math.Min(pos.x, GameUITools.uiWidth / 2f - (float)component.width);
			pos.x = System.Math.Max(pos.x, (0f - GameUITools.uiWidth) / 2f);
			pos.y = System.Math.Min(pos.y, GameUITools.uiHeight / 2f - (float)component.height);
			pos.y = System.Math.Max(pos.y, (0f - GameUITools.uiHeight) / 2f);
		}
		base.transform.localPosition = new Vector3(pos.x, pos.y, base.transform.localPosition.z);
	}

	public void UpdateCurrencyId(CurrencyType type, long count)
	{
		mCurrencyId = type;
		// The icon is forced to 58x58 after loading, whatever the sprite's own size.
		IconUtils.LoadIcon(mResourceItemIcon, "Icon_Goods", Currency.getIconName(mCurrencyId));
		mResourceItemIcon.width = 58;
		mResourceItemIcon.height = 58;
		mResourceValue.text = count.ToString();
	}

	private void DoShow()
	{
		DoClose();
	}

	private void DoClose()
	{
	}

	/// <summary>
	/// isShowing, as left by the base call, picks which hook runs.
	/// </summary>
	protected override void ToShow()
	{
		base.ToShow();
		if (isShowing)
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
}
