/*
 * Shows floating combat numbers and buff icons on the UI. HUDTools is the entry point: it creates
 * a "DamageHUD" child object under a UI parent and attaches a DamageHUD. DamageHUD then adds a
 * BattleHUDCollection that holds a type-name-to-HUDHolder config. Each call flows from HUDTools
 * (dropped if no DamageHUD exists) to DamageHUD, which maps the world position into UI space, and
 * then to the collection, which builds one BattleHUD per type on first use and reuses it.
 * HUDSpriteHolder and HUDTextHolder copy curves and asset names between a serializable form and
 * the live HUDSprite/HUDText components. Setup or SetupTest must run first.
 */
using UnityEngine;
using System;
using System.IO;

using JsonFx.Serialization;

using Interface.Base;

using System.Collections.Generic;

using Define;

using View;

using System.Linq;

/// 伤害飘字工具
public class HUDTools : Singleton<HUDTools>
{
    /// <summary>
    /// Null until Setup or SetupTest runs. Every forwarding method tests it with Unity's bool
    /// conversion, so calls made before setup, or after the object is destroyed, do nothing.
    /// </summary>
    DamageHUD damageHUD;

    /// <summary>
    /// Parents the HUD under the UI root and uses the fixed test config, so the "Damage" and "Heal"
    /// types are built during setup rather than on first use.
    /// </summary>
    public void SetupTest()
    {
        
        GameObject go = NGUITools.AddChild(GameUITools.uiRoot.gameObject);

        UnityEngine.Object.DontDestroyOnLoad(go);
        go.name = "DamageHUD";

        damageHUD = go.AddComponent<DamageHUD>();

        var config = GetTestDic();

        damageHUD.PreLoadSetup(config);
    }

    Dictionary<string, HUDHolder> GetTestDic()
    {
        // Each literal describes a HUDHolder with only a text part: offset, offsetX, alpha and
        // scale keyframe lists plus a font name. Its sprites field is null.
        var damageHolder = JsonReader.Deserialize<HUDHolder>(@"{""text"":{""offset"":{""keyframe"":[{""time"":-0.00223360071,""value"":39.72788,""inTangent"":-798.980164,""outTangent"":-798.980164,""tangentMode"":0},{""time"":0.1179706,""value"":54.5997963,""inTangent"":47.3439178,""outTangent"":47.3439178,""tangentMode"":0},{""time"":0.456496865,""value"":54.6757774,""inTangent"":-18.53711,""outTangent"":-18.53711,""tangentMode"":0},{""time"":0.915606737,""value"":50.847393,""inTangent"":5.934898,""outTangent"":5.934898,""tangentMode"":0}]},""offsetX"":{""keyframe"":[{""time"":0.00103664258,""value"":-84.5530243,""inTangent"":874.656067,""outTangent"":874.656067,""tangentMode"":0},{""time"":0.08642658,""value"":-50.31688,""inTangent"":193.482574,""outTangent"":193.482574,""tangentMode"":0},{""time"":1.77949929,""value"":4.103592,""inTangent"":81.72527,""outTangent"":81.72527,""tangentMode"":0}]},""alpha"":{""keyframe"":[{""time"":0.3906861,""value"":1.00365376,""inTangent"":0,""outTangent"":0,""tangentMode"":0},{""time"":2.053797,""value"":-0.308334738,""inTangent"":0,""outTangent"":0,""tangentMode"":0}]},""scale"":{""keyframe"":[{""time"":0.0101602226,""value"":0.148092777,""inTangent"":0.00375211216,""outTangent"":0.00375211216,""tangentMode"":10},{""time"":0.109119721,""value"":0.148464084,""inTangent"":-0.2128884,""outTangent"":-0.507227242,""tangentMode"":1},{""time"":0.295772642,""value"":0.100204825,""inTangent"":-0.06452203,""outTangent"":-0.06452203,""tangentMode"":0},{""time"":0.299185842,""value"":0.1002423,""inTangent"":0,""outTangent"":0,""tangentMode"":0}]},""font"":""orange_num""},""sprites"":null}");

        // This entry has no offsetX and its keyframes carry no tangents. HUDTextHolder.Init
        // therefore substitutes a flat zero curve for the horizontal offset.
        var healHolder = JsonReader.Deserialize<HUDHolder>(@"{""text"":{""offset"":{""keyframe"":[{""time"":0.00138319191,""value"":20.0580635},{""time"":1.49759412,""value"":125.058052}]},""alpha"":{""keyframe"":[{""time"":0.419150323,""value"":1.0422641},{""time"":0.999457955,""value"":0.0129378028}]},""scale"":{""keyframe"":[{""time"":0.000723073957,""value"":0.08014013},{""time"":1.00072312,""value"":0.08014013}]},""font"":""green_num""},""sprites"":null}");

        var dict = new Dictionary<string, HUDHolder>();
        // These keys must equal DamageHUD.DAMAGE and DamageHUD.HEAL, which Damage and Heal look
        // up. Dictionary.Add throws if a key repeats.
        dict.Add("Damage", damageHolder);
        dict.Add("Heal", healHolder);

        return dict;
    }

