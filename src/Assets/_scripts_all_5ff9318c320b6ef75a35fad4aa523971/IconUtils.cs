/*
 * Resolves which atlas an icon should come from, asks the resource manager to load that atlas
 * asynchronously, and applies the sprite name and atlas to a UISprite when the load completes. The
 * LoadIcon overloads normalize their inputs and funnel into the string version. That version
 * resolves the name through GetAtlasName and records it per sprite before _LoadIcon requests it.
 * Every atlas that finishes loading is remembered in _loadedAtlas, so the Destroy methods can
 * release it later by substring match. The manager setter must run before any load or preload,
 * since both dereference _manager.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

public class IconUtils
{
    private static Manager _manager;

    public const int MAX_ICON_NUM = 1;
    public const string KEY_ICON_FASHION = "Icon_Fashion";
    public const string KEY_ICON_GOOD = "Icon_Goods";
    public const string KEY_ICON_HERO_HEAD = "Icon_HeroHead";
    public const string KEY_ICON_SKILL = "Icon_Skill";

    /// <summary>
    /// The keys name the dynamic atlases whose resolved name gets the icon name appended; only the
    /// keys are read here.
    /// </summary>
    private static Dictionary<string, int> _minIdDic;
    public static Dictionary<string, int> minIdDic
    {
        get
        {
            if (_minIdDic == null)
            {
                _minIdDic = new Dictionary<string, int>();
                _minIdDic[KEY_ICON_GOOD] = 0;
                _minIdDic[KEY_ICON_SKILL] = 0;
                _minIdDic[KEY_ICON_FASHION] = 0;
            }
            return _minIdDic;
        }
    }

    public static Manager manager
    {
        set
        {
            _manager = value;
        }
    }

    /// <summary>
    ///<para>返回atlas的url,如 ImageName1@ImageName2,ImageName2会动态填充,如果没有动态填充，那么就返回@左边的图集</para> 
    ///<para>注意动态调用函数，应该先调用本方法再加载UIAtlas，否则页面引用会加载两次UIAtlas</para>
    /// </summary>
    public static string GetAtlasName(string atlasName,string iconName)
    {
        // Example: ("Icon_Goods@old", "1001") is cut to "Icon_Goods". If IconConfig maps 1001 to
        // static atlas "A", the result is "Icon_Goods@A"; otherwise, since Icon_Goods is a
        // minIdDic key, it is "Icon_Goods@1001". A name outside minIdDic with no static match
        // comes back as only its part left of '@'.
        if (atlasName == "HeroHeadAtlas")
            return atlasName;
        atlasName = atlasName.Split('@')[0];
        //先在静态图集里面看看是否存在这张图片，存在的话就直接返回
        string tempAtlasName = IconConfig.inst.GetIconAtlas(iconName);
        if(tempAtlasName != null)
        {
            return atlasName + "@" + tempAtlasName;
        }
        if (minIdDic.ContainsKey(atlasName))
        {
            atlasName = atlasName + "@" + iconName;
        }
        return atlasName;
    }

    /// <summary>
    /// Holds the last resolved atlas name requested for each sprite. The load callback reads it, so
    /// a sprite gets the atlas of its latest request even if an earlier load finishes later.
    /// </summary>
    private static Dictionary<UISprite, string> currAtlasNameDic = new Dictionary<UISprite, string>();

    /// <summary>
    /// 加载图标
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="iconName"></param>
    public static void LoadIcon(UISprite tag, int iconName, Action callBack = null)
    {
        LoadIcon(tag, iconName + "", callBack);
    }

    public static void LoadIcon(UISprite tag, string iconName, Action callBack = null)
    {
        // Falls back to atlasName when no atlas object is attached yet; a null iconName becomes ""
        // and is then ignored.
        LoadIcon(tag, tag.atlas != null?tag.atlas.name:tag.atlasName, iconName ?? "", callBack);
    }

    public static void LoadIcon(UISprite tag, string atlasName, int iconName, Action callBack = null)
    {
        LoadIcon(tag, atlasName, iconName + "", callBack);
    }

    /// <summary>
    /// 加载图标
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="atlasName"></param>
    /// <param name="iconName"></param>
    public static void LoadIcon(UISprite tag, string atlasName, string iconName, Action callBack = null)
    {
        // "" and "0" mean no icon, so nothing is requested and the sprite keeps what it shows.
        if (iconName == "" || iconName == "0") {
            return; 
        }

        // Strips every "(Clone)" that Unity adds to the names of instantiated objects, repeating
        // until none is left.
        for (; atlasName.Contains("(Clone)"); atlasName = atlasName.Replace("(Clone)", ""))
        {
        }

        string theAtlasName = GetAtlasName(atlasName, iconName);
        // This must be stored before the request, because the callback in _LoadIcon looks the name
        // up by sprite.
        currAtlasNameDic[tag] = theAtlasName;

        _LoadIcon(tag, theAtlasName, iconName, callBack);
    }

    private static void _LoadIcon(UISprite tag, string atlasName, string iconName,Action callBack)
    {
        _manager.resourceManager.GetUIAtlas(atlasName, (obj) =>
        {
            // The sprite name is set even when the atlas resource is not found, in which case the
            // previous atlas stays.
            tag.spriteName = iconName;
            string serverAtlasName = currAtlasNameDic[tag];
            UIAtlas atlas = IconUtils._manager.resourceManager.GetUIAtlasRes(serverAtlasName) as UIAtlas;
            if (atlas != null)
            {
                tag.atlas = atlas;
            }

            // Each name is kept once, so a Destroy call releases it once.
            if (!_loadedAtlas.Contains(serverAtlasName))
            {
                _loadedAtlas.Add(serverAtlasName);
            }

            if (callBack != null)
            {
                callBack();
            }
        },false);
    }


    #region 预加载图片功能

    /// <summary>
    /// 预加载图片
    /// </summary>
    /// <param name="atlasName"></param>
    /// <param name="iconName"></param>
    public static void PreLoadAtlas(string atlasName, string iconName)
    {
        // Applies the same no-icon rule as LoadIcon, and also skips null. The atlas is recorded in
        // _loadedAtlas without touching any sprite, so Destroy can release it.
        if (string.IsNullOrEmpty(iconName) || string.Equals(iconName, "0"))
        {
            return;
        }
        string theAtlasName = GetAtlasName(atlasName, iconName);
        

        _manager.resourceManager.GetUIAtlas(theAtlasName, obj =>
        {
            if (!_loadedAtlas.Contains(theAtlasName))
            {
                _loadedAtlas.Add(theAtlasName);
            }
        }, false);
    }       
    #endregion

    /// <summary>
    /// 加载icon,只有物品背包类icon需要调用
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="itemTempId"></param>
    public static void LoadItemIcon(UISprite tag, int itemTempId)
    {
        var template = TemplateManager.inst.GetTemplate<ItemTemplate>(itemTempId);
        if (template == null)
        {
            return;
        }
        // Always resolves against the goods atlas key, whatever atlas the sprite currently has.
        LoadIcon(tag, KEY_ICON_GOOD, template.icon);
    }

    /// <summary>
    /// 加载icon,只有物品背包类icon需要调用
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="color"></param>
    /// <param name="type"></param>
    /// <param name="itemTempId"></param>
    public static void LoadItemIcon(UISprite icon, UISprite color, UISprite type, int itemTempId)
    {
        DebugUtil.LogError("LoadItemIcon");
    }
    /// <summary>
    ///  刪除resource
    /// </summary>
    /// <param name="key">图集名称</param>
    public static void DestroyIconResource(string key)
    {
        // Walks backwards so RemoveAt doesn't shift entries not yet visited. Matching is by
        // substring: key "Icon_Goods" releases "Icon_Goods@1001" and any other name containing it.
        for (int i = _loadedAtlas.Count - 1; i >= 0; i--)
        {
            if (_loadedAtlas[i].Contains(key))
            {
                _manager.resourceManager.DestroyUIAtlas(_loadedAtlas[i]);
                _loadedAtlas.RemoveAt(i);
            }
        }
    }

    private static List<string> _loadedAtlas = new List<string>();

    #region 数据修改
    private static Dictionary<string, bool> mWhiteListDic;

    /// <summary>
    /// 白名单
    /// </summary>
    private static Dictionary<string, bool> WhiteListDic
    {
        get
        {
            if (mWhiteListDic == null)
            {
                mWhiteListDic = new Dictionary<string, bool>();
                // The entry is compared against the exact resolved atlas name, so only that goods
                // atlas is spared.
                mWhiteListDic.Add("Icon_Goods@currency", true);
            }
            return mWhiteListDic;
        }

    }

    /// <summary>
    /// 删除资源，并且添加白名单
    /// </summary>
    /// <param name="key"></param>
    public static void DestroyIconResourceWithWhiteList(string key)
    {
        for (int i = _loadedAtlas.Count - 1; i >= 0; i--)
        {
            // Performs the same backward substring sweep, but skips white-listed names. For
            // example, key "Icon_Goods" removes "Icon_Goods@1001" yet leaves
            // "Icon_Goods@currency".
            if (_loadedAtlas[i].Contains(key) && !WhiteListDic.ContainsKey(_loadedAtlas[i]))
            {
                _manager.resourceManager.DestroyUIAtlas(_loadedAtlas[i]);
                _loadedAtlas.RemoveAt(i);
            }
        }

    }
    #endregion
}
