/*
 * Static helpers for an NGUI interface that sits under a scene object named "UI Root". Six layer
 * panels are created lazily beneath that root, and each owns a depth band defined by the
 * constants. ToTop and ResetDepth use those bands to lift a subtree above its siblings without
 * leaving the band. Alongside this are cached name-to-path maps for finding children by short
 * name, and a label height estimator that walks text through NGUIText's shared layout state, which
 * must be primed by UpdateNGUIText first. The remaining helpers cover creation, destruction,
 * recolouring, centring, web requests and small conversions that share nothing but the root and
 * the message panel.
 */
using UnityEngine;

using System.Collections;

using System;

using System.Collections.Generic;

using System.Text;

using System.Text.RegularExpressions;



//定义了UI的界面层级

public class GameUITools

{

    #region" 静态参数 "



    /// <summary>
    /// Each constant pair is the inclusive depth band of one layer panel. The bands are contiguous
    /// and do not overlap, so panel depth order runs fight, background, middle, major ui, message,
    /// foreground. Each named *_MAX value is what GetUILayerMaxLevel reports as the ceiling for its
    /// panel.
    /// </summary>
    public const int UI_LAYER_LEVEL_FOREGROUND = 600000;

    public const int UI_LAYER_LEVEL_FOREGROUND_MAX = 699999;



    public const int UI_LAYER_LEVEL_MESSAGE = 500000;

    public const int UI_LAYER_LEVEL_MESSAGE_MAX = 599999;



    public const int UI_LAYER_LEVEL_MAJOR_UI = 0;

    public const int UI_LAYER_LEVEL_MAJOR_UI_MAX = 499999;



    public const int UI_LAYER_LEVEL_MIDDLEGROUD = -100000;

    public const int UI_LAYER_LEVEL_MIDDLEGROUD_MAX = -1;



    public const int UI_LAYER_LEVEL_BACKGROUND = -200000;

    public const int UI_LAYER_LEVEL_BACKGROUND_MAX = -100001;



    public const int UI_LAYER_LEVEL_FIGHTGROUND = -300000;

    public const int UI_LAYER_LEVEL_FIGHTGROUND_MAX = -200001;





    /// <summary>
    /// Every cached reference below is filled on first access and checked with Unity's overloaded
    /// null test. A destroyed object, for example after a scene change, therefore compares equal to
    /// null and is found or created again on the next access.
    /// </summary>
    private static Camera _camera;

    private static UIRoot _uiRoot;



    private static UIPanel _foreground;

    private static UIPanel _message;

    private static UIPanel _ui;

    private static UIPanel _middleground;

    private static UIPanel _background;

    private static UIPanel _fightground;



    /// <summary>
    /// This inactive holder is where Destroy parks objects during play, so they vanish at once even
    /// though the real destruction is deferred.
    /// </summary>
    private static GameObject _temp;



    /// <summary>
    /// Holds the object most recently raised by ToTop. A second ToTop call for the same object does
    /// nothing until a different object has been raised in between.
    /// </summary>
    private static GameObject _top;



    private static Font _font;



    /// <summary>
    /// FindChild&lt;Camera&gt; adds a Camera component when the child named "Camera" lacks one, so
    /// this getter returns null only when that child is missing.
    /// </summary>
    public static Camera camera

    {

        get {

            if (_camera==null) {

                _camera = FindChild<Camera>(uiRoot.gameObject, "Camera");

            }

            return _camera; 

        }

    }



    /// <summary>
    /// GameObject.Find returns null when no active object named "UI Root" exists, and GetComponent
    /// then throws. The scene must therefore provide an active root before any panel property is
    /// touched.
    /// </summary>
    public static UIRoot uiRoot

    {

        get {

            if (_uiRoot == null)

            {

                _uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();

            }

            return _uiRoot; 

        }

    }



    public static int uiLayer

    {

        get {

            return uiRoot.gameObject.layer;

        }

    }

    

    //层级管理范围检查

    public static bool IsUILayerOverLevel(GameObject go, int level) {

        bool result = false;

        int maxLevel = 0;

        bool needLimit = false;

        // This returns true only when go is one of the six layer panels and level has reached that
        // panel's ceiling. For example, with go set to the message panel, 599999 gives true and
        // 520000 gives false. Any other object gives false, because needLimit stays false.
        GetUILayerMaxLevel(go, out needLimit, out maxLevel);

        if (needLimit && level >= maxLevel)

            result = true;

        return result;

    }



    /// <summary>
    /// The checks run in a fixed order, and each one reads a lazily created panel property.
    /// Comparing an object that matches none of them therefore creates all six layer panels under
    /// the root as a side effect.
    /// </summary>
    public static void GetUILayerMaxLevel(GameObject go, out bool needLimit, out int maxLevel)

    {

        needLimit = false;

        maxLevel = 0;



        if (go == ui.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_MAJOR_UI_MAX;

            needLimit = true;

        }

        else if (go == background.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_BACKGROUND_MAX;

            needLimit = true;

        }

        else if (go == message.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_MESSAGE_MAX;

            needLimit = true;

        }

        else if (go == foreground.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_FOREGROUND_MAX;

            needLimit = true;

        }

        else if (go == fightground.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_FIGHTGROUND_MAX;

            needLimit = true;

        }

        else if (go == middleground.gameObject)

        {

            maxLevel = GameUITools.UI_LAYER_LEVEL_MIDDLEGROUD_MAX;

            needLimit = true;

        }

    }



    /// <summary>
    /// Unlike ui, this getter always adds a fresh panel rather than looking for an existing child,
    /// and the depth placed on it is the bottom of its band. The message, middleground, background
    /// and fightground getters follow the same pattern.
    /// </summary>
    public static UIPanel foreground

    {

        get {

            if (_foreground == null)

            {

                _foreground = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                _foreground.name = "foreground";

                _foreground.depth = UI_LAYER_LEVEL_FOREGROUND;

            }

            return _foreground; 

        }

    }



    public static UIPanel message

    {

        get

        {

            if (_message == null)

            {

                _message = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                _message.name = "message";

                _message.depth = UI_LAYER_LEVEL_MESSAGE;

            }

            return _message;

        }

    }



    public static UIPanel ui

    {

        get

        {

            if (_ui == null)

            {

                // An existing child named "ui" is reused with whatever depth it already has. A new
                // panel is created, at depth 0, only when no such child exists.
                _ui = GameUITools.FindChild<UIPanel>(uiRoot.gameObject, "ui");

                if (_ui == null)

                {

                    _ui = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                    _ui.name = "ui";

                    _ui.depth = GameUITools.UI_LAYER_LEVEL_MAJOR_UI;

                }

            }

            return _ui;

        }

    }