    /// <summary>
    /// Parents the HUD under the fight layer with an empty config, so nothing is prebuilt. With
    /// this table, every typed lookup in the collection misses and logs a missing-type warning.
    /// </summary>
    public void Setup()
    {
        GameObject go = NGUITools.AddChild(GameUITools.fightground.gameObject);

        UnityEngine.Object.DontDestroyOnLoad(go);
        go.name = "DamageHUD";

        damageHUD = go.AddComponent<DamageHUD>();
        damageHUD.PreLoadSetup(new Dictionary<string, HUDHolder>());
    }

    /// <summary>
    /// 伤害值
    /// </summary>
    public void Damage(string value, Vector3 worldPos)
    {

        if (damageHUD)
        {
            damageHUD.Damage(value, worldPos);
        }
    }



    /// <summary>
    /// 治疗值
    /// </summary>
    public void Heal(string value, Vector3 worldPos)
    {
        if (damageHUD)
        {
            damageHUD.Heal(value, worldPos);
        }
    }

    /// <summary>
    /// 添加一条自定义的hud
    /// </summary>
    public void Add(string type, string value, Vector3 worldPos)
    {
        if (damageHUD)
        {
            damageHUD.Add(type, value, worldPos);
        }
    }

    /// <summary>
    /// 添加增益buff
    /// </summary>
    public void AddHelpfulBuff(string sprName, Vector3 worldPos)
    {
        if (damageHUD)
        {
            damageHUD.AddHelpfulBuff(sprName, worldPos);
        }
    }

    /// <summary>
    /// 添加减益buff
    /// </summary>
    public void AddHarmfulBuff(string sprName, Vector3 worldPos)
    {
        if (damageHUD)
        {
            damageHUD.AddHarmfulBuff(sprName, worldPos);
        }
    }

    public void AddNormalBuff(string sprName, Vector3 worldPos)
    {
        if (damageHUD)
        {
            damageHUD.AddNormalBuff(sprName, worldPos);
        } 
    }

    /// <summary>
    /// Clears the HUDs that are currently showing. The game object, the collection and its cached
    /// BattleHUDs stay in place, so later calls still display.
    /// </summary>
    public void CleanDamageHUD()
    {
        if (damageHUD)
        {
            damageHUD.UnInstall();
        }
    }

}

/// <summary>
/// The display for one HUD type: an optional HUDText plus any number of HUDSprites. Every call goes
/// to each part in turn, so all parts start together.
/// </summary>
public class BattleHUD : MonoBehaviour
{
    public HUDText text;
    public List<HUDSprite> sprites = new List<HUDSprite>();

    /// <summary>
    /// Sprites are fed before the text. The callers in this file always pass a stay duration of
    /// zero.
    /// </summary>
    public void Add(string str, float stayDuration)
    {
        if (sprites != null)
        {
            foreach (var sprite in sprites)
            {
                sprite.Add(stayDuration);
            }
        }
        // Unity's null check, so a HUD built without a text part still shows its sprites.
        if(text) text.Add(str,stayDuration);
    }

    public void Add(string str, float stayDuration, Vector3 position)
    {
        if (sprites != null)
        {
            foreach (var sprite in sprites)
            {
                sprite.Add(stayDuration, position);
            }
        }
        if(text) text.Add(str, stayDuration, position);
    }

    public void Clear()
    {
        if (sprites != null)
        {
            foreach (var sprite in sprites)
            {
                sprite.Clear();
            }
        }
        if(text) text.Clear();
    }

}


