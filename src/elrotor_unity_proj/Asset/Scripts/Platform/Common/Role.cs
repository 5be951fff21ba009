// Second copies of RoleEvent, RoleType and RoleLifeState stay out of the build: the callers take the ones under Framework/ (README, Pending).
#if SECOND_COPIES
public class RoleEvent : CustomEvent
{
    public const string NameChange = "NameChange";
    public const string CupInfoChange = "CupInfoChange";
    public const string LifeStateChange = "LifeStateChange";
    public const string HpChange = "HpChange";
    public const string IconChange = "IconChange";
    public const string ModelIdChange = "ModelIdChange";
    public const string IsFightingChange = "IsFightingChange";
    public const string GuideProcessChange = "GuideProcessChange";
    public RoleEvent(string type, object data = null)
        : base(type, data)
    { }
}

public enum RoleType
{
    Player_Self,
    Player_Other,
    Player_SelfTeam,
    Player_OtherTeam,
    Item,
    Pet,
    Unkown
}

public enum RoleLifeState
{
    Live,
    Dead,
    NonLive
}
#endif

public class Role : BaseAttribute
{
    private long mId;
    private string mName;
    private int mStage;
    private int mCupInfo;
    private int mGuideProcess;
    private RoleLifeState mLifeState;

    private float mHp;
    private int mIcon;

    private int mModelId;

    private bool mIsFighting;

    private RoleType mType;

    public Role(long id)
    {
        mStage = 1;
        mId = id;
        mName = "";
        mLifeState = RoleLifeState.Live;
        mHp = 0;
        mIcon = 0;
        mIsFighting = false;
        mType = RoleType.Unkown;
    }

    public virtual RoleType type
    {
        get { return mType; }
    }

    public long id
    {
        get { return mId; }
        set
        {
            mId = value;
        }
    }

    public int stage
    {
        get
        {
            return mStage;
        }
        set
        {
            mStage = value;
            DispatchEvent(new RoleEvent(RoleEvent.NameChange));
        }
    }

    public string name
    {
        get
        {
            return mName;
        }
        set
        {
            if (mName != value)
            {
                mName = value;

                DispatchEvent(new RoleEvent(RoleEvent.NameChange));
            }
        }
    }

    public int cupInfo
    {
        get { return mCupInfo; }
        set
        {
            mCupInfo = value;
            DispatchEvent(new RoleEvent(RoleEvent.CupInfoChange));
        }
    }

    public int guideProcess
    {
        get { return mGuideProcess; }
        set
        {
            mGuideProcess = value;
            DispatchEvent(new RoleEvent(RoleEvent.GuideProcessChange));
        }
    }

    public RoleLifeState lifeState
    {
        get
        {
            return mLifeState;
        }
        set
        {
            if (mLifeState != value)
            {
                mLifeState = value;

                DispatchEvent(new RoleEvent(RoleEvent.LifeStateChange));
            }
        }
    }

    public float hp
    {
        get
        {
            return mHp;
        }
        set
        {
            if (mHp != value)
            {
                mHp = value;

                DispatchEvent(new RoleEvent(RoleEvent.HpChange));
            }
        }
    }

    public int icon
    {
        get
        {
            return mIcon;
        }
        set
        {
            if (mIcon != value)
            {
                mIcon = value;

                DispatchEvent(new RoleEvent(RoleEvent.IconChange));
            }
        }
    }

    public int modelId
    {
        get
        {
            return mModelId;
        }
        set
        {
            if (mModelId != value)
            {
                mModelId = value;

                DispatchEvent(new RoleEvent(RoleEvent.ModelIdChange));
            }
        }
    }

    public bool isFighting
    {
        get
        {
            return mIsFighting;
        }
        set
        {
            if (mIsFighting != value)
            {
                mIsFighting = value;

                DispatchEvent(new RoleEvent(RoleEvent.IsFightingChange));
            }
        }
    }
}
