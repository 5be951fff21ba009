/*
 * Builds an avatar portrait from stacked sprites loaded from HeroHeadAtlas: clothes, cosmetic,
 * face, one or two hair layers, an extra part and a frame. Each head is cloned from a template and
 * filled by one of two routes. One uses an AnimateAvatarInfo indexed by every AvatarPartsType
 * value; the other uses a list of model_info_send entries, each naming a part type and id. Both
 * routes go through UpdateAvatarType and then load the frame. The root widget starts disabled and
 * is switched on by the click setup methods, and clicks are forwarded to a stored callback.
 */
using System;
using System.Collections.Generic;
using pb;
using UnityEngine;

public class HeadIcon : UIContainer
{
	public delegate void IconDelegate(GameObject go);

	/// <summary>
	/// Set by SetUserID or SetClickPopupDetailInfo; -1 until then.
	/// </summary>
	private long userID = -1L;

	private UIWidget widget;

	private UILabel txtLevel;

	private UISprite iconClothes;

	private UISprite iconCosmetic;

	private UISprite iconFace;

	private UISprite iconHair1;

	private UISprite iconHair2;

	private UISprite iconOther;

	private UISprite iconLing;

	private AnimateAvatarInfo _AnimateAvatarInfo;

	private List<model_info_send> _avataInfoList;

	private string _level;

	private IconDelegate _iconCallback;

	/// <summary>
	/// Setting either avatar property redraws the parts at once.
	/// </summary>
	public AnimateAvatarInfo AvatarInfo
	{
		get
		{
			return _AnimateAvatarInfo;
		}
		set
		{
			_AnimateAvatarInfo = value;
			UpdateHeadAvataInfo(_AnimateAvatarInfo);
		}
	}

	public List<model_info_send> AvatarInfoList
	{
		get
		{
			return _avataInfoList;
		}
		set
		{
			_avataInfoList = value;
			UpdateHeadAvataInfoList(_avataInfoList);
		}
	}

	public string level
	{
		get
		{
			return _level;
		}
		set
		{
			_level = value;
			UpdateHeadLevel(_level);
		}
	}

	public void Awake()
	{
		iconClothes = Find<UISprite>("iconClothes");
		iconCosmetic = Find<UISprite>("iconCosmetic");
		iconFace = Find<UISprite>("iconFace");
		iconHair1 = Find<UISprite>("iconHair1");
		iconHair2 = Find<UISprite>("iconHair2");
		iconOther = Find<UISprite>("iconOther");
		iconLing = Find<UISprite>("iconLing");
		widget = base.gameObject.GetComponent<UIWidget>();
		// Starts disabled. SetClickEnable, SetClickPopupDetailInfo and AddClickEventListener
		// switch it on.
		widget.enabled = false;
		txtLevel = Find<UILabel>("txtLevel");
		UIEventListener.Get(base.gameObject).onClick = OnIconClick;
	}

	public static HeadIcon CreateHeadIconByAvatarList(List<model_info_send> avataInfoList, string level = "", GameObject parentGo = null, int bgDepth = 100, int iconDepth = 101, int labelDepth = 102)
	{
		HeadIcon headIcon = SystemController.commonView.Find<HeadIcon>("headIcon");
		HeadIcon headIcon2 = GameUITools.AddNewChild<HeadIcon>(parentGo, headIcon.gameObject);
		headIcon2.SetHeadAvataInfoList(avataInfoList, level, bgDepth, iconDepth, labelDepth);
		return headIcon2;
	}

	private void SetHeadAvataInfoList(List<model_info_send> avataInfoList, string strLevel, int bgDepth, int iconDepth, int labelDepth)
	{
		UpdateHeadAvataInfoList(avataInfoList);
		ResetIconDepth(bgDepth, iconDepth, labelDepth);
	}