/// <summary>
/// Caches one BattleHUD per type name, built from the matching HUDHolder in the config.
/// </summary>
public class BattleHUDCollection : MonoBehaviour
{
    /// <summary>
    /// 字典直接指向相应 script
    /// </summary>
    public Dictionary<string, BattleHUD> hudTab = new Dictionary<string, BattleHUD>();

    /// <summary>
    /// Assigned only by Setup and null until then. The positioned Add and AddWithSprite check it
    /// before the lookup.
    /// </summary>
    private Dictionary<string, HUDHolder> config;

    /// <summary>
    /// Builds every configured type up front. Calling it again while hudTab already holds those
    /// keys throws, because Dictionary.Add rejects duplicates.
    /// </summary>
    public void PreLoadSetup()
    {
        if (config != null)
        {
            foreach (var item in config)
            {
                AddNewHUD(item.Key, item.Value);
            }
        }
    }

    #region 增加一个特效飘字
    void AddNewHUD(string type, HUDHolder holder)
    {
        if (holder == null) return;
        var hud = holder.AddTo(gameObject);
        hudTab.Add(type, hud);
    }
    #endregion

    #region debug 绘制HUD关系
    /// <summary>
    /// Appends one block per call to holder.txt in the working directory. The block lists the font,
    /// the sprite count and each sprite name, followed by a dashed separator.
    /// </summary>
    public void DebugHUD(string hudName, HUDHolder holder)
    {
        string str = "";
        str += hudName + "\n";
        str += GetTxtString(holder.text) + "\n";
        if (holder.sprites != null)
        {
            str += holder.sprites.Length + "\n";


            // Folds each sprite onto the running string. For sprites "a" and "b" it appends
            // "sprite: a\n" and then "sprite: b\n".
            str = holder.sprites.Aggregate(str
                , (current, sprite) => current + (GetSprString(sprite) + "\n"));
        }
        else
        {
            str += "sprtes: [NULL]";
        }


        System.IO.StreamWriter w = new System.IO.StreamWriter("holder.txt", true);
        w.WriteLine(hudName + "  :::  " + str + "-----------------------------------------------\n");
        w.Flush();
        w.Close();
    }

    public string GetTxtString(HUDTextHolder textHolder)
    {
        if (textHolder == null) return "[NULL]";

        string s = "";

        s += "font: " + textHolder.font;

        return s;
    }

    public string GetSprString(HUDSpriteHolder sprHolder)
    {
        if (sprHolder == null) return "[NULL]";

        string s = "";

        s += "sprite: " + sprHolder.sprite;

        return s;
    }
    #endregion

    #region 增加一个飘字
    /// <summary>
    /// The type must be in the config. If so, the cached BattleHUD is reused, or one is built and
    /// cached, so each type gets at most one instance. An unknown type only logs a warning and
    /// shows nothing.
    /// </summary>
    public void Add(string type, string val, Vector3 position)
    {
        HUDHolder holder;
        if (config != null && config.TryGetValue(type, out holder))
        {
            BattleHUD ent;
            if (hudTab.TryGetValue(type, out ent))
            {
                ent.Add(val, 0.0f, position);
            }
            else
            {
                BattleHUD newHud = holder.AddTo(gameObject);
                hudTab.Add(type, newHud);
                newHud.Add(val, 0.0f, position);
            }
        }
        else
        {
            DebugUtil.LogWarning("[Damage HUD] Can not find type : " + type + "  " + val);
        }
    }

    /// <summary>
    /// Same lookup-or-build path as Add, but meant for icon-only HUDs.
    /// </summary>
    public void AddWithSprite(string type, string sprName, Vector3 position)
    {
        HUDHolder holder;
        if (config != null && config.TryGetValue(type, out holder))
        {
            BattleHUD newHud;
            if (!hudTab.TryGetValue(type, out newHud))
            {
                newHud = holder.AddTo(gameObject);
                hudTab.Add(type, newHud);
            }

            // Only the first sprite takes the new name; any other sprites keep theirs. The text
            // part then receives an empty string.
            if (newHud.sprites != null && newHud.sprites.Count > 0)
            {
                newHud.sprites[0].spriteName = sprName;
            }

            newHud.Add("", 0.0f, position);
        }
        else
        {
            DebugUtil.LogWarning("[Damage HUD] Can not find type : " + type + "  ");
        }
    }