    public static UIPanel middleground

    {

        get

        {

            if (_middleground == null)

            {

                _middleground = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                _middleground.name = "middleground";

                _middleground.depth = UI_LAYER_LEVEL_MIDDLEGROUD;

            }

            return _middleground;

        }

    }



    public static UIPanel background

    {

        get

        {

            if (_background == null)

            {

                _background = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                _background.name = "background";

                _background.depth = UI_LAYER_LEVEL_BACKGROUND;

            }

            return _background;

        }

    }



    public static UIPanel fightground

    {

        get {

            if (_fightground == null) {

                _fightground = NGUITools.AddChild<UIPanel>(uiRoot.gameObject);

                _fightground.name = "fightground";

                _fightground.depth = UI_LAYER_LEVEL_FIGHTGROUND;

            }

            return _fightground; 

        }

    }



    public static GameObject temp

    {

        get 

        {

            if (_temp == null)

            {

                // The holder is made inactive right after creation, so anything reparented under
                // it stops rendering and receiving input.
                _temp = NGUITools.AddChild(uiRoot.gameObject);

                _temp.name = "GameUIToolsTemp";

                _temp.SetActive(false);

            }

            return _temp;

        }

    }



    public static Font font

    {

        get 

        {

            if (_font == null)

            {

                // FindObjectsOfTypeAll scans every loaded Font object, including assets that are
                // not in the scene. When no loaded font is named "Arial", the getter returns null
                // and repeats the scan on each access.
                Font[] fonts = Resources.FindObjectsOfTypeAll<Font>();

                foreach (Font fo in fonts)

                {

                    if (fo.name == "Arial")

                    {

                        _font = fo;

                        break;

                    }

                }

            }

            return _font;

        }

    }



    public static float uiRatio

    {

        get 

        {

            // This is UI units per screen pixel. For example, an activeHeight of 720 on a
            // 1440-pixel-high screen gives 0.5, so a 2560-pixel-wide screen yields a uiWidth of
            // 1280.
            return uiRoot != null ? (float) uiRoot.activeHeight / (float) Screen.height : 1f;

        }

    }



    public static float uiWidth

    {

        get

        {

            return uiRatio * Screen.width;

        }

    }



    public static float uiHeight

    {

        get

        {

            return uiRatio * Screen.height;

        }

    }



    #endregion





    #region" UI层级深度管理 "







    //前置一个物体（会保证层级尽量在统一层级内，避免跨层级切换）

    public static void ToTop(GameObject tag, GameObject go, bool isSetWidget = false){

        // The early return compares against the last object raised by any call, whatever tag was
        // used.
        if (_top == go) return;



        int depth = 0;

        // Panels already at or above the tag's band ceiling are skipped, so the new base depth
        // stays inside the band. For example, if the message panel holds children at depths 500000
        // and 500003, depth becomes 500003 and go's panels are renumbered starting at 500004.
        UIPanel[] panels = tag.GetComponentsInChildren<UIPanel>(true);

        foreach (UIPanel p in panels) {

            if (GameUITools.IsUILayerOverLevel(tag, p.depth))

                continue;

            else {

                if (depth == 0 || p.depth > depth) {

                    depth = p.depth;

                }

            }

        }



        // When widgets are included, their depths also compete for the highest value, because
        // widget and panel depths share the renumbering done by ResetDepth.
        if (isSetWidget)

        {

            UIWidget[] widgets = tag.GetComponentsInChildren<UIWidget>(true);

            foreach (UIWidget w in widgets)

            {

                if (depth == 0 || w.depth > depth)

                {

                    depth = w.depth;

                }

            }

        }

       

        _top = go;

        //重设前置物体的层级

        ResetDepth(go, depth + 1, isSetWidget);

    }



    //重设当前层级

    static void ResetDepth(GameObject tag, int depth, bool isSetWidget)

    {

        // All distinct depths under tag are gathered into one sorted list. Each component is then
        // moved to its rank in that list plus the base depth, which closes gaps while keeping
        // relative order and ties.
        List<int> list = new List<int>();

        UIPanel[] panels = tag.GetComponentsInChildren<UIPanel>(true);

        foreach (UIPanel p in panels)

        {

            if (!list.Contains(p.depth))

            {

                list.Add(p.depth);

            }

        }



        UIWidget[] widgets = null;

        if (isSetWidget)

        {

            widgets = tag.GetComponentsInChildren<UIWidget>(true);

            foreach (UIWidget w in widgets)

            {

                if (!list.Contains(w.depth))

                {

                    list.Add(w.depth);

                }

            }

        }



        // Worked example: panel depths 5, 2, 5 and 9 with a base of 11 give the sorted list [2, 5,
        // 9]. The panels then become 12, 11, 12 and 13.
        list.Sort();



        foreach (UIPanel p in panels)

        {

            // IndexOf searches the sorted list of original depths, so a component's depth must not
            // change between collection and this loop.
            p.depth = list.IndexOf(p.depth) + depth;

        }



        if (isSetWidget)

        {

            foreach (UIWidget w in widgets)

            {

                w.depth = list.IndexOf(w.depth) + depth;

            }

        }

    }



    /// <summary>
    /// This returns one more than the highest panel depth found anywhere under container, including
    /// inactive panels. No panels gives 0, and depths 3 and 7 give 8.
    /// </summary>
    public static int CalcNextPanelDepth(GameObject container)

    {

        int num = -1;

        UIPanel[] componentsInChildren = container.GetComponentsInChildren<UIPanel>(true);

        for (int i = 0, imax = componentsInChildren.Length; i < imax; ++i)

        {

            num = Mathf.Max(num, componentsInChildren[i].depth);

        }

        return num + 1;

    }





    #endregion" UI层级深度管理 "





    //将GameObject加入某个父节点，并重设父节点的大小

    public static void AddChild(GameObject parent, GameObject go)

    {

        go.transform.parent = parent.transform;

        // The child takes the parent's own local scale, not a scale of one.
        go.transform.localScale = parent.transform.localScale;

    }



    public static void AddToMessage(GameObject obj)

    {

        // The object is raised before it is reparented. Its own panels are therefore not yet under
        // message and cannot count toward the highest depth the scan finds.
        ToTop(message.gameObject, obj.gameObject, false);

        AddChild(message.gameObject, obj.gameObject);

    }



    /// <summary>
    /// Maps a bare object name to every relative path at which that name occurs under one root.
    /// Paths are kept in the order the scan added them, so several objects with the same name are
    /// all kept.
    /// </summary>
    protected class UINamePathMap

    {

        Dictionary<string, List<string>> map;