	/// <summary>
	/// Only parts named in the list are updated. Sprites for parts not listed keep whatever they
	/// showed before.
	/// </summary>
	private void UpdateHeadAvataInfoList(List<model_info_send> avataInfoList)
	{
		_avataInfoList = avataInfoList;
		foreach (model_info_send avataInfo in avataInfoList)
		{
			AvatarPartsType type = (AvatarPartsType)avataInfo.type;
			UpdateAvatarType(type, avataInfo.avator_id);
		}
		IconUtils.LoadIcon(iconLing, "HeroHeadAtlas", "panel_touxiangkuang");
	}

	public static HeadIcon CreateHeadIcon(AnimateAvatarInfo animateAvatarInfo, string level = "", GameObject parentGo = null, int bgDepth = 100, int iconDepth = 101, int labelDepth = 102)
	{
		HeadIcon template = SystemController.commonView.Find<HeadIcon>("headIcon");
		HeadIcon headIcon = GameUITools.AddNewChild<HeadIcon>(parentGo, template.gameObject);
		headIcon.SetHeadAvataInfo(animateAvatarInfo, level, bgDepth, iconDepth, labelDepth);
		return headIcon;
	}

	private void SetHeadAvataInfo(AnimateAvatarInfo animateAvatarInfo, string strLevel, int bgDepth, int iconDepth, int labelDepth)
	{
		UpdateHeadAvataInfo(animateAvatarInfo);
		ResetIconDepth(bgDepth, iconDepth, labelDepth);
	}

	private void UpdateHeadAvataInfo(AnimateAvatarInfo animateAvatarInfo)
	{
		_AnimateAvatarInfo = animateAvatarInfo;
		// Enum.GetValues yields boxed values, so each one is converted back to AvatarPartsType
		// before indexing the avatar info.
		Type typeFromHandle = typeof(AvatarPartsType);
		Array values = Enum.GetValues(typeFromHandle);
		foreach (object item in values)
		{
			AvatarPartsType arg = (AvatarPartsType)Enum.ToObject(typeFromHandle, item);
			UpdateAvatarType(arg, animateAvatarInfo[arg]);
		}
		IconUtils.LoadIcon(iconLing, "HeroHeadAtlas", "panel_touxiangkuang");
	}

	/// <summary>
	/// An id of 0 means the part is absent and leaves its sprite untouched. An id with no
	/// AvatarTemplate does the same.
	/// </summary>
	private void UpdateAvatarType(AvatarPartsType parts, int modelId)
	{
		if (modelId == 0)
		{
			return;
		}
		switch (parts)
		{
		case AvatarPartsType.Hair:
		{
			int templateId2 = modelId;
			AvatarTemplate template3 = TemplateManager.inst.GetTemplate<AvatarTemplate>(templateId2);
			if (template3 == null)
			{
				break;
			}
			// icon_depart 0 uses a single hair sprite and hides the second. Any other value splits
			// the hair into two sprites, loading the icon name with the suffixes _1 and _2.
			if (template3.icon_depart == 0)
			{
				iconHair1.gameObject.SetActive(true);
				iconHair2.gameObject.SetActive(false);
				IconUtils.LoadIcon(iconHair1, "HeroHeadAtlas", string.Concat(template3.icon));
			}
			else
			{
				iconHair1.gameObject.SetActive(true);
				iconHair2.gameObject.SetActive(true);
				IconUtils.LoadIcon(iconHair1, "HeroHeadAtlas", string.Concat(template3.icon, "_1"));
				IconUtils.LoadIcon(iconHair2, "HeroHeadAtlas", string.Concat(template3.icon, "_2"));
			}
			break;
		}
		case AvatarPartsType.Head:
		{
			int templateId3 = modelId;
			AvatarTemplate template4 = TemplateManager.inst.GetTemplate<AvatarTemplate>(templateId3);
			// icon_depart 2 skips the load, so the sprite keeps its previous image. The body and
			// jewelry cases follow the same rule.
			if (template4 != null && template4.icon_depart != 2)
			{
				IconUtils.LoadIcon(iconFace, "HeroHeadAtlas", string.Concat(template4.icon));
			}
			break;
		}
		case AvatarPartsType.Body:
		{
			int templateId4 = modelId;
			AvatarTemplate template5 = TemplateManager.inst.GetTemplate<AvatarTemplate>(templateId4);
			if (template5 != null && template5.icon_depart != 2)
			{
				IconUtils.LoadIcon(iconClothes, "HeroHeadAtlas", string.Concat(template5.icon));
			}
			break;
		}
		case AvatarPartsType.Jewelry:
		{
			int templateId = modelId;
			AvatarTemplate template = TemplateManager.inst.GetTemplate<AvatarTemplate>(templateId);
			if (template == null)
			{
				break;
			}
			if (template.icon_depart != 2)
			{
				IconUtils.LoadIcon(iconCosmetic, "HeroHeadAtlas", string.Concat(template.icon));
			}
			break;
		}
		case AvatarPartsType.Wing:
		{
			int templateId5 = modelId;
			AvatarTemplate template6 = TemplateManager.inst.GetTemplate<AvatarTemplate>(templateId5);
			if (template6 == null)
			{
				break;
			}
			// For this part, icon_depart 2 hides the sprite instead of just skipping the load.
			if (template6.icon_depart == 2)
			{
				iconOther.gameObject.SetActive(false);
				break;
			}
			iconOther.gameObject.SetActive(true);
			IconUtils.LoadIcon(iconOther, "HeroHeadAtlas", string.Concat(template6.icon));
			break;
		}
		}
	}