    /// <summary>
    /// Same lookup-or-build path as the positioned overload, but without a position.
    /// </summary>
    public void Add(string type, string val)
    {

        HUDHolder holder;
        if (config.TryGetValue(type, out holder))
        {
            BattleHUD ent;
            if (hudTab.TryGetValue(type, out ent))
            {
                ent.Add(val, 0.0f);
            }
            else
            {
                BattleHUD newHud = holder.AddTo(gameObject);
                hudTab.Add(type, newHud);
                newHud.Add(val, 0.0f);
            }
        }
        else
        {
            DebugUtil.LogWarning("[Damage HUD] Can not find type : " + type + "  " + val);

        }
    }

    #endregion

    public void Setup(Dictionary<string, HUDHolder> dictionary)
    {
        config = dictionary;
        PreLoadSetup();
    }

    /// <summary>
    /// Clears each cached HUD but keeps the hudTab entries, so later Adds reuse them instead of
    /// rebuilding.
    /// </summary>
    public void Clear()
    {
        foreach (var ent in hudTab.Values)
        {
            ent.Clear();
        }
    }
}

/// <summary>
/// Converts world positions to UI space and maps each kind of event to a type key in the
/// collection. The constants are key names. Only DAMAGE and HEAL are used here, while the buff
/// methods pass their own literal keys.
/// </summary>
public class DamageHUD : MonoBehaviour
{
    public const string DAMAGE = "Damage";
    public const string SKILL_DAMAGE = "SkillDamage";
    public const string CRITICAL = "Critical";
    public const string MOUNT_DAMAGE = "MountDamage";
    public const string MOUNT_CRITICAL = "MountCritical";
    public const string BE_DAMAGE = "BeDamage";
    public const string BE_SKILL_DAMAGE = "BeSkillDamage";
    public const string BE_CRITICAL = "BeCritical";
    public const string HEAL = "Heal";
    public const string LOST_MANA = "LostMana";
    public const string MISS = "Miss";
    public const string DODGE = "Dodge";
    public const string SKILL = "Skill";
    public const string KILL = "Kill";
    public const string BUFF = "Buff";
    public const string DBUFF = "Dbuff";
    public const string DOT = "Dot";
    public const string DORY_GOLD = "DropGold";
    public const string IMMUNE_PHY = "Immune_Phy";
    public const string IMMUNE_MAGIC = "Immune_Magic";
    public const string BLOCK = "Block";
    public const string ABSORB = "Absorb";

    public BattleHUDCollection hud;

    int dropGoldDelay;
    /// <summary>
    /// Adds a new BattleHUDCollection on every call, and hud points to the latest one.
    /// </summary>
    public void PreLoadSetup(Dictionary<string, HUDHolder> dictionary)
    {
        hud = gameObject.AddComponent<BattleHUDCollection>();
        hud.Setup(dictionary);
    }

    public void UnInstall()
    {
        if (hud != null)
        {
            hud.Clear();
        }
    }

    public void OnBeHit(IEvent e)
    {
        if (hud == null)
        {
            return;
        }
    }

    /// <summary>
    /// Projects through the main camera to viewport coordinates, then back out through the UI
    /// camera. For example, a target at screen centre gives a viewport x and y of 0.5 and lands at
    /// the centre of the UI camera's view. The depth is dropped to z = 0.
    /// </summary>
    public Vector3 GetWorld2UIPosition(Vector3 wPos)
    {
        var cam = Camera.main;
        var wVPPos = cam.WorldToViewportPoint(wPos);

        var uicam = UICamera.mainCamera;
        var wUIPos = uicam.ViewportToWorldPoint(wVPPos);

        return new Vector3(wUIPos.x, wUIPos.y, 0);

    }

    internal void Damage(string value, Vector3 worldPos)
    {
        var pos = GetWorld2UIPosition(worldPos);
        hud.Add(DAMAGE, value, pos);
    }

    internal void Heal(string value, Vector3 worldPos)
    {
        var pos = GetWorld2UIPosition(worldPos);
        hud.Add(HEAL, value, pos);
    }