        public UINamePathMap()

        {

            map = new Dictionary<string, List<string>>();

        }



        /// <summary>
        /// An empty result means the name was not found, and FindChild turns an empty path into
        /// null.
        /// </summary>
        public string GetPath(string name)

        {

            string result = "";

            List<string> tmp;

            // A bare name returns the first path recorded for it, which is the first match in the
            // scan's depth-first, last-child-first order.
            if (!name.Contains("/"))

            {

                if (map.ContainsKey(name))

                {

                    tmp = map[name];

                    if (tmp.Count > 0)

                    {

                        result = tmp[0];

                    }

                }

            }

            else

            {

                // For a partial path such as "btn/lb", the lookup key is the last segment, "lb".
                // The stored paths are then tested as plain string suffixes, for example
                // "panel/btn/lb".
                string tmpName = name.Substring(name.LastIndexOf('/') + 1);

                if (map.ContainsKey(tmpName))

                {

                    tmp = map[tmpName];

                    if (tmp.Count > 0)

                    {

                        // The list is searched from the end, so among several suffix matches the
                        // one recorded last wins.
                        for (int i = tmp.Count - 1; i >= 0; i--)

                        {

                            if (tmp[i].EndsWith(name))

                            {

                                result = tmp[i];

                                break;

                            }

                        }

                        // When no recorded path ends with the requested text, the first path for
                        // the last segment is used as a fallback.
                        if (result.Equals(""))

                        {

                            result = tmp[0];

                        }

                    }

                }



            }

            return result;

        }



        /// <summary>
        /// A name that appears more than once just gains another path entry, and no duplicate paths
        /// are removed.
        /// </summary>
        public void AddPath(string name, string path)

        {

            if (!map.ContainsKey(name))

            {

                map[name] = new List<string>();

            }

            map[name].Add(path);

        }

    }



    /// <summary>
    /// The name map cache is keyed by the caller-supplied tagFullName. A cached map is not
    /// refreshed when the hierarchy changes until RebuildNameMap is called.
    /// </summary>
    static Dictionary<string, UINamePathMap> nameMaps = new Dictionary<string, UINamePathMap>();



    /// <summary>
    /// The root is visited with a null prefix and is never recorded. Its direct children get the
    /// prefix "" and so record just their own name, and deeper objects record "a/b/c". The result
    /// is a path relative to the root, which is the form Transform.FindChild expects.
    /// </summary>
    static void GetFindNames(UINamePathMap nameMap, Transform go, string prefix = null)

    {

        string name = go.name;

        if (prefix == null)

        {

            prefix = "";

        }

        else

        {

            if (prefix.Equals(""))

            {

                prefix = name;

            }

            else

            {

                prefix = prefix + "/" + name;

            }



            nameMap.AddPath(name, prefix);

        }



        Transform tr = go.transform;

        int childCount = tr.childCount;

        

        if (childCount > 0)

        {

            // Children are walked from last to first. This ordering decides which duplicate-named
            // object becomes entry 0 in GetPath.
            for (int i = childCount - 1; i >= 0; i--)

            {

                GetFindNames(nameMap, tr.GetChild(i), prefix);

            }

        }



    }

    public static GameObject FindByName(GameObject tag, string tagFullName, string name)

    {

        UINamePathMap map = null;

        // An empty or null tagFullName builds a throwaway map on every call. A non-empty key
        // builds the map once and reuses it on later calls.
        if (string.IsNullOrEmpty(tagFullName))

        {

            map = new UINamePathMap();

            GetFindNames(map, tag.transform);

        }

        else if (!nameMaps.ContainsKey(tagFullName))

        {

            map = new UINamePathMap();

            GetFindNames(map, tag.transform);

            nameMaps[tagFullName] = map;

        }

        else

        {

            map = nameMaps[tagFullName];

        }

        return FindChild(tag, map.GetPath(name));

    }



    /// <summary>
    /// Call this after children are added, removed or renamed under tag, because FindByName keeps
    /// serving the cached map until then.
    /// </summary>
    public static void RebuildNameMap(GameObject tag, string tagFullName)

    {

        UINamePathMap map = new UINamePathMap();

        GetFindNames(map, tag.transform);

        nameMaps[tagFullName] = map;

    }



    //只显示字符，不显示表现， 理论上不允许该接口被外部调用（底层接口使用时添加提示,DebugMsg，ShowMsg）

    public static void DebugMsg(string msg)

    {

        // The text is shown through the same queue as ShowMsg and is also written as a warning
        // log.
        ShowMsg(msg);

        DebugUtil.LogWarning(msg);

    }



    public static void ShowMsg(string msg, bool beTheFirst = false)

    {

        // Null or empty text is dropped silently. beTheFirst is forwarded to the message container
        // unchanged.
        if (string.IsNullOrEmpty(msg)) return;

        AwardMsgInfo info = new AwardMsgInfo(msg);



        AwardMsgContainer.inst.Add(info, beTheFirst);

    }



    /// <summary>
    /// The rect is created on the UI layer but not parented. The default Sprites shader material
    /// and a new 32x32 RGB texture with no mipmaps give the widget something to draw, and color and
    /// alpha set its tint.
    /// </summary>
    public static UITexture CreatRect(int w, int h, Color color, float alpah = 1f)

    {

        UITexture rect = Creat<UITexture>();

        rect.name = "rect";



        rect.leftAnchor.absolute = 0;

        rect.topAnchor.absolute = 0;

        rect.rightAnchor.absolute = w;

        rect.bottomAnchor.absolute = h;



        rect.width = w;

        rect.height = h;

        rect.color = color;

        rect.alpha = alpah;

        rect.material = new Material(Shader.Find("Sprites/Default"));

        rect.mainTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);

        rect.type = UIBasicSprite.Type.Simple;



