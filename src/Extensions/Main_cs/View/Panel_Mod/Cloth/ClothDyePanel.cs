/*
 * Lets the player pick a dye colour for up to three outfit slots (hair, body, wing) on a circular
 * palette of 7 rings by 24 sectors, with colour ids 1 to 168 laid out ring by ring and row 1 on
 * the outer ring. ResetContent fills the slots from the try-on items, picks a selected slot and
 * syncs the palette to that slot's colour. Clicking a slot reselects it and syncs the palette
 * again. While the circle is pressed, LateUpdate maps the touch point to a colour id every frame
 * and pushes it to the selected slot, which may raise a try-dye event, and to the needle and frame
 * markers. The static position and rotation helpers are shared with the frame marker.
 */
using UnityEngine;
using Interface.Base;
using System.Collections.Generic;
public class ClothDyePanel : ClothBaseInjectView
{
    #region 数值定义
    //底板初始偏移位置 (0°) 
    public const float DIY_CIRCLE_BASE_ANGLE = -7.5f;

    //每增加一格偏移位置 (24格 360°)
    public const float DIY_CIRCLE_ANGLE_DELTA = 15f;

    //指针偏移(-90°)
    public const float DIY_CIRCLE_COLOR_BASE_ROTATION = -90f;

    //代表行数上限
    public const int DIY_CIRCLE_ROW_MAX = 7;
    //代表行数下限
    public const int DIY_CIRCLE_ROW_MIN = 1;

    //代表列数上限
    public const int DIY_CIRCLE_COL_MAX = 24;
    //代表列数下限
    public const int DIY_CIRCLE_COL_MIN = 1;

    //行数配置项上限
    public const int DIY_CIRCLE_LEVEL_MAX = 182;
    //行数配置项下限
    public const int DIY_CIRCLE_LEVEL_MIN = 45;
    //行数配置项步值
    public const int DIY_CIRCLE_LEVEL_DELTA = 21;

    //用以计算颜色ID的值的上限
    public const int DIY_CIRCLE_COLOR_ID_MAX = DIY_CIRCLE_ROW_MAX * DIY_CIRCLE_COL_MAX;
    //用以计算颜色ID的值的下限
    public const int DIY_CIRCLE_COLOR_ID_MIN = 1;
    #endregion
    public const int DIY_COLORS_COST_ITEM_ID = 702001;
    /// <summary>
    /// Colour id currently shown on the palette. UpdatePalletColor copies it from the selected
    /// slot, and the drag and arrow handlers write it back to that slot.
    /// </summary>
    int nowColorId = 1;
    /// <summary>
    /// Index j here pairs with slot key j+1 in mParts, so slot 1 is hair, slot 2 is body and slot 3
    /// is wing (see InitParts).
    /// </summary>
    ClothPartType[] DyePartTypes = { ClothPartType.Hair, ClothPartType.Body ,ClothPartType.Wing };
    UISprite circle;
    /// <summary>
    /// The screen distance from the circle centre up to fixedUp sets the scale for mapping touches
    /// in LateUpdate.
    /// </summary>
    UIWidget fixedUp, fixedDown, fixedLeft, fixedRight;
    /// <summary>
    /// Maps slot keys 1..3 to slot views; filled in Awake.
    /// </summary>
    Dictionary<int, ClothDyePart> mParts = new Dictionary<int, ClothDyePart>();
    /// <summary>
    /// Key of the highlighted slot; ResetPartsSelected pulls it back into 1..3.
    /// </summary>
    int currentPartId = 1;
    ClothDyeSelectFrame mSelectFrame;
    ClothDyeSelectNeedle mSelectNeedle;
    /// <summary>
    /// Set by the circle's press and release callback and cleared by ResetContent and Close. It
    /// gates the per-frame tracking in LateUpdate and decides which marker is visible.
    /// </summary>
    bool circlePressed = false;