	public void SetClickEnable(bool isEnableClick)
	{
		widget.enabled = isEnableClick;
	}

	public void SetUserID(long uid)
	{
		userID = uid;
	}

	/// <summary>
	/// Does nothing for the local player's own id, so that head is not made clickable here.
	/// </summary>
	public void SetClickPopupDetailInfo(long uid)
	{
		if (uid != SelfPlayer.inst.id)
		{
			widget.enabled = true;
			userID = uid;
		}
	}

	public void Remove()
	{
		GameUITools.Destroy(base.gameObject);
	}

	public void AddClickEventListener(IconDelegate callback)
	{
		widget.enabled = true;
		_iconCallback = callback;
	}

	/// <summary>
	/// Disables the widget but keeps the callback. A later AddClickEventListener replaces it.
	/// </summary>
	public void RemoveEventListener()
	{
		widget.enabled = false;
	}

	private void UpdateHeadLevel(string strLevel)
	{
	}

	/// <summary>
	/// With iconDepth 101, the order from back to front is other 104, clothes 105, face 106,
	/// cosmetic 107, hair2 108, hair1 109. The frame shares bgDepth with the root widget, and the
	/// label sits at labelDepth + 1.
	/// </summary>
	private void ResetIconDepth(int bgDepth, int iconDepth, int labelDepth)
	{
		widget.depth = bgDepth;
		iconClothes.depth = iconDepth + 4;
		iconCosmetic.depth = iconDepth + 6;
		iconFace.depth = iconDepth + 5;
		iconHair1.depth = iconDepth + 8;
		iconHair2.depth = iconDepth + 7;
		iconOther.depth = iconDepth + 3;
		iconLing.depth = bgDepth;
		txtLevel.depth = labelDepth + 1;
	}

	public void SetLevelLabelDepth(int d)
	{
		txtLevel.depth = d;
	}

	/// <summary>
	/// go is the clicked object; nothing happens until a callback is added.
	/// </summary>
	private void OnIconClick(GameObject go = null)
	{
		if (_iconCallback != null)
		{
			_iconCallback(go);
		}
	}

	public void registerListener()
	{
		unRegisterListener();
	}

	public void unRegisterListener()
	{
	}

	public override void Dispose()
	{
		unRegisterListener();
		base.Dispose();
	}
}
