/*
 * Holds observable state for an animated avatar: per-part model ids, per-part color and material
 * info, plus layer, scale, brightness, animation speed, load state and current action. Each setter
 * dispatches an event for listeners, most of them only when the value actually changes, while
 * ScaleRatio and Brightness dispatch on every assignment. ActionEvent and ActionType supply the
 * event names and action strings. Play sets the action name and then the state, so listeners see
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Interface.Base;

public class ActionEvent : CustomEvent
{
    public const string StateChange = "StateChange";
    public const string NameChange = "NameChange";

    public ActionEvent(string type, object data = null)
        : base(type, data)
    {
    }

    /// <summary>
    /// Shared instances, so name and state changes dispatch without allocating a new event object
    /// each time.
    /// </summary>
    public static readonly ActionEvent NameChangeEvent = new ActionEvent(NameChange);
    public static readonly ActionEvent StateChangeEvent = new ActionEvent(StateChange);
}



public class ActionType
{
    public const string Idle = "CommonState.idle";
    public const string Walk = "CommonState.walk";
    public const string Walk2 = "CommonState.walk2";
    public const string Enter = "CommonState.enter";
    public const string Dead = "CommonState.dead";
    public const string Stand = "CommonState.stand";

    public const string BeHit = "CommonState.beHit";
    public const string Atack0 = "CommonState.atsk100";
    public const string Atack1 = "CommonState.atsk101";
}

public class AnimateAvatarInfo : EventDispatcher, IAvatarInfo, IActionInfo
{
	public const int AvatarIdNone = 0;
	
	/// <summary>
	/// Model id per part; a missing key reads as AvatarIdNone.
	/// </summary>
	protected Dictionary<AvatarPartsType, int> mAvatar;
	private string mActionName;
	private ActionState mActionState;
	private AvatarLoadState mLoadState;
	protected Dictionary<AvatarPartsType, Assets.Scripts.Data.Common.Role.Player.ColorInfo> mColorInfo;
	
	protected Dictionary<AvatarPartsType, MaterialInfo> mMaterialInfo;
	
	private int mLayer;
	private Vector3 mScaleRatio = Vector3.one;

    private float mBrightness =1f;
    private float mAnimationSpeed = 1f;

	public AnimateAvatarInfo()
	{
        Init();
	}

    /// <summary>
    /// Called from the constructor; creates a color and a material entry for every AvatarPartsType
    /// value up front, so GetColorInfo, GetMaterialInfo and SetColor can index without key checks,
    /// while mAvatar starts empty.
    /// </summary>
    protected virtual void Init()
    {
        mAvatar = new Dictionary<AvatarPartsType, int>();
        mColorInfo = new Dictionary<AvatarPartsType, Assets.Scripts.Data.Common.Role.Player.ColorInfo>();
        mMaterialInfo = new Dictionary<AvatarPartsType, MaterialInfo>();

        var t = typeof (AvatarPartsType);
        foreach (var n in Enum.GetValues(t))
        {
            var i = (AvatarPartsType) Enum.ToObject(t, n);
            mColorInfo.Add(i, new Assets.Scripts.Data.Common.Role.Player.ColorInfo(new Color() ,false,  i));
            mMaterialInfo.Add(i, new MaterialInfo());
        }
    }

	//格式如 ""hair[0] = 1;"",数据类型为Int
	public virtual int this[AvatarPartsType p]
	{
		get {return mAvatar.ContainsKey(p) ? mAvatar[p] : AvatarIdNone; }
		set
		{
			// Only a new or different id is stored; assigning the same id again dispatches
			// nothing.
			if (!mAvatar.ContainsKey(p) || mAvatar[p] != value)
			{
				mAvatar[p] = value;

			    ModelReuseTemplate tmp = TemplateManager.inst.GetTemplate<ModelReuseTemplate>(value);
                // The part is flagged for colorizing only when the id resolves to a template whose
                // blend_texture_id is zero or more; an id with no template clears the flag.
                mColorInfo[p].Colorize = tmp != null &&  tmp.blend_texture_id > -1 ;

				DispatchEvent(new AvatarEvent(AvatarEvent.PartsChange, p));
			}
		}
	}

	public void SetColor(AvatarPartsType p, Color c)
	{
		mColorInfo[p].Color = c;
		DispatchEvent(new AvatarEvent(AvatarEvent.ColorChange, mColorInfo[p]));
	}

	public Assets.Scripts.Data.Common.Role.Player.ColorInfo GetColorInfo(AvatarPartsType p)
	{
		return mColorInfo[p];
	}

	public MaterialInfo GetMaterialInfo(AvatarPartsType p)
	{
		return mMaterialInfo[p];
	}

    public float AnimationSpeed
    {
        get
        {
            return mAnimationSpeed;
        }
        set
        {
            if (mAnimationSpeed != value)
            {
                mAnimationSpeed = value;
                DispatchEvent(AvatarEvent.AnimationSpeedChangeEvent);
            }
        }
    }

	public int Layer
	{
		get
		{
			return mLayer;
		}
		set
		{
			if (mLayer != value)
			{
				mLayer = value;
				DispatchEvent(AvatarEvent.LayerChangeEvent);
			}
		}
	}

	public Vector3 ScaleRatio
	{
		get
		{
			return mScaleRatio;
		}
		set
		{
			mScaleRatio = value;
			DispatchEvent(AvatarEvent.ScaleChangeEvent);
		}
	}

    public float Brightness
    {
        get
        {
            return mBrightness;
        }
        set
        {
            mBrightness = value;
            DispatchEvent(AvatarEvent.BrightnessChangeEvent);
        }
    }

	public bool ContainsAvatar(AvatarPartsType t)
	{
		// A part stored as AvatarIdNone counts as absent.
		return mAvatar.ContainsKey(t) && mAvatar[t] != AvatarIdNone;
	}

	public AvatarLoadState LoadState
	{
		get
		{
			return mLoadState;
		}
		set
		{
			if (mLoadState != value)
			{
				mLoadState = value;
				DispatchEvent(AvatarEvent.LoadingStateEvent);
			}
		}
	}

	public AvatarPartsType[] Parts
	{
		// Lists only parts whose stored id is not AvatarIdNone.
		get { return mAvatar.Keys.Where(s => mAvatar[s] != AvatarIdNone).ToArray(); }
	}

    public string ActionName
    {
        get
        {
            return mActionName;
        }
        set
        {
            if (mActionName != value)
            {
                mActionName = value;
                DispatchEvent(ActionEvent.NameChangeEvent);
            }
        }
    }

    public ActionState ActionState
	{
		get { return mActionState; }
		set
		{
			if (mActionState != value)
			{
				mActionState = value;
				DispatchEvent(ActionEvent.StateChangeEvent);
			}
		}
	}

	public void Play(string actionType)
	{
        // The name is set before the state, so a StateChange listener already sees the new action;
        // if the name is unchanged and the state is already Play, no event fires.
        ActionName = actionType;
        ActionState = global::ActionState.Play;

	}
}
