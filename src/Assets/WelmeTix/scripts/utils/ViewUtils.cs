/*
 * Loads NGUI views and their atlases and fonts through one shared resource manager, which must be
 * assigned through the resourceManager setter before any load call. LoadView first fetches every
 * atlas named in a pipe-separated list and counts completions, then fetches the view, points each
 * sprite at its loaded atlas and each label at its loaded or common font, adds button scaling and
 * hands the object to the caller. GameObjectTalk builds on LoadView to attach a talk panel child
 * to an object, using a pending list so that a panel is loaded only once per object. SetBtnScale
 * adds a scale component to clickable children that have a box collider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewUtils
{
    /// <summary>
    /// Child name given to a created talk panel; GameObjectTalk looks for an existing panel by this
    /// name.
    /// </summary>
    public const string TALK_PANEL_NAME = "TalkPanel";

    /// <summary>
    /// Set only through the write-only property below; every loader dereferences it, so it must be
    /// assigned first.
    /// </summary>
    private static Utils.ResourceManager _resourceManager;
    /// <summary>
    /// True-type font that ReplaceFont puts on labels with no bitmap font; while null, labels keep
    /// their own font.
    /// </summary>
    public static Font commonFont;
    /// <summary>
    /// Objects whose talk panel is being loaded; an entry is removed when its load completes.
    /// </summary>
    private static List<GameObject> GameObjectTalkLoad = new List<GameObject>();

    public static Utils.ResourceManager resourceManager
    {
        set { _resourceManager = value; }
    }

    public static void LoadView(string viewName, string atlasName, Action<GameObject> CallBack, bool isShowLoading = false, bool isShowCover = true)
    {
        // The cover appears only when requested and GetUIViewRes for this view evaluates to false,
        // and the same flag later decides whether to hide it.
        isShowCover = isShowCover && !_resourceManager.GetUIViewRes(viewName);
        if (isShowCover)
        {
            LoadingView.ShowLoadingView(true, "加载中", 0f);
        }

        // Runs only after every listed atlas has reported back, so the view's sprites can be
        // pointed at atlases that are already fetched.
        Action callBack = () =>
        {
            _resourceManager.GetUIView(viewName, obj =>
            {
                UISprite[] sprites = obj.GetComponentsInChildren<UISprite>(true);
                foreach (UISprite s in sprites)
                {
                    // Sprites whose atlas name contains "Icon_" are left untouched; the name comes
                    // from the assigned atlas, or from atlasName when none is assigned.
                    string sName = s.atlas != null ? s.atlas.name : s.atlasName;
                    if (sName != null && sName.Contains("Icon_"))
                    {
                        continue;
                    }
                    LoadAtlas(s);
                }

                UILabel[] labels = obj.GetComponentsInChildren<UILabel>(true);
                foreach (UILabel l in labels)
                {
                    // Labels with a bitmap font have it refetched; all others get the common font.
                    if (l.bitmapFont != null)
                    {
                        LoadFont(l);
                    }
                    else
                    {
                        ReplaceFont(l);
                    }
                }

                SetBtnScale(obj, 0);
                // The atlas and font swaps above happen inside their own fetch callbacks, which
                // need not have run by this call.
                CallBack(obj);
                if (isShowCover)
                {
                    LoadingView.ShowLoadingView(false, "加载中", 0f);
                }
            });
        };

        // For example "CommonViewAtlas|Icon_A" gives two names, while an empty string or "||"
        // gives none, and the view then loads at once.
        string[] atlasNames = atlasName.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        if (atlasNames != null && atlasNames.Length > 0)
        {
            int total = atlasNames.Length;
            int count = 0;
            // The counter is shared by all fetch callbacks; with two names the first callback
            // makes it 1 and the second makes it 2, which starts the view load. If any fetch never
            // calls back, the view is never loaded.
            Action<GameObject> onAtlasLoaded = o =>
            {
                count++;
                if (count >= total)
                {
                    callBack();
                }
            };
            foreach (string name in atlasNames)
            {
                _resourceManager.GetUIAtlas(name, onAtlasLoaded, false);
            }
        }
        else
        {
            callBack();
        }
    }

    public static void ReplaceFont(UILabel lab)
    {
        if (commonFont != null)
        {
            lab.trueTypeFont = commonFont;
        }
    }

    /// <summary>
    /// Loads the atlases and then the fonts one at a time, calling CallBack only after the last
    /// one.
    /// </summary>
    private static void LoadAtlasAndFont(GameObject obj, Action<GameObject> CallBack)
    {
        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>(true);
        UILabel[] labels = obj.GetComponentsInChildren<UILabel>(true);
        _Load(obj, sprites, labels, 0, 0, CallBack);
    }

    /// <summary>
    /// Walks the sprites first and then the labels, moving one index forward per step, either
    /// inside a fetch callback or directly when there is nothing to fetch. With two sprites and one
    /// label the index pairs are (0,0), (1,0), (2,0) and (2,1), and then CallBack runs. Unlike
    /// LoadView, sprites with no assigned atlas are skipped instead of being looked up by
    /// atlasName.
    /// </summary>
    private static void _Load(GameObject obj, UISprite[] ss, UILabel[] ls, int ssIndex, int lsIndex, Action<GameObject> CallBack)
    {
        if (ssIndex < ss.Length)
        {
            UISprite s = ss[ssIndex];
            if (s.atlas != null)
            {
                string sName = s.atlas.name;
                _resourceManager.GetUIAtlas(sName, o =>
                {
                    // After the fetch the atlas is read back from the manager; when that gives
                    // null, the sprite keeps its current atlas.
                    UIAtlas atlas = _resourceManager.GetUIAtlasRes(sName);
                    if (atlas != null)
                    {
                        s.atlas = atlas;
                    }
                    _Load(obj, ss, ls, ssIndex + 1, lsIndex, CallBack);
                }, false);
            }
            else
            {
                _Load(obj, ss, ls, ssIndex + 1, lsIndex, CallBack);
            }
        }
        else if (lsIndex < ls.Length)
        {
            UILabel l = ls[lsIndex];
            if (l.bitmapFont != null)
            {
                string lName = l.bitmapFont.name;
                _resourceManager.GetUIFont(lName, o =>
                {
                    UIFont font = _resourceManager.GetUIFontRes(lName);
                    if (font != null)
                    {
                        l.bitmapFont = font;
                    }
                    _Load(obj, ss, ls, ssIndex, lsIndex + 1, CallBack);
                });
            }
            else
            {
                _Load(obj, ss, ls, ssIndex, lsIndex + 1, CallBack);
            }
        }
        else
        {
            CallBack(obj);
        }
    }

    public static void LoadAtlas(UISprite s)
    {
        // Falls back to the atlasName string; when the name is null or empty, nothing is fetched.
        string sName = s.atlas != null ? s.atlas.name : s.atlasName;
        if (!string.IsNullOrEmpty(sName))
        {
            _resourceManager.GetUIAtlas(sName, o =>
            {
                UIAtlas atlas = _resourceManager.GetUIAtlasRes(sName);
                if (atlas != null)
                {
                    s.atlas = atlas;
                }
            }, false);
        }
    }

    /// <summary>
    /// Reads bitmapFont.name without a null check, so callers must pass a label that has a bitmap
    /// font, as LoadView does.
    /// </summary>
    private static void LoadFont(UILabel l)
    {
        string lName = l.bitmapFont.name;
        _resourceManager.GetUIFont(lName, o =>
        {
            UIFont font = _resourceManager.GetUIFontRes(lName);
            if (font != null)
            {
                l.bitmapFont = font;
            }
        });
    }

    /// <summary>
    /// After the font loads, its atlas is fetched and swapped in, but CallBack receives the font
    /// right after that fetch starts, not after it finishes. The font must have an atlas. When the
    /// font is not found, an error is logged and CallBack is not called.
    /// </summary>
    public static void LoadFont(string fontName, Action<UIFont> CallBack = null)
    {
        _resourceManager.GetUIFont(fontName, o =>
        {
            UIFont uiFont = _resourceManager.GetUIFontRes(fontName);
            if (uiFont != null)
            {
                string sName = uiFont.atlas.name;
                _resourceManager.GetUIAtlas(sName, go =>
                {
                    UIAtlas atlas = _resourceManager.GetUIAtlasRes(sName);
                    if (atlas != null)
                    {
                        uiFont.atlas = atlas;
                    }
                }, false);
                if (CallBack != null)
                {
                    CallBack(uiFont);
                }
            }
            else
            {
                DebugUtil.LogError(string.Format("Load Font {0} Failed", fontName));
            }
        });
    }

    /// <summary>
    /// CallBack runs only when the atlas is found; when it is not, an error is logged and the
    /// caller is never notified.
    /// </summary>
    public static void LoadAtlas(string atlasName, Action<UIAtlas> CallBack = null)
    {
        _resourceManager.GetUIAtlas(atlasName, o =>
        {
            UIAtlas atlas = _resourceManager.GetUIAtlasRes(atlasName);
            if (atlas != null)
            {
                if (CallBack != null)
                {
                    CallBack(atlas);
                }
            }
            else
            {
                DebugUtil.LogError(string.Format("Load Atlas {0} Failed", atlasName));
            }
        }, false);
    }

    /// <summary>
    /// Reuses a talk panel that is already a child of obj. Calls that arrive while its panel is
    /// loading are dropped, not queued, so their message and time are lost.
    /// </summary>
    public static void GameObjectTalk(GameObject obj, string msg, float height, float? talkTime = null)
    {
        if (obj == null)
        {
            return;
        }

        Transform talkBox = obj.transform.FindChild(TALK_PANEL_NAME);
        if (talkBox != null)
        {
            ShowTalk(talkBox, msg, height, talkTime);
        }
        else if (!GameObjectTalkLoad.Contains(obj))
        {
            GameObjectTalkLoad.Add(obj);
            LoadView("TalkPanelView", "CommonViewAtlas", o =>
            {
                GameObjectTalkLoad.Remove(obj);
                // The loaded view is used as a template: a copy is parented and shown, and the
                // original is hidden.
                GameObject panel = UnityEngine.Object.Instantiate(o) as GameObject;
                o.SetActive(false);
                panel.SetActive(true);
                panel.transform.parent = obj.transform;
                panel.transform.localScale = new Vector3(0.012f, 0.012f, 0.012f);
                panel.name = TALK_PANEL_NAME;
                talkBox = panel.transform;
                ShowTalk(talkBox, msg, height, talkTime);
            }, false, false);
        }
    }

    private static void ShowTalk(Transform talkBox, string msg, float height, float? talkTime = null)
    {
        // The height is in the parent's local space, so it scales with the parent.
        talkBox.localPosition = new Vector3(0f, height, 0f);
    }

    /// <summary>
    /// Type 0 collects buttons, toggles and drag scroll views, and type 1 collects event listeners;
    /// any other value adds nothing. The checks skip labels and objects that already have either
    /// scale component, so an object reached through two components gets only one.
    /// </summary>
    public static void SetBtnScale(GameObject obj, int type)
    {
        if (obj == null)
        {
            return;
        }

        List<Component> components = new List<Component>();
        if (type == 0)
        {
            components.AddRange(obj.GetComponentsInChildren<UIButton>(true));
            components.AddRange(obj.GetComponentsInChildren<UIToggle>(true));
            components.AddRange(obj.GetComponentsInChildren<UIDragScrollView>(true));
        }
        if (type == 1)
        {
            components.AddRange(obj.GetComponentsInChildren<UIEventListener>(true));
        }

        components.ForEach(c =>
        {
            if (c.gameObject.GetComponent<BoxCollider>() != null
                && c.gameObject.GetComponent<UILabel>() == null
                && c.gameObject.GetComponent<UIButtonScaleCustom>() == null
                && c.gameObject.GetComponent<UIButtonScale>() == null)
            {
                NGUITools.AddMissingComponent<UIButtonScaleCustom>(c.gameObject);
            }
        });
    }
}