        return rect;

    }



    public static string prettyTime(float sec, bool showSeconds = false)

    {

        string time = "";

        // Worked example: 3725 seconds gives 1 hour, then floor(125/60) = 2 minutes, and with
        // showSeconds round(3725 % 60) = 5 seconds. Each part is a number followed by its Chinese
        // unit suffix.
        if (sec >= 3600)

        {

            time += Mathf.Floor(sec / 3600f) + "小时";

        }



        // Below 60 seconds with showSeconds off, the whole string is replaced by a fixed "under
        // one minute" text. With showSeconds on, only the seconds part is produced, for example 45
        // seconds. A whole number of hours with showSeconds off still shows 0 minutes.
        if (sec >= 60)

        {

            time += Mathf.Floor((sec % 3600) / 60f) + "分钟";

        }

        else if (!showSeconds)

            time = "小于1分钟";



        if (showSeconds) time += Mathf.Round(sec % 60) + "秒";



        return time;

    }



    #region" NETUI "

    /// <summary>
    /// The new object is placed on the UI Root's layer so the UI camera renders it. It has no
    /// parent until the caller assigns one.
    /// </summary>
    public static GameObject Creat()

    {

        return new GameObject(){name = "newCreat", layer = uiLayer};

    }



    public static T Creat<T>() where T : Component

    {

        GameObject go = Creat();

        T uiCom = go.AddComponent<T>();



        return uiCom;

    }



    /// <summary>
    /// The label uses the cached Arial font, which can be null when that font is not loaded.
    /// </summary>
    public static UILabel CreatLab()

    {

        UILabel lb = Creat<UILabel>();

        lb.trueTypeFont = font;

        return lb;

    }



    public static GameObject AddNewChild(GameObject parent, GameObject tag)

    {

        if (tag == null)

        {

            return null;

        }



        // The template is switched on only while it is cloned, so the copy comes out active.
        // Afterwards it is set back to the template's activeInHierarchy value.
        bool tagState = tag.activeInHierarchy;

        tag.SetActive(true);

        GameObject newChild = NGUITools.AddChild(parent, tag);

        // The copy is renamed to the template's name, which keeps later lookups by name, such as
        // FindChild or FindByName, working on clones.
        newChild.name = tag.name;



        tag.SetActive(tagState);



        return newChild;

    }



    public static T AddNewChild<T>(GameObject parent, GameObject tag) where T : Component

    {

        GameObject newChild = AddNewChild(parent, tag);



        if (newChild == null)

        {

            return null;

        }



        // The component is fetched or added on the copy, so T does not need to exist on the
        // template. A null template gives null.
        T com = newChild.AddMissingComponent<T>();

        return com;

    }



    /// <summary>
    /// The template is the GameObject that owns t, and the result is the matching component on the
    /// new copy.
    /// </summary>
    public static T AddNewChild<T>(GameObject parent, T t) where T : Component

    {

        T com = AddNewChild<T>(parent, t.gameObject);

        return com;

    }



    //寻找子物体（可带路径）

    public static GameObject FindChild(GameObject tag, string name)

    {

        // A null tag or an empty path gives null. This is how an empty result from GetPath becomes
        // a null return.
        if (tag == null || string.IsNullOrEmpty(name))

        {

            return null;

        }



        // The name may be a slash-separated path relative to tag. Only active and inactive
        // children at that exact path are matched.
        Transform childT = tag.transform.FindChild(name);

        if (childT != null) return childT.gameObject;



        return null;

    }



    //寻找子物体（可带路径）

    public static T FindChild<T>(GameObject tag, string name) where T : Component

    {

        GameObject childGo = GameUITools.FindChild(tag, name);



        if (childGo == null) return null;



        // A found child always yields a T, because T is added when it is missing. Null comes back
        // only when the child itself does not exist.
        T childCom = childGo.AddMissingComponent<T>();

        return childCom;

    }



    public static void Destroy(GameObject tag)

    {

        if (tag != null)

        {

            // In play mode, GameObject.Destroy is deferred to the end of the frame. Reparenting
            // under the inactive holder first hides the object and removes it from its old
            // parent's child list straight away. Edit mode cannot use Destroy, so the object is
            // destroyed immediately there.
            if (Application.isPlaying)

            {

                AddChild(temp, tag);

                GameObject.Destroy(tag);

            }

            else

            {

                GameObject.DestroyImmediate(tag);

            }

        }

    }



    public static void GridChildNum(UIGrid uiGrid, int num)

    {

        int childCount = uiGrid.transform.childCount;

        for (int i = 0; i < childCount; i++)

        {

            GameObject go = uiGrid.transform.GetChild(i).gameObject;

            // The first num children, counted by sibling order, are shown and the rest are hidden.
            // A num of 0 hides them all, and a num at or above the child count shows them all.
            // Reposition then re-lays out the visible children.
            go.SetActive(i < num);

        }

        uiGrid.Reposition();

    }



    public static void ClearChild(GameObject tag)

    {

        int count = tag.transform.childCount;

        if (count > 0)

        {

            // Destroy moves each child away from tag at once, which shrinks the child list.
            // Walking from the highest index downward keeps every remaining index valid.
            for (int i = count - 1; i >= 0; i--)

            {

                GameUITools.Destroy(tag.transform.GetChild(i).gameObject);

            }

        }

    }

    #endregion

    #region 变灰

    /// <summary>
    /// This sets gray on every widget type under go, inactive ones included. GreyChildren touches
    /// only sprites and labels.
    /// </summary>
    public static void SetGray(GameObject go, bool isGray)

    {

        UIWidget[] sprites = go.GetComponentsInChildren<UIWidget>(true);

        foreach (UIWidget sp in sprites)

        {

            sp.gray = isGray;

        }

    }

    /// <summary>

    /// 满足需求所设置的变灰(设置字体颜色为灰色)

    /// </summary>

    public static void SetLabelToGray(GameObject go)

    {

        UILabel[] sprites = go.GetComponentsInChildren<UILabel>(true);

        foreach (UILabel sp in sprites)

        {

            sp.color = new Color(0xE6 / 255f, 0xE6 / 255f, 0xE6 / 255f);

        }

    }



    /// <summary>
    /// Labels are tinted through mixColor, and sprites have their color replaced. Other widget
    /// kinds are left alone, and passing false restores plain white.
    /// </summary>
    public static void SetDark(GameObject go, bool isDark)

    {

        Color color = ColorConst.Color_Dark;

        if (!isDark)

            color = new Color(1f, 1f, 1f, 1f);



        UILabel[] labs = go.GetComponentsInChildren<UILabel>(true);

        foreach (UILabel lbl in labs)

            lbl.mixColor = color;



        UISprite[] sps = go.GetComponentsInChildren<UISprite>(true);

        foreach (UISprite sp in sps)

            sp.color = color;

    }



     /// <summary>
     /// This works like SetDark but takes any colour, using the same label mixColor and sprite
     /// color split.
     /// </summary>
     public static void SetMixColor(GameObject go, Color color)

    {

        Color tcolor = color;

        UILabel[] labs = go.GetComponentsInChildren<UILabel>(true);

        foreach (UILabel lbl in labs)

            lbl.mixColor = tcolor;



        UISprite[] sps = go.GetComponentsInChildren<UISprite>(true);

        foreach (UISprite sp in sps)

            sp.color = tcolor;

    }

  /// <summary>

    /// 设置字体颜色为白色

    /// </summary>

    public static void SetLabelToWhite(GameObject go)

    {

        UILabel[] sprites = go.GetComponentsInChildren<UILabel>(true);

        foreach (UILabel sp in sprites)

        {

            sp.color = new Color(1,1,1);

        }

    }

    #endregion



    //销毁特效（无音效音频之类表现赋值，预制上只现在了特效组件）

    public static void DestroyEffects(List<UIEffectDisplay> effects)

    {

        if (effects == null) return;



        // Entries are removed from the front one at a time, each before its DestroyEffect runs, so
        // the caller's list ends up empty.
        while (effects.Count > 0)

        {

            UIEffectDisplay uied = effects[0];

            effects.RemoveAt(0);

            uied.DestroyEffect();

        }

    }



    //判断是否父子关系

    public static bool IsChild(GameObject child, GameObject parent)

    {

        // Transform.IsChildOf also returns true when both objects are the same, and it matches
        // descendants at any depth.
        return child.transform.IsChildOf(parent.transform);

    }



    #region" 3D头像接UI "



    /// <summary>
    /// The world point is projected to viewport coordinates with the main scene camera, then mapped
    /// back through the UI camera. z is forced to 0 so the result lies on the UI plane.
    /// </summary>
    public static Vector3 GetWorld2UIPosition(Vector3 wPos)

    {

        Camera wCam = Camera.main;

        Vector3 sPos = wCam.WorldToViewportPoint(wPos);

        Camera uiCam = UICamera.mainCamera;

        Vector3 uiPos = uiCam.ViewportToWorldPoint(sPos);

        return new Vector3(uiPos.x, uiPos.y, 0);

    }



    public static Vector3 SetUI2AdaptWorldPosition(GameObject ui, Vector3 wPos)

    {

        Vector3 uiPos = GetWorld2UIPosition(wPos);

        ui.transform.position = uiPos;



        Vector3 uiLPos = ui.transform.localPosition;

        // After the world position is applied, the local x and y are rounded to whole units and
        // the local z is reset to 0. The rounded local position is returned.
        Vector3 lPos = new Vector3(Mathf.RoundToInt(uiLPos.x), Mathf.RoundToInt(uiLPos.y));

        ui.transform.localPosition = lPos;



        return lPos;

    }

    #endregion



    #region" 根据显示长度，设置文本块长度，查看文本块高度接口 "

    public static int GetUILabelHeightWhenConstainWidth(UILabel label, int width, bool keepCharCount = false)

    {

        //存储当前排版信息

        label.UpdateNGUIText();

        // NGUIText is shared static layout state, and UpdateNGUIText loads this label's settings
        // into it. Values are read from it right away, before anything else can change it.
        int _rectWidth = NGUIText.rectWidth;

        int _rectHeight = NGUIText.rectHeight;

        float _finalLineHeight = NGUIText.finalLineHeight;

        int _maxLines = NGUIText.maxLines;

        String _text = label.text;



        //被影响的排版信息

        bool _encoding = NGUIText.encoding;

        bool _useSymbols = NGUIText.useSymbols;

        float _finalSpacingX = NGUIText.finalSpacingX;

        float _fontScale = NGUIText.fontScale;



        NGUIText.rectWidth = width;



        // A label with no usable rect or line height returns 0. The temporary width is undone on
        // this path and on the main path, so NGUIText.rectWidth is left as it was, and only the
        // local copy uses the requested width.
        if (_rectWidth < 1 || _rectHeight < 1 || _finalLineHeight <= 0.0f)

        {

            //rectHeight值未知

            NGUIText.rectWidth = _rectWidth;

            return 0;

        }

        NGUIText.rectWidth = _rectWidth;

        _rectWidth = width;



        // The line limit comes from the label's current rect height divided by the line height,
        // further limited by maxLines when that is set. For example, a height of 100 with a line
        // height of 24 and no maxLines gives floor(4.17 + 0.01) = 4.
        float height = _maxLines > 0 ? Mathf.Min(_rectHeight, _finalLineHeight * _maxLines) : _rectHeight;

        int maxLines = _maxLines > 0 ? _maxLines : 1000000;

        maxLines = Mathf.FloorToInt(Mathf.Min(maxLines, height / _finalLineHeight) + 0.01f);



        // Empty text is measured as a single space, so it still counts as one line.
        if (string.IsNullOrEmpty(_text)) _text = " ";

        NGUIText.Prepare(_text);



        StringBuilder _finalText = new StringBuilder();

        int size = _text.Length;

        float remainingWidth = _rectWidth;

        int start = 0;

        int offset = 0;

        int lines = 1;

        char prev = (char)0;

        bool isLineStart = true;

        bool lineIsEmpty = true;

        bool fits = true;

        bool eastern = false;



        while (offset < size)

        {

            char ch = _text[offset];

            // Once any code point above 12287 is seen, the flag stays set for the rest of the
            // text. From then on, spaces no longer mark word boundaries and lines can break
            // between any two characters.
            if (ch > 12287) eastern = true;



            #region" 处理本行结尾 "



            // An explicit newline starts a new line with the full width available. When the line
            // limit has already been reached, scanning stops instead.
            if (ch == '\n')

            {

                if (lines == maxLines)

                {

                    break;

                }



                remainingWidth = _rectWidth;



                // Add the previous word to the final string

                if (start < offset)

                    _finalText.Append(_text.Substring(start, offset - start + 1));

                else

                    _finalText.Append(ch);

                isLineStart = true;



                ++lines;

                prev = (char)0;

                start = offset + 1;

                lineIsEmpty = true;

            }

            #endregion" 处理本行结尾 "



            #region" 处理本行内 "



            else if (_encoding && NGUIText.ParseSymbol(_text, ref offset))

            {

                // ParseSymbol has already moved offset past the markup, and the decrement cancels
                // the shared increment at the end of the loop.
                --offset;

                // Don't let the line be empty after we've parsed a symbol

                lineIsEmpty = false;

            }

            else

            {

                BMSymbol symbol = _useSymbols ? NGUIText.GetSymbol(_text, offset, size) : null;

                float glyphWidth;



                if (symbol == null)

                {

                    float w = NGUIText.GetGlyphWidth(ch, prev);

                    // Characters the font cannot measure are skipped without using up any width.
                    if (w == 0f)

                    {

                        // invalid character

                        ++offset;

                        continue;

                    }

                    glyphWidth = _finalSpacingX + w;

                }

                else

                {

                    glyphWidth = _finalSpacingX + symbol.advance * _fontScale;

                }



                remainingWidth -= glyphWidth;



                // In non-eastern text, a space commits the word before it together with the space.
                // The next overflow can then push only the following word down to a new line.
                if (IsSpace(ch) && !eastern && start < offset)

                {

                    int end = offset - start + 1;



                    // On the last allowed line, when the width has just run out, the trailing
                    // space is left off the committed word.
                    if (lines == maxLines && remainingWidth <= 0f && offset < size)

                    {

                        char c = _text[offset];

                        if (c < ' ' || IsSpace(c)) --end;

                    }



                    _finalText.Append(_text.Substring(start, end));

                    lineIsEmpty = false;

                    start = offset + 1;

                    prev = ch;

                }



                if (Mathf.RoundToInt(remainingWidth) < 0)

                {

                    // Nothing committed on this line, or no more lines left, means the text must
                    // break inside the word. Otherwise the else branch rewinds offset to the start
                    // of the word so the whole word moves to the next line.
                    if (lineIsEmpty || lines == maxLines)

                    {

                        _finalText.Append(_text.Substring(start, Mathf.Max(0, offset - start)));



                        bool space = IsSpace(ch);

                        if (!space && !eastern) fits = false;



                        if (lines++ == maxLines)

                        {

                            start = offset;

                            break;

                        }

                        // With keepCharCount, a trailing space is turned into the newline rather
                        // than a newline being appended, so the character count does not change.
                        if (keepCharCount)

                        {

                            ReplaceSpaceWithNewline(ref _finalText);

                        }

                        else

                        {

                            NGUIText.EndLine(ref _finalText);

                        }

                        lineIsEmpty = true;



                        // A break at a space drops that space and starts the new line at full
                        // width. A break at any other character carries that glyph onto the new
                        // line, so its width is charged there.
                        if (space)

                        {

                            start = offset + 1;

                            remainingWidth = _rectWidth;

                        }

                        else

                        {

                            start = offset;

                            remainingWidth = _rectWidth - glyphWidth;

                        }

                        prev = (char)0;

                    }

                    else

                    {

                        // Setting offset to start - 1 followed by the ++offset below restarts
                        // measurement at the first character of the word that did not fit.
                        lineIsEmpty = true;

                        remainingWidth = _rectWidth;

                        offset = start - 1;

                        prev = (char)0;

                        if (lines++ == maxLines)

                        {

                            break;

                        }

                        if (keepCharCount)

                        {

                            ReplaceSpaceWithNewline(ref _finalText);

                        }

                        else

                        {

                            NGUIText.EndLine(ref _finalText);

                        }



                        ++offset;

                        continue;

                    }

                }

                else prev = ch;



                // Advance the offset past the symbol

                if (symbol != null)

                {

                    // Multi-character symbols are skipped as one unit. Kerning against the
                    // previous character is reset afterwards.
                    offset += symbol.length - 1;

                    prev = (char)0;

                }

            }

            #endregion" 处理本行内 "



            ++offset;

        }



        //Ended mid-way through processing a line

        if (start < offset) _finalText.Append(_text.Substring(start, offset - start));



        // Only the line count drives the result, and _finalText is not used to compute it. For
        // example, 3 lines at a line height of 24 gives 72.
        int totalHeight = Mathf.RoundToInt(lines * _finalLineHeight);

        return totalHeight;

    }



    static void ReplaceSpaceWithNewline(ref StringBuilder s)

    {

        int count = s.Length - 1;

        // Only a trailing space is rewritten. A builder holding a single character is never
        // changed because count is 0.
        if (count > 0 && IsSpace(s[count]))

            s[count] = '\n';

    }



    /// <summary>
    /// This recognises the ordinary space, the hair space, the zero-width space and the thin space.
    /// </summary>
    static bool IsSpace(int ch)

    {

        return ch == ' ' || ch == '\u200a' || ch == '\u200b' || ch == '\u2009';

    }

    #endregion



    #region 居中

    //把目标对象他的某个“中心点”对准自己.moveParent:当true时移动目标对象的父，当false时移动目标对象自己

    //用于解决目标对象的父（非本对象）有缩放/旋转时不能精准的移动到需要居中的位置

    public static void CenterOn(UIWidget target, UIWidget center, bool moveParent=false)

    {

        Vector3[] centerCorners = center.worldCorners;

        Vector3[] targetCorners = target.worldCorners;

        UIPanel panel = target.gameObject.GetComponentInParent<UIPanel>();

        // The offset is in the space of target's enclosing panel. Adding it to a localPosition is
        // exact only when that parent space has the panel's scale and rotation, which is why
        // moveParent exists.
        Vector3 localOffset = GameUITools.CenterOffset(target, center);

        if (moveParent)

            target.transform.parent.localPosition += localOffset;

        else

            target.transform.localPosition += localOffset;

    }



    //计算出目标对象要移动到中心点的偏移值

    public static Vector3 CenterOffset(UIWidget target, UIWidget center)

    {

        // Corners 0 and 2 are opposite corners, so their average is the rectangle centre. Example:
        // centres that land at (100, 50) and (40, 10) in the panel's local space give an offset of
        // (60, 40).
        Vector3[] centerCorners = center.worldCorners;

        Vector3[] targetCorners = target.worldCorners;

        UIPanel panel = target.gameObject.GetComponentInParent<UIPanel>();

        Transform panelTrans = panel.cachedTransform;



        //计算两个对象中心点的世界坐标

        Vector3 worldCenterPos = (centerCorners[2] + centerCorners[0]) * 0.5f;

        Vector3 worldTargetCenterPos = (targetCorners[2] + targetCorners[0]) * 0.5f;



        //转化为同一参考物体下的坐标，而后进行比较。求出两个对象本地坐标的差值

        Vector3 localOffset = panelTrans.transform.InverseTransformPoint(worldCenterPos) - panelTrans.transform.InverseTransformPoint(worldTargetCenterPos);



        return localOffset;

    }



    /// <summary>
    /// This is the same computation as the widget overload, but it centres on a panel's world
    /// corners instead of a widget's.
    /// </summary>
    public static Vector3 CenterOffset(UIWidget target, UIPanel center)

    {

        Vector3[] centerCorners = center.worldCorners;

        Vector3[] targetCorners = target.worldCorners;

        UIPanel panel = target.gameObject.GetComponentInParent<UIPanel>();

        Transform panelTrans = panel.cachedTransform;



        //计算两个对象中心点的世界坐标

        Vector3 worldCenterPos = (centerCorners[2] + centerCorners[0]) * 0.5f;

        Vector3 worldTargetCenterPos = (targetCorners[2] + targetCorners[0]) * 0.5f;

        //转化为同一参考物体下的坐标，而后进行比较。求出两个对象本地坐标的差值

        Vector3 localOffset = panelTrans.transform.InverseTransformPoint(worldCenterPos) - panelTrans.transform.InverseTransformPoint(worldTargetCenterPos);

        return localOffset;

    }

    #endregion



    //t下挂的所有精灵和文字变灰

    public static void GreyChildren(Transform t, bool gray = true, bool includeInactive = true)

    {

        // Sprites and labels are changed, but other widget kinds are not. includeInactive controls
        // whether hidden descendants are included.
        if (t == null) return;



        UISprite[] sprites = t.GetComponentsInChildren<UISprite>(includeInactive);

        UILabel[] labels = t.GetComponentsInChildren<UILabel>(includeInactive);

        foreach (UISprite sprite in sprites)

        {

            sprite.gray = gray;

        }



        foreach (UILabel label in labels)

        {

            label.gray = gray;

        }

    }



    public static void GreySpriteChildren(Transform t, bool gray = true)

    {

        UISprite[] sprites = t.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in sprites)
        {

            sprite.gray = gray;
        }

    }



    public static void GreyOneChild<T>(Transform t, string name, bool gray = true) where T : Component

    {

        if (t == null) return;



        // FindChild<T> adds T to the named child if it is missing. Only UISprite and UILabel then
        // have their gray set, and any other T is left unchanged apart from that added component.
        T tSprite = GameUITools.FindChild<T>(t.gameObject, name);

        if (typeof(T).Equals(typeof(UISprite)))

        {

            UISprite gSprite = tSprite as UISprite;

            gSprite.gray = gray;

        }

        else if (typeof(T).Equals(typeof(UILabel)))

        {

            UILabel gLabel = tSprite as UILabel;

            gLabel.gray = gray;

        }

    }



    //模型克隆之后不会更改层级，可以用此方法批量设置层级

    public static void SetModelLayerRecursively(GameObject go, int layer)

    {

        // GetComponentsInChildren<Transform>(true) includes go itself and every inactive
        // descendant, so the whole tree ends up on one layer.
        Transform[] transforms = go.GetComponentsInChildren<Transform>(true);



        foreach (Transform tr in transforms)

        {

            tr.gameObject.layer = layer;

        }

    }



    //计算摄像机根据焦点，方向和距离需要的位置

    public static Vector3 CaculateCameraPos(Camera camera,Vector3 focus,Quaternion rotation,float distance)

    {

        // The camera is placed behind the focus along the rotated local -z axis. Example: identity
        // rotation, focus at the origin and distance 10 give (0, 0, -10). Orthographic cameras
        // always use 30, whatever distance is passed.
        return focus + rotation * new Vector3(0f, 0f, camera.orthographic ? -30f : -distance);

    }



    //强制重绘界面

    public static void PanelBlink(UIPanel p)

    {

        // The first queued action rebuilds the draw calls and marks the panel dirty. It then
        // queues a second rebuild through FrameSlicer, so the panel is redrawn twice in sequence.
        FrameSlicer.Slice(FrameActionType.Public, () =>

        {

            p.RebuildAllDrawCalls();

            p.SetDirty();



            FrameSlicer.Slice(FrameActionType.Public, () =>

            {

                p.RebuildAllDrawCalls();

            });

        });

    }



    /// <summary>
    /// The selected tab's first label turns white and is centred vertically at y 0. A tab with no
    /// label is left untouched.
    /// </summary>
    public static void TabSelect(GameObject go)

    {

        UILabel lb = go.GetComponentInChildren<UILabel>();

        if (lb == null) return;

        lb.color = Color.white;

        Vector3 pos = lb.transform.localPosition;

        pos.y = 0;

        lb.transform.localPosition = pos;

    }



    public static void TabUnselect(GameObject go)

    {

        UILabel lb = go.GetComponentInChildren<UILabel>();

        if (lb == null) return;

        UIWidget lb2Wid = lb.GetComponent<UIWidget>();

        lb.color = ColorConst.TabGreen;

        Vector3 pos = lb.transform.localPosition;

        // The offset uses integer division, so a label height of 30 gives y = -7.
        pos.y = -lb2Wid.height / 4;

        lb.transform.localPosition = pos;

    }



    public static void TabSelect2(GameObject go)

    {

        // This variant needs a child named "lb" and a UISprite on the tab itself. The selected
        // state uses y -6 and swaps the sprite to the selected frame name.
        UILabel lb = go.transform.Find("lb").GetComponent<UILabel>();

        UISprite sp = go.GetComponent<UISprite>();

        if (lb == null || sp == null) return;

        lb.color = Color.white;

        Vector3 pos = lb.transform.localPosition;

        pos.y = -6;

        lb.transform.localPosition = pos;

        sp.spriteName = "button_buzhenfenyeanniu2";

    }



    public static void TabUnselect2(GameObject go)

    {

        UILabel lb = go.transform.Find("lb").GetComponent<UILabel>();

        UISprite sp = go.GetComponent<UISprite>();

        if (lb == null || sp == null) return;

        UIWidget lb2Wid = lb.GetComponent<UIWidget>();

        lb.color = ColorConst.TabGreen;

        Vector3 pos = lb.transform.localPosition;

        // This is half the label height in integer division, so a height of 30 gives y = -15.
        pos.y = -lb2Wid.height / 2;

        lb.transform.localPosition = pos;

        sp.spriteName = "button_buzhenfenyeanniu1";

    }



    public static void DoWithDiamondIcon(string text)

    {

        // Each occurrence of the separator text becomes an icon unit between text pieces. For
        // example, "cost 10" followed by the separator splits into ["cost 10", ""], giving a text
        // unit, icon 1, then an empty text unit.
        string[] strs = text.Split(new string[] { "钻石" }, StringSplitOptions.None);



        PopupConfirmView.instance.StartAddUnit();

        for (int i = 0; i < strs.Length; i++)

        {

            string str = strs[i];

            PopupConfirmView.instance.AddRichTextUnit(str);

            if (i < strs.Length - 1)

                PopupConfirmView.instance.AddRichIconUnit(1);

        }

        PopupConfirmView.instance.FinishAddUnit();

    }



    /// <summary>
    /// This builds the same split as DoWithDiamondIcon, but on its own separator text and with icon
    /// id 3.
    /// </summary>
    public static void DoWithGoldIcon(string text)

    {

        string[] strs = text.Split(new string[] { "金币" }, StringSplitOptions.None);



        PopupConfirmView.instance.StartAddUnit();

        for (int i = 0; i < strs.Length; i++)

        {

            string str = strs[i];

            PopupConfirmView.instance.AddRichTextUnit(str);

            if (i < strs.Length - 1)

                PopupConfirmView.instance.AddRichIconUnit(3);

        }

        PopupConfirmView.instance.FinishAddUnit();

    }



    public static void AddBgCollider(GameObject go, Action<GameObject> OnClick)

    {

        UIPanel panel = go.GetComponent<UIPanel>();

        // The minimum starts at -1 and only moves down, so the cover's depth is at most -1. That
        // places it below every widget in the panel that has a non-negative depth.
        int minDepth = -1;

        if (panel == null)

        {

            panel = go.GetComponentInParent<UIPanel>();

        }



        if (panel != null)

        {

            UIWidget[] ws = panel.GetComponentsInChildren<UIWidget>(true);

            foreach (UIWidget w in ws)

            {

                if (w.depth < minDepth)

                {

                    minDepth = w.depth;

                }

            }

        }

        // The cover is an invisible widget with a 10000 by 10000 collider, so it catches clicks
        // anywhere behind go's content. AddChild also gives it go's local scale.
        GameObject cover = new GameObject();

        BoxCollider box = NGUITools.AddMissingComponent<BoxCollider>(cover);

        UIWidget widget = NGUITools.AddMissingComponent<UIWidget>(cover);

        widget.depth = minDepth;

        GameUITools.AddChild(go, cover);

        cover.name = "Cover";

        box.size = new Vector3(10000, 10000);



        if (OnClick != null)

        {

            UIEventListener.Get(cover).onClick = (g) => { OnClick(g); };

        }

    }



    public static string GetJsonValue(string json, string key)

    {

        string value = "";

        // The key is matched after a '{' or ',' with optional spaces and quotes. The value is
        // captured lazily up to the next ',' or '}', so a value that contains a comma is cut at
        // that comma.
        MatchCollection mc = Regex.Matches(json, "[{,][ \"]*" + key + "[ \"]*:(.+?)[,}]");



        // When the key occurs several times, the last match wins. A missing key gives an empty
        // string, and quotes are stripped from whatever was captured.
        foreach (Match m in mc)

        {

            value = m.Groups[1].Value;

        }

        return value.Replace("\"", "");

    }



    /// <summary>
    /// Coroutines run on the message panel, which is created on demand. Success and failure both
    /// arrive through the single callback, as either the response text or the error text.
    /// </summary>
    public static void GetWWWRes(string url, Action<string> callback)

    {

        message.StartCoroutine(wwwCor(url, callback));

    }



    /// <summary>
    /// The response text goes to callback and the error text to eCallback. A null callback skips
    /// both, whatever the outcome.
    /// </summary>
    public static void GetWWWRes(string url, Action<string> callback, Action<string> eCallback)

    {

        message.StartCoroutine(wwwCor(url, callback, eCallback));

    }



    public static void GetWWWRes(string url, Action<string> callback, float outTime, Action<string> outTimeCallback)

    {

        // The download and the timer share this counter. Whichever finishes first takes it from 1
        // to 0 and runs its callback, and the later one takes it to -1 and is ignored.
        int controlCount = 1;

        Action<string> call = (str) =>

        {

            controlCount--;

            if (controlCount >= 0 && callback != null) callback(str);

        };



        Action call2 = () =>

        {

            controlCount--;

            if (controlCount >= 0 && outTimeCallback != null) outTimeCallback("outTime");

        };



        message.StartCoroutine(wwwCor(url, call));



        message.StartCoroutine(outTimeIEnum(outTime, call2));

    }



    /// <summary>
    /// WaitForSeconds uses scaled time, so the timeout stretches or pauses with Time.timeScale.
    /// </summary>
    static IEnumerator outTimeIEnum(float time, Action callback)

    {

        yield return new WaitForSeconds(time);

        if (callback != null) callback();

    }



    static IEnumerator wwwCor(string url, Action<string> callback)

    {

        WWW www = new WWW(url);

        yield return www;



        if (callback == null)

        {

            yield break;

        }

        else if (string.IsNullOrEmpty(www.error))

        {

            callback(www.text);

        }

        else

            callback(www.error);

    }



    static IEnumerator wwwCor(string url, Action<string> callback, Action<string> eCallback)

    {

        WWW www = new WWW(url);

        yield return www;



        if (callback == null)

        {

            yield break;

        }

        else if (string.IsNullOrEmpty(www.error))

        {

            callback(www.text);

        }

        else

            eCallback(www.error);

    }



    public static string UrlEncode(string str)

    {

        return WWW.EscapeURL(str);

    }



    /// <summary>
    /// Worked examples, with the direction taken as to minus from: (0, 1) gives a raw angle of 90
    /// with cross z of 1, so 360 - 90 = 270, returned as -270. (0, -1) gives 90 with a negative
    /// cross z, returned as -90. Results fall in the range -360 to 0.
    /// </summary>
    public static float Angle2D(Vector3 from, Vector3 to)

    {

        Vector3 v = Vector2.right;//(1,0,0)



        to -= from;



        // Vector2.Angle gives the unsigned angle between 0 and 180, and the sign of the cross
        // product's z tells the two half-planes apart.
        float angle = Vector2.Angle(v, to);



        Vector3 cross = Vector3.Cross(v, to);



        if (cross.z > 0)

        {

            angle = 360 - angle;

        }



        angle *= -1;



        return angle;

    }

