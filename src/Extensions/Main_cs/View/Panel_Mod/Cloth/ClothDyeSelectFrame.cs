/*
 * Marks the palette cell of the current colour id. It shows that colour, sits at the cell centre
 * with a matching rotation, and shows its up and down arrows only where another ring exists in
 * that direction. Its click handlers only write log messages.
 */
using UnityEngine;
public class ClothDyeSelectFrame : ClothBaseInjectView
{
    ClothModel model;
    public Color selfColor = new Color();
    public int colorId = 0;
    public UISprite colorBg;
    public UISprite arrowUp;
    public UISprite arrowDown;
    public UISprite arrowCW;
    public UISprite arrowAC;
    void Awake()
    {
        colorBg = this.Find<UISprite>("smallSelected");
        arrowUp = this.Find<UISprite>("arrowUp");
        arrowDown = this.Find<UISprite>("arrowDown");
        arrowCW = this.Find<UISprite>("arrowCW");
        arrowAC = this.Find<UISprite>("arrowAC");
    }
    void InitTouchEvents()
    {
        UIEventListener.Get(arrowUp.gameObject).onClick = OnClickUp;
        UIEventListener.Get(arrowDown.gameObject).onClick = OnClickDown;
        UIEventListener.Get(arrowCW.gameObject).onClick = OnClickCW;
        UIEventListener.Get(arrowAC.gameObject).onClick = OnClickAC;
    }
    void OnClickUp(GameObject go)
    {
        DebugUtil.Log("点击上");
    }
    void OnClickDown(GameObject go)
    {
        DebugUtil.Log("点击下");
    }
    void OnClickCW(GameObject go)
    {
        DebugUtil.Log("点击左");
    }
    void OnClickAC(GameObject go)
    {
        DebugUtil.Log("点击右");
    }
    public void SetColorId(int id)
    {
        colorId = id;
        Color cc = ClothModel.GetDyeColorById(colorId);
        selfColor = cc;
        this.colorBg.color = cc;
        // The row is (id - 1) / 24 + 1. Up shows when the row is above 1 and down when it is below
        // 7, so id 30 (row 2) shows both and id 5 shows only down.
        this.arrowUp.gameObject.SetActive((colorId - 1) / ClothDyePanel.DIY_CIRCLE_COL_MAX + 1 > ClothDyePanel.DIY_CIRCLE_ROW_MIN);
        this.arrowDown.gameObject.SetActive((colorId - 1) / ClothDyePanel.DIY_CIRCLE_COL_MAX + 1 < ClothDyePanel.DIY_CIRCLE_ROW_MAX);
        UpdateThePositionAndRotation();
    }
    public void UpdateThePositionAndRotation()
    {
        // Position and rotation come from the panel's shared helpers, so an id outside 1..168 puts
        // the marker at the origin with zero rotation.
        this.transform.localPosition = ClothDyePanel.CalculateThePositionOnCircleByColorId(colorId);
        this.transform.localEulerAngles = new Vector3(0f, 0f, ClothDyePanel.CalculateTheRotationOnCircleByColorId(colorId));
    }

    public int GetColorId()
    {
        return colorId;
    }
}
