// Stands in for NGUI's UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UIAtlas and UIFont (with the studio's gray, atlasName, LoadIcon).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public UIRect parent { get { return cachedTransform.parent != null ? NGUITools.FindInParents<UIRect>(cachedTransform.parent.gameObject) : null; } }

    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }

    public abstract float alpha { get; set; }

    public abstract Vector3[] worldCorners { get; }

    /// Anchors all four sides to the target; a rect not anchored before keeps where it is, as offsets from the target.
    public void SetAnchor(Transform t)
    {
        bool wasAnchored = isAnchored;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        Transform p = cachedTransform.parent;
        if (!wasAnchored && p != null && t != null)
        {
            Vector3[] c = worldCorners;
            Vector3 lo = p.InverseTransformPoint(c[0]), hi = p.InverseTransformPoint(c[2]);
            leftAnchor.absolute = Mathf.RoundToInt(lo.x - Side(leftAnchor, p, true));
            rightAnchor.absolute = Mathf.RoundToInt(hi.x - Side(rightAnchor, p, true));
            bottomAnchor.absolute = Mathf.RoundToInt(lo.y - Side(bottomAnchor, p, false));
            topAnchor.absolute = Mathf.RoundToInt(hi.y - Side(topAnchor, p, false));
        }
        UpdateAnchors();
    }

    public virtual void SetRect(float x, float y, float width, float height) { }

    /// Follows the anchored sides: each side sits at its point of the target's rect plus its absolute offset.
    protected void UpdateAnchors()
    {
        if (!isAnchored || cachedTransform.parent == null) return;
        Transform p = cachedTransform.parent;
        float left = Side(leftAnchor, p, true) + leftAnchor.absolute, right = Side(rightAnchor, p, true) + rightAnchor.absolute;
        float bottom = Side(bottomAnchor, p, false) + bottomAnchor.absolute, top = Side(topAnchor, p, false) + topAnchor.absolute;
        SetRect(left, bottom, right - left, top - bottom);
    }

    static float Side(AnchorPoint a, Transform parent, bool horizontal)
    {
        if (a.target == null) return 0f;
        UIRect r = a.target.GetComponent<UIRect>();
        Vector3[] c = r != null ? r.worldCorners : new Vector3[] { a.target.position, a.target.position, a.target.position, a.target.position };
        Vector3 lo = parent.InverseTransformPoint(c[0]), hi = parent.InverseTransformPoint(c[2]);
        return horizontal ? Mathf.Lerp(lo.x, hi.x, a.relative) : Mathf.Lerp(lo.y, hi.y, a.relative);
    }

    public void Update()
    {
        UpdateAnchors();
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    public bool autoResizeBoxCollider;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] bool mGray;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }

    /// The studio's grayed-out look (disabled buttons, locked icons).
    public virtual bool gray { get { return mGray; } set { mGray = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>
    /// The setter here only stores the pivot, so the corners shift around the unchanged position;
    /// NGUI's setter moves the transform so that the bottom-left corner stays where it was.
    /// </summary>
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) SetDimensions(value, Mathf.RoundToInt(value / aspectRatio));
            else SetDimensions(value, mHeight);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) SetDimensions(Mathf.RoundToInt(value * aspectRatio), value);
            else SetDimensions(mWidth, value);
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = cachedTransform.TransformPoint(c[i]);
            return c;
        }
    }

    public void SetDimensions(int w, int h)
    {
        w = Mathf.Max(w, 2);
        h = Mathf.Max(h, 2);
        if (w == mWidth && h == mHeight) return;
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.Free) aspectRatio = (float)w / h;
        OnResize();
        if (autoResizeBoxCollider) NGUITools.UpdateWidgetCollider(gameObject);
        if (onChange != null) onChange();
    }

    protected virtual void OnResize() { }

    public override void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(x + po.x * width, y + po.y * height, pos.z);
        SetDimensions(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    /// <summary>
    /// Only Simple and Filled are declared, with Filled keeping NGUI's value 3; NGUI's
    /// UIBasicSprite.Type also has Sliced, Tiled and Advanced.
    /// </summary>
    public enum Type { Simple, Filled = 3 }
    /// <summary>
    /// NGUI's Flip also has Both, which this stub lacks.
    /// </summary>
    public enum Flip { Nothing, Horizontally, Vertically }

    public Type type = Type.Simple;
    public Flip flip = Flip.Nothing;

    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] string mAtlasName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            mAtlas = value;
            if (value != null) mAtlasName = value.name;
        }
    }

    /// The studio's atlas name: which atlas the sprite wants, loaded by the game when it is not set yet.
    public string atlasName { get { return mAtlas != null ? mAtlas.name : mAtlasName; } set { mAtlasName = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// The studio's icon shortcut: shows iconName from the named atlas (the atlas object is then the game's to load).
    public void LoadIcon(string atlasName, string iconName)
    {
        if (mAtlas != null && mAtlas.name != atlasName) mAtlas = null;
        mAtlasName = atlasName;
        mSpriteName = iconName;
    }

    public void LoadIcon(string atlasName, int iconName) { LoadIcon(atlasName, iconName.ToString()); }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Rect r;
        if (mAtlas != null && mSpriteName != null && mAtlas.spriteSizes.TryGetValue(mSpriteName, out r))
            SetDimensions(Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null) SetDimensions(mainTexture.width, mainTexture.height);
    }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    /// Sprite sizes by name, when the atlas data says them.
    public Dictionary<string, Rect> spriteSizes = new Dictionary<string, Rect>();
}

public class UIFont : MonoBehaviour
{
    public UIAtlas atlas;
    public List<BMSymbol> symbols = new List<BMSymbol>();
}

[System.Serializable]
public class BMSymbol
{
    public string sequence;
    public int advance;
    public int length { get { return sequence != null ? sequence.Length : 0; } }
}