#region" 应用 "

    public static void OpenURL(string url)

    {

        Application.OpenURL(url);

    }

#endregion



    //获取该对象在某个父节点下的坐标

    public static Vector2 GetMoveToParentPosition(GameObject tag, GameObject parent)

    {

        Vector3 totalLocalP = Vector3.zero;

        // Local positions are summed up the chain until parent is reached. The scale and rotation
        // of the objects in between are ignored. For example, a local (10, 0) under an
        // intermediate at (5, 5) gives (15, 5).
        for (GameObject go = tag; go != null && go != parent; go = go.transform.parent.gameObject)

        {

            totalLocalP += go.transform.localPosition;

            if (go.transform.parent == null)

            {

                break;

            }

        }



        return new Vector2(totalLocalP.x, totalLocalP.y);

    }



    //如果当前播放动画和即将播放动画是相通名字， 保持原有的动画信息

    public static void ForceCrossFade(Animator animator, string name, float transitionDuration, int layer = 0, float normalizedTime = float.NegativeInfinity)

    {

        animator.Update(0f);

        // The first zero-length Update settles the animator. Playing the next state's hash then
        // jumps straight to the destination of any running transition, and the second Update
        // applies it before the cross-fade starts from there.
        animator.Play(animator.GetNextAnimatorStateInfo(layer).nameHash, layer);

        animator.Update(0f);

        animator.CrossFade(name, transitionDuration, layer, normalizedTime);

    }

} //class