    void LateUpdate()
    {
        // While the circle is held, turns the first touch into a colour id each frame. The touch
        // offset from the circle centre is scaled so that the screen distance from the centre to
        // fixedUp equals 182 local units, and its length is then clamped to between 45 and 182.
        if (circlePressed && circle != null && mSelectNeedle!=null)
        {
            UICamera.MouseOrTouch mt = UICamera.GetTouch(0);
            // Tracking runs only while touch 0 is still over the circle object.
            if (mt != null && mt.current == circle.gameObject)
            {
                Vector3 select = UICamera.currentCamera.WorldToScreenPoint(circle.transform.position);
                Vector3 fu = UICamera.currentCamera.WorldToScreenPoint(fixedUp.transform.position);
                float up = fu.y - select.y;
                mSelectNeedle.transform.localPosition = 
                    new Vector3(DIY_CIRCLE_LEVEL_MAX * (mt.pos.x - select.x) / up, DIY_CIRCLE_LEVEL_MAX * (mt.pos.y - select.y) / up, 0);
                //计算向量长度
                float vl = Mathf.Sqrt(Mathf.Pow(mSelectNeedle.transform.localPosition.x, 2) + Mathf.Pow(mSelectNeedle.transform.localPosition.y, 2));
                if (vl > DIY_CIRCLE_LEVEL_MAX)
                {
                    mSelectNeedle.transform.localPosition =
                        new Vector3(DIY_CIRCLE_LEVEL_MAX * mSelectNeedle.transform.localPosition.x / vl, DIY_CIRCLE_LEVEL_MAX * mSelectNeedle.transform.localPosition.y / vl, 0);
                }
                else if (vl < DIY_CIRCLE_LEVEL_MIN)
                {
                    mSelectNeedle.transform.localPosition =
                        new Vector3(DIY_CIRCLE_LEVEL_MIN * mSelectNeedle.transform.localPosition.x / vl, DIY_CIRCLE_LEVEL_MIN * mSelectNeedle.transform.localPosition.y / vl, 0);
                }
                // Atan2(x, y) measures the angle clockwise from straight up, so after the wrap
                // below, 0 degrees is up and 90 is right.
                float dd = Mathf.Atan2(mSelectNeedle.transform.localPosition.x, mSelectNeedle.transform.localPosition.y);//计算夹角
                float angle = 180*dd/Mathf.PI;
                if (angle < 0) angle = 360 + angle;
                // The column (1..24) is the 15-degree sector that holds the angle; for example 20
                // degrees gives ceil(1.33) = 2.
                int c = Mathf.CeilToInt(angle / DIY_CIRCLE_ANGLE_DELTA);
                //计算向量长度
                vl = Mathf.Sqrt(Mathf.Pow(mSelectNeedle.transform.localPosition.x, 2) + Mathf.Pow(mSelectNeedle.transform.localPosition.y, 2));
                //锁定最大最小值
                vl -= 50;
                // The ring comes from the radius: subtract 50, divide by 19, round up, then invert
                // so the outer edge is row 1. A length of 171 gives ceil(6.37) = 7, so row 1; a
                // length of 45 gives ceil(-0.26) = 0, so row 8, which is clamped to 7.
                int r = Mathf.CeilToInt(vl / 19f);
                r = DIY_CIRCLE_ROW_MAX + 1 - r;
                if (r > DIY_CIRCLE_ROW_MAX) r = DIY_CIRCLE_ROW_MAX;
                if (r < DIY_CIRCLE_ROW_MIN) r = DIY_CIRCLE_ROW_MIN;
                //c 从1开始
                nowColorId = c + DIY_CIRCLE_COL_MAX * (r - 1);
                // The id is c + 24 * (r - 1); for example column 2 on row 3 gives 50.
                UpdateCurrentPartsColor();
                SetPalletColor(nowColorId);
                // SetPalletColor has just snapped the frame to the cell centre; this line moves it
                // to the raw needle point and keeps the cell's rotation.
                mSelectFrame.transform.localPosition = new Vector3(mSelectNeedle.transform.localPosition.x, mSelectNeedle.transform.localPosition.y, mSelectNeedle.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Writes nowColorId to the selected slot, which recolours its swatch and may dispatch a
    /// try-dye event.
    /// </summary>
    void UpdateCurrentPartsColor()
    {
        if (mParts[currentPartId] != null)
            mParts[currentPartId].SetColor(nowColorId);
    }
    /// <summary>
    /// Updates both markers; the frame also moves and rotates to the cell for the id and toggles
    /// its up and down arrows.
    /// </summary>
    void SetPalletColor(int id)
    {
        mSelectNeedle.SetColorId(id);
        mSelectFrame.SetColorId(id);
    }
    ////计算圆形底盘位置
    public static Vector3 CalculateThePositionOnCircleByColorId( int colorId)
    {
        // Gives the centre of a cell in circle-local units. The ring radius is 45 + (7 - row) *
        // 21, so row 1 sits at 171 and row 7 at 45. Id 25 is row 2 with radius 150 and angle 7.5,
        // giving about (19.6, 148.7). Ids outside 1..168 return the origin.
        Vector3 pos = Vector3.zero;
        if (colorId >= DIY_CIRCLE_COLOR_ID_MIN && colorId <= DIY_CIRCLE_COLOR_ID_MAX)
        {
            //行数反序 6,5,4,3,2,1,0
            int ll = DIY_CIRCLE_LEVEL_MIN + (DIY_CIRCLE_ROW_MAX - ((colorId - 1) / DIY_CIRCLE_COL_MAX + 1)) * DIY_CIRCLE_LEVEL_DELTA;
            // The angle is measured clockwise from up. Because of the modulo, column 24 lands on
            // -7.5 degrees and column 1 on 7.5, either side of straight up.
            float aa = DIY_CIRCLE_BASE_ANGLE + DIY_CIRCLE_ANGLE_DELTA * (colorId % DIY_CIRCLE_COL_MAX);
            pos.x = Mathf.Sin(Mathf.PI / 180 * aa) * ll;
            pos.y = Mathf.Cos(Mathf.PI / 180 * aa) * ll;
        }
        return pos;
    }
    ////计算圆形底盘角度
    public static float CalculateTheRotationOnCircleByColorId(int colorId)
    {
        // Rotation for the frame marker is -90 minus the cell angle; id 1 gives -90 - 7.5 = -97.5,
        // and ids out of range give 0.
        float r = 0f;
        if (colorId >= DIY_CIRCLE_COLOR_ID_MIN && colorId <= DIY_CIRCLE_COLOR_ID_MAX)
        { 
            float aa = DIY_CIRCLE_BASE_ANGLE + DIY_CIRCLE_ANGLE_DELTA * (colorId % DIY_CIRCLE_COL_MAX);
            r = DIY_CIRCLE_COLOR_BASE_ROTATION - aa;
        }
        return r;
    }
    public void ResetPartsSelected()
    {
        // Falls back to slot 1 when the stored key is outside 1..3 or its slot is hidden, then
        // highlights only the chosen slot.
        if (currentPartId < DIY_CIRCLE_COL_MIN || currentPartId > 3) currentPartId = 1;
        if (!mParts[currentPartId].gameObject.activeInHierarchy ) currentPartId = 1;
        foreach (KeyValuePair<int, ClothDyePart> kp in mParts)
        {
            if (kp.Key == currentPartId)
            {
                kp.Value.SetSelectedVisible(true);
                currentPartId = kp.Key;
            }
            else
            {
                kp.Value.SetSelectedVisible(false);
            }
        }
    }
    #region initialize
    void Awake()
    {
        // Builds slots 2 and 3 by cloning part_1 under this object. It then stacks all three 140
        // units apart from (-20, 64), so they sit at y 64, -76 and -216.
        Vector3 beginPos = new Vector3(-20f, 64f);
        float offsetY = -140f;
        mParts.Add(1, this.Find<ClothDyePart>("part_1"));
        for (int i = 2; i <= 3; i++)
        {
            GameObject go = GameUITools.AddNewChild(gameObject, mParts[1].gameObject);
            go.name = "part_" + i;
            mParts.Add(i, NGUITools.AddMissingComponent<ClothDyePart>(go));
        }
        for (int i = 1; i <= 3; i++)
        {
            mParts[i].transform.localPosition = beginPos;
            beginPos.y += offsetY;
        }
        circle = this.Find<UISprite>("circle");
        NGUITools.AddMissingComponent<UIButtonScaleCustom>(circle.gameObject).enabled = false;
        mSelectFrame = this.Find<ClothDyeSelectFrame>("circle/smallSelectedBg");
        mSelectNeedle = this.Find<ClothDyeSelectNeedle>("circle/smallShowBg");
        fixedUp = this.Find<UIWidget>("circle/fixedUp");
        fixedDown = this.Find<UIWidget>("circle/fixedDown");
        fixedLeft = this.Find<UIWidget>("circle/fixedLeft");
        fixedRight = this.Find<UIWidget>("circle/fixedRight");
        // Listeners are wired only after the slots and the circle have been found.
        InitTouchEvents();
    }
    void InitTouchEvents()
    {
        foreach (KeyValuePair<int, ClothDyePart> kp in mParts)
        {
            UIEventListener.Get(kp.Value.gameObject).onClick = OnClickParts;
        }
        UIEventListener.Get(circle.gameObject).onPress = OnPressCircle;
    }
    /// <summary>
    /// Passes the same models on to each slot so that their SetColor can dispatch through the cloth
    /// model.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        foreach (ClothDyePart kp in mParts.Values)
        {
            kp.InjectOtherModels(modelsI);
        }
    }
    #endregion

    void OnClickTrans(GameObject go)
    {
    }
    /// <summary>
    /// A press starts drag tracking and a release stops it; each change swaps which marker is
    /// visible.
    /// </summary>
    void OnPressCircle(GameObject go,bool b)
    {
        circlePressed = b;
        UpdatePalletSelectVisible();
    }
    /// <summary>
    /// Highlights the clicked slot, makes it current, then loads its colour into the palette.
    /// </summary>
    void OnClickParts(GameObject go)
    {
        foreach (KeyValuePair<int, ClothDyePart> kp in mParts)
        {
            if (go == kp.Value.gameObject)
            {
                kp.Value.SetSelectedVisible(true);
                currentPartId = kp.Key;
            }
            else
            {
                kp.Value.SetSelectedVisible(false);
            }
        }
        UpdatePallet();
    }
    private void RegisterEventHandlers()
    {
    }
    private void UnregisterEventHandlers()
    {
    }
    /// <summary>
    /// Steps one ring outward by subtracting 24; for example 30 goes to 6, while 10 would go below
    /// 1 and is clamped to 1.
    /// </summary>
    void OnSmallSelectedUp(IEvent e)
    {
        nowColorId -= DIY_CIRCLE_COL_MAX;
        if (nowColorId < DIY_CIRCLE_COL_MIN) nowColorId = DIY_CIRCLE_COLOR_ID_MIN;
        SetPalletColor(nowColorId);
        UpdateCurrentPartsColor();
    }
    /// <summary>
    /// Steps one ring inward by adding 24 and clamps at 168; for example 150 becomes 168 rather
    /// than 174.
    /// </summary>
    void OnSmallSelectedDown(IEvent e)
    {
        nowColorId += DIY_CIRCLE_COL_MAX;
        if (nowColorId > DIY_CIRCLE_COLOR_ID_MAX) nowColorId = DIY_CIRCLE_COLOR_ID_MAX;
        SetPalletColor(nowColorId);
        UpdateCurrentPartsColor();
    }
    /// <summary>
    /// Moves one column clockwise within the same ring, wrapping from the last column to the first.
    /// Id 48 is last in ring 2 (row 2, row2 3), so it becomes 25; id 30 just becomes 31.
    /// </summary>
    void OnSmallSelectedCW(IEvent e)
    {
        int row = (nowColorId - 1) / DIY_CIRCLE_COL_MAX + 1;
        int row2 = nowColorId / DIY_CIRCLE_COL_MAX + 1;
        if (row2 > row)
        {
            nowColorId = nowColorId - DIY_CIRCLE_COL_MAX + 1;
            if (nowColorId < DIY_CIRCLE_COLOR_ID_MIN) nowColorId = DIY_CIRCLE_COLOR_ID_MIN;
        }
        else
        {
            nowColorId++;
            if (nowColorId > DIY_CIRCLE_COLOR_ID_MAX) nowColorId = DIY_CIRCLE_COLOR_ID_MAX;
        }
        SetPalletColor(nowColorId);
        UpdateCurrentPartsColor();
    }
    /// <summary>
    /// Moves one column anticlockwise within the ring, wrapping from the first column to the last.
    /// Id 25 has row 2 but row2 1, so it becomes 48; id 30 just becomes 29.
    /// </summary>
    void OnSmallSelectedAC(IEvent e)
    {
        if (nowColorId <= DIY_CIRCLE_COLOR_ID_MIN)
        {
            nowColorId = DIY_CIRCLE_COL_MAX;
        }
        int row = (nowColorId - 1) / DIY_CIRCLE_COL_MAX + 1;
        int row2 = (nowColorId - 2) / DIY_CIRCLE_COL_MAX + 1;
        if (row2 < row)
        {
            nowColorId = nowColorId + DIY_CIRCLE_COL_MAX - 1;
            if (nowColorId > DIY_CIRCLE_COLOR_ID_MAX) nowColorId = DIY_CIRCLE_COLOR_ID_MAX;
        }
        else
        {
            nowColorId--;
            if (nowColorId < DIY_CIRCLE_COLOR_ID_MIN) nowColorId = DIY_CIRCLE_COLOR_ID_MIN;
        }
        SetPalletColor(nowColorId);
        UpdateCurrentPartsColor();
    }
    /// <summary>
    /// Pulls the selected slot's colour id into nowColorId, then redraws the markers; an id of 0 is
    /// passed on as it is.
    /// </summary>
    void UpdatePalletColor()
    {
        if (mParts[currentPartId] != null) nowColorId = mParts[currentPartId].GetColorId();
        SetPalletColor(nowColorId);
    }
    /// <summary>
    /// While the circle is pressed, only the needle shows. After release, the frame shows only if
    /// the selected slot has a non-zero colour. The needle is then parked at the frame's position
    /// so both markers start from the same place.
    /// </summary>
    void UpdatePalletSelectVisible()
    {
        if (mParts[currentPartId] != null && mParts[currentPartId].GetColorId() != 0)
        {
            mSelectFrame.gameObject.SetActive(!circlePressed);
            mSelectNeedle.gameObject.SetActive(circlePressed);
        }
        else
        {
            mSelectFrame.gameObject.SetActive(false);
            mSelectNeedle.gameObject.SetActive(circlePressed);
        }
        mSelectNeedle.transform.localPosition = new Vector3(mSelectFrame.transform.localPosition.x, mSelectFrame.transform.localPosition.y, mSelectFrame.transform.localPosition.z);
    }
    void UpdatePallet()
    {
        UpdatePalletColor();
        UpdatePalletSelectVisible();
    }
    void InitParts(List<ItemData> tryOns)
    {
        // Slot j+1 is shown only if some try-on item has part type DyePartTypes[j]. With several
        // matches each is set in turn and the last one stays; null input leaves the slots
        // unchanged.
        if (tryOns != null)
        {
            for (int j = 0; j < DyePartTypes.Length; ++j)
            {
                if (mParts.ContainsKey(j + 1))
                {
                    ClothDyePart part = mParts[j + 1];
                    part.gameObject.SetActive(false);
                    for (int i = 0; i < tryOns.Count; ++i)
                        if (tryOns[i].partType == DyePartTypes[j])
                        {
                            part.gameObject.SetActive(true);
                            part.SetItem(tryOns[i]);
                        }
                }
            }
        }
    }
    /// <summary>
    /// Syncs the palette with the selected slot, but only once the cloth model is set.
    /// </summary>
    public void UpdateContent(List<ItemData> tryOns=null)
    {
        if (mClothModel != null)
        {

            UpdatePallet();
        }
    }
    public void ResetContent(List<ItemData> tryOns)
    {
        if (mClothModel != null)
        {
            // Order matters here. Slots must be shown or hidden before ResetPartsSelected checks
            // which are active, and the palette sync needs the final selection. Clearing
            // circlePressed first makes the frame visible rather than the needle.
            circlePressed = false;
            InitParts(tryOns);
            ResetPartsSelected();
            UpdatePallet();
        }
    }
    /// <summary>
    /// Stops any drag in progress and resets which marker is visible.
    /// </summary>
    public void Close()
    {
        circlePressed = false;
        UpdatePalletSelectVisible();
    }
}
