/*
 * Holds a player's role data and raises a PlayerEvent only when a tracked value actually changes.
 * Two enum-keyed dictionaries store numeric info and game data, which read as 0 when absent.
 * Setting sex looks up a CareerTemplate by the sex value to fill icon, model id, position and
 * rotation, and clears the cached default avatar parts. Those parts are rebuilt lazily from the
 * same template's dress list. InitAnimateAvatarInfo copies them into the animated avatar, so sex
 * should be set before it is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : Role, IPlayerInfo
{
    // 当前对象属性数据
    private bool mFirstDay;
    private Dictionary<PlayerInfoType, long> mPlayerInfo;
    private Dictionary<PlayerGameDataType, long> mPlayerGameData;

    private long mGuildId;
    private string mGuildName;
    private int mTitleId;
    private string mTitleName;
    private bool mrenameUsed;
    private string mWeddingPartner;

    private AnimateAvatarInfo mAnimateAvatarInfo;
    private Dictionary<AvatarPartsType, int> mDefaultAvatarParts;

    /// <summary>
    /// Starts as UnInit; this value cast to int is the template id used both by the sex setter and
    /// by the default avatar parts lookup.
    /// </summary>
    private PlayerConst.Sex mSex = PlayerConst.Sex.UnInit;

    private Vector3 mPosition;
    private Vector3 mRotation;

    public Player(long id)
        : base(id)
    {
        mPlayerInfo = new Dictionary<PlayerInfoType, long>();
        mPlayerGameData = new Dictionary<PlayerGameDataType, long>();
        mAnimateAvatarInfo = new AnimateAvatarInfo();
    }

    public override RoleType type
    {
        get { return RoleType.Player; }
    }

    public AnimateAvatarInfo animateAvatarInfo
    {
        get { return mAnimateAvatarInfo; }
        set { mAnimateAvatarInfo = value; }
    }

    /// <summary>
    /// Needs defaultAvatarParts to be non-null and to hold all six keys; a null cache throws
    /// NullReferenceException and a missing key throws KeyNotFoundException.
    /// </summary>
    public void InitAnimateAvatarInfo()
    {
        mAnimateAvatarInfo[AvatarPartsType.Head] = defaultAvatarParts[AvatarPartsType.Head];
        mAnimateAvatarInfo[AvatarPartsType.Body] = defaultAvatarParts[AvatarPartsType.Body];
        mAnimateAvatarInfo[AvatarPartsType.Hair] = defaultAvatarParts[AvatarPartsType.Hair];
        mAnimateAvatarInfo[AvatarPartsType.Weapon] = defaultAvatarParts[AvatarPartsType.Weapon];
        mAnimateAvatarInfo[AvatarPartsType.Jewelry] = defaultAvatarParts[AvatarPartsType.Jewelry];
        mAnimateAvatarInfo[AvatarPartsType.Wing] = defaultAvatarParts[AvatarPartsType.Wing];
    }

    public Dictionary<AvatarPartsType, int> defaultAvatarParts
    {
        get
        {
            // Built once and cached; it stays null if SelfPlayer.inst is null, no template exists,
            // or the dress list has fewer than six entries, and the next read retries.
            if (mDefaultAvatarParts == null && SelfPlayer.inst != null)
            {
                CareerTemplate template = TemplateManager.inst.GetTemplate<CareerTemplate>(sexID);
                if (template != null)
                {
                    List<string> dresses = TemplateUtil.ParseErlangList(template.dress);
                    if (dresses.Count >= 6)
                    {
                        mDefaultAvatarParts = new Dictionary<AvatarPartsType, int>();
                        // Entry i goes to enum value i + 1, so dresses[0] fills part 1 and
                        // dresses[5] fills part 6; entries past the sixth are ignored and a
                        // non-numeric entry makes int.Parse throw.
                        for (int i = 0; i < 6; ++i)
                            mDefaultAvatarParts.Add((AvatarPartsType)(i + 1), int.Parse(dresses[i]));
                    }
                }
            }
            return mDefaultAvatarParts;
        }
    }

    /// <summary>
    /// Absent keys read as 0. The setter seeds a missing key with 0 before comparing, so setting 0
    /// on a new key stores it silently, while setting 5 stores it and dispatches PlayerInfoChange
    /// with the key as data.
    /// </summary>
    public long this[PlayerInfoType type]
    {
        get { return mPlayerInfo.ContainsKey(type) ? mPlayerInfo[type] : 0; }
        set
        {
            if (!mPlayerInfo.ContainsKey(type))
            {
                mPlayerInfo[type] = 0;
            }

            if (mPlayerInfo[type] != value)
            {
                mPlayerInfo[type] = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.PlayerInfoChange, type));
            }
        }
    }

    /// <summary>
    /// Same rules as the info indexer, but it dispatches GameDataChange.
    /// </summary>
    public long this[PlayerGameDataType type]
    {
        get { return mPlayerGameData.ContainsKey(type) ? mPlayerGameData[type] : 0; }
        set
        {
            if (!mPlayerGameData.ContainsKey(type))
            {
                mPlayerGameData[type] = 0;
            }

            if (mPlayerGameData[type] != value)
            {
                mPlayerGameData[type] = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.GameDataChange, type));
            }
        }
    }

    public bool firstDay
    {
        set
        {
            if (mFirstDay != value)
            {
                mFirstDay = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.PlayerFirstDayChange));
            }
        }
        get { return mFirstDay; }
    }

    public int sexID
    {
        get { return (int)sex; }
    }

    public PlayerConst.Sex sex
    {
        get { return mSex; }

        set
        {
            if (mSex != value)
            {
                mSex = value;
                // Drops the cached defaults so the next defaultAvatarParts read rebuilds them for
                // the new sex.
                mDefaultAvatarParts = null;
                CareerTemplate template = TemplateManager.inst.GetTemplate<CareerTemplate>((int)mSex);
                if (template != null)
                {
                    icon = template.icon;
                    modelId = template.model;

                    string show_arg = template.show_arg;
                    if (!string.IsNullOrEmpty(show_arg))
                    {
                        // Row 0 holds the x, y, z position and row 1 the x, y, z rotation; fewer
                        // rows or columns throw, and these values overwrite anything set through
                        // position or rotation.
                        List<string[]> poss = TemplateUtil.ParseFieldTo2DList(show_arg);
                        mPosition.x = float.Parse(poss[0][0]);
                        mPosition.y = float.Parse(poss[0][1]);
                        mPosition.z = float.Parse(poss[0][2]);
                        mRotation.x = float.Parse(poss[1][0]);
                        mRotation.y = float.Parse(poss[1][1]);
                        mRotation.z = float.Parse(poss[1][2]);
                    }
                }

                // Dispatched on every change of sex, even when no template was found and icon,
                // model and pose kept their old values.
                DispatchEvent(new PlayerEvent(PlayerEvent.PlayerSexChange));
            }
        }
    }

    public long guildId
    {
        set
        {
            if (mGuildId != value)
            {
                mGuildId = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.GuildInfoChange));
            }
        }
        get { return mGuildId; }
    }

    /// <summary>
    /// Shares GuildInfoChange with guildId, so a listener cannot tell which of the two changed.
    /// </summary>
    public string guildName
    {
        set
        {
            if (mGuildName != value)
            {
                mGuildName = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.GuildInfoChange));
            }
        }
        get { return mGuildName; }
    }

    /// <summary>
    /// Unlike the other setters, this one dispatches no event.
    /// </summary>
    public bool renameUsed
    {
        set
        {
            mrenameUsed = value;
        }
        get { return mrenameUsed; }
    }

    public int titleId
    {
        set
        {
            if (mTitleId != value)
            {
                mTitleId = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.TitleChange));
            }
        }
        get { return mTitleId; }
    }

    public string titleName
    {
        set
        {
            if (mTitleName != value)
            {
                mTitleName = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.TitleChange));
            }
        }
        get { return mTitleName; }
    }

    public string WeddingPartner
    {
        set
        {
            if (mWeddingPartner != value)
            {
                mWeddingPartner = value;
                DispatchEvent(new PlayerEvent(PlayerEvent.PartnerChange));
            }
        }
        get { return mWeddingPartner; }
    }

    /// <summary>
    /// Plain field access with no event; the sex setter overwrites this field and rotation from
    /// template data.
    /// </summary>
    public Vector3 position
    {
        set { mPosition = value; }
        get { return mPosition; }
    }

    public Vector3 rotation
    {
        set { mRotation = value; }
        get { return mRotation; }
    }

    public override string ToString()
    {
        // Lists only mPlayerInfo, one key->value line per entry in dictionary order; returns an
        // empty string when nothing is stored.
        string var = "";
        if (mPlayerInfo != null)
        {
            foreach (KeyValuePair<PlayerInfoType, long> pair in mPlayerInfo)
            {
                var += pair.Key + "->" + pair.Value + ";\n";
            }
        }
        return var;
    }

}