    /// <summary>
    /// Despite its name, pos is a world position and is converted like the other methods.
    /// </summary>
    internal void Add(string type, string value, Vector3 pos)
    {
        var wPos = GetWorld2UIPosition(pos);
        hud.Add(type, value, wPos);
    }

    internal void AddHelpfulBuff(string sprName, Vector3 worldPos)
    {
        var pos = GetWorld2UIPosition(worldPos);
        hud.AddWithSprite("BuffHelpful", sprName, pos);
    }

    internal void AddHarmfulBuff(string sprName, Vector3 worldPos)
    {
        var pos = GetWorld2UIPosition(worldPos);
        hud.AddWithSprite("BuffHarmful", sprName, pos);
    }

    internal void AddNormalBuff(string sprName, Vector3 worldPos)
    {
        var pos = GetWorld2UIPosition(worldPos);
        hud.AddWithSprite("BuffNormal", sprName, pos);
    }
}

/// <summary>
/// Serializable copy of a HUDSprite's animation curves, sprite name and atlas name. Set captures
/// them from a live sprite, and Init writes them back.
/// </summary>
[System.Serializable]
public class HUDSpriteHolder : IHolder<HUDSprite>
{
    public CurveHolder offset;
    public CurveHolder offsetX;
    public CurveHolder alpha;
    public CurveHolder scale;
    public string sprite;
    public string atlas;

    public HUDSpriteHolder()
    {

    }

    public HUDSpriteHolder(HUDSprite hudSprite)
    {
        Set(hudSprite);
    }

    public override void Set(HUDSprite hudSprite)
    {
        offset = new CurveHolder(hudSprite.offsetCurve);
        offsetX = new CurveHolder(hudSprite.offsetXCurve);
        scale = new CurveHolder(hudSprite.scaleCurve);
        alpha = new CurveHolder(hudSprite.alphaCurve);

        sprite = hudSprite.spriteName;
        // Set reads the atlas name, so the sprite must already have an atlas assigned.
        atlas = hudSprite.spriteAtlas.name;
    }

    public override void Init(HUDSprite hudSprite)
    {
        hudSprite.offsetCurve = offset.ToAnimationCurve();
        // A missing offsetX becomes a single key at (0, 0). A one-key curve evaluates to its value
        // at every time, so there is no horizontal drift.
        hudSprite.offsetXCurve = offsetX == null ? new AnimationCurve(new Keyframe(0f, 0)) : offsetX.ToAnimationCurve();
        hudSprite.alphaCurve = alpha.ToAnimationCurve();
        hudSprite.scaleCurve = scale.ToAnimationCurve();

        hudSprite.spriteName = sprite;
        // The curves are processed immediately. The atlas is only attached when LoadAtlas invokes
        // the callback, which may be later.
        hudSprite.CaculateCurve();

        ViewUtils.LoadAtlas(atlas, uiAtlas=>
        {
            hudSprite.spriteAtlas = uiAtlas;
        });
    }
}

/// <summary>
/// Serializable copy of a HUDText's animation curves and font name. It pairs Set and Init in the
/// same way as the sprite holder.
/// </summary>
[System.Serializable]
public class HUDTextHolder : IHolder<HUDText>
{
    public CurveHolder offset;
    public CurveHolder offsetX;
    public CurveHolder alpha;
    public CurveHolder scale;
    public string font;

    public HUDTextHolder()
    {

    }

    public HUDTextHolder(HUDText text)
    {
        Set(text);
    }

    public override void Set(HUDText text)
    {
        offset = new CurveHolder(text.offsetCurve);
        offsetX = new CurveHolder(text.offsetXCurve);
        scale = new CurveHolder(text.scaleCurve);
        alpha = new CurveHolder(text.alphaCurve);

        // Reads the font name, so the text must already have a font.
        font = text.font.name;
    }

    public override void Init(HUDText text)
    {
        text.offsetCurve = offset.ToAnimationCurve();
        text.offsetXCurve = offsetX == null ? new AnimationCurve(new Keyframe(0f, 0)) : offsetX.ToAnimationCurve();
        text.alphaCurve = alpha.ToAnimationCurve();
        text.scaleCurve = scale.ToAnimationCurve();

        text.CaculateCurve();

        // The font is only attached when LoadFont invokes the callback. The curves were already
        // set and processed above.
        ViewUtils.LoadFont(font, uiFont =>
        {
            text.font = uiFont;
        });
    }
}
