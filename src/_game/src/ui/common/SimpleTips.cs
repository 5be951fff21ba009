/*
 * Shows multi-line text in a popup that sizes itself to the content. UpdateLabels splits the text
 * at newlines, puts one pooled label on each line and stacks the lines downward at the small
 * width. If the stack is taller than HEIGHT_LIMIT, it lays them out again at the big width inside
 * the scroll view. The sizeMode setter resizes the outer and inner backgrounds to match each
 * layout. The single instance comes from the common view and is reparented onto the message layer
 * on first access.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleTips : PopContainer
{
    const int FONT_SIZE = 22;    //字号
    const int LINE_GAP = 8;     //行间距

    const int SMALL_WIDTH = 364;
    const int BIG_WIDTH = 580;
    /// <summary>
    /// Total stacked height in the small layout above which the big, scrollable layout is used.
    /// </summary>
    const int HEIGHT_LIMIT = 240;

    static SimpleTips _instance;

    /// <summary>
    /// NGUI colour tag; each line is wrapped as "[4A6B88]" + text + "[-]" so the colour ends with
    /// the line.
    /// </summary>
    readonly string DEFAULT_COLOR_STRING = "[4A6B88]";
    readonly Vector2 BG_SMALL_SIZE = new Vector2(408, 344);
    readonly Vector2 BG_BIG_SIZE = new Vector2(640, 460);
    readonly Vector3 CONTAINER_SMALL_POS = new Vector3(2, -85, 0);
    readonly Vector3 CONTAINER_BIG_POS = new Vector3(0, -82, 0);
    readonly Vector3 CLOSEBTN_SMALL_POS = new Vector3(168, -34, 0);
    readonly Vector3 CLOSEBTN_BIG_POS = new Vector3(284, -34, 0);
    readonly Vector3 BG_POS = new Vector3(0, 235, 0);

    GameObject labelContainer;
    /// <summary>
    /// Pool of cloned line labels; it only grows, and unused entries are hidden rather than
    /// removed.
    /// </summary>
    List<UILabel> labels = new List<UILabel>();
    UIScrollView scrollView;
    UIPanel panel;
    UISprite bg;
    UISprite bg2;
    UILabel label;
    UIButton closeBtn;


    private SizeMode mSizeMode = SizeMode.Small;

    private SizeMode sizeMode
    {
        get
        {
            return mSizeMode;
        }
        // Setting the mode resizes the outer background and insets the inner one.
        set
        {
            mSizeMode = value;
            if (mSizeMode == SizeMode.Small)
            {
                //背景图大小
                bg.width = (int)BG_SMALL_SIZE.x;
                bg.height = (int)BG_SMALL_SIZE.y;
            }
            else
            {
                //背景图大小
                bg.width = (int)BG_BIG_SIZE.x;
                bg.height = (int)BG_BIG_SIZE.y;
            }
            //背景图内背景大小(背景修改)
            bg2.width = bg.width - 35;
            bg2.height = bg.height - 96;
        }
    }

    //text窗口类型
    private enum SizeMode { Small, Big }
    public static SimpleTips instance
    {
        get
        {
            if (_instance == null && SystemController.commonView != null)
            {
                _instance = SystemController.commonView.Find<SimpleTips>("simpleTips");

                //Add to UILayer Message
                _instance.parent = GameUITools.message.gameObject;
            }
            return _instance;
        }
    }
    void Awake()
    {
        panel = GetComponent<UIPanel>();
        bg = Find<UISprite>("spriteTips");
        bg2 = Find<UISprite>("spriteTips/bg2");
        closeBtn = Find<UIButton>("closeButton");
        UIEventListener.Get(closeBtn.gameObject).onClick = OnButtonClose;

        label = Find<UILabel>("labelTips");
        // The template label stays hidden; only its clones under labelContainer are shown.
        label.gameObject.SetActive(false);
        labelContainer = Find("labelContainer");

        //背景图
        bg.gameObject.transform.localPosition = BG_POS;
        //滚动层 
        scrollView = this.Find<UIScrollView>("Scroll View");

        label.color = Color.white;
        label.fontSize = FONT_SIZE;
    }

    public void ShowMsg(string tips, int labelWidth = 270)
    {
        Show(true);
        UpdateLabels(tips);
    }

    //分隔字符串并生成UILabel
    public void UpdateLabels(string tip)
    {
        // An empty string still yields one empty element, so one blank line is laid out.
        string[] contents = tip.Split('\n');

        //补充
        int refreshNum = contents.Length - labels.Count;
        for (int index = 0; index < refreshNum; index++)
        {
            GameObject gameObject = NGUITools.AddChild(labelContainer, label.gameObject);
            UILabel newLabel = NGUITools.AddMissingComponent<UILabel>(gameObject);
            labels.Add(newLabel);
        }

        //设置显示内容
        for (int index = 0; index < labels.Count; index++)
            if (index < contents.Length)
                labels[index].gameObject.SetActive(true);
            else
                labels[index].gameObject.SetActive(false);


        //容器大小
        UIWidget container = NGUITools.AddMissingComponent<UIWidget>(labelContainer);
        int allHeight = 0;
        //先按小框子设置
        sizeMode = SizeMode.Small;

        for (int index = 0; index < contents.Length; index++)
        {
            labels[index].text = "";
            labels[index].width = SMALL_WIDTH;
            labels[index].text = DEFAULT_COLOR_STRING + contents[index] + "[-]";
            if (index > 0) allHeight += LINE_GAP;
            labels[index].transform.localPosition = new Vector3(0, -allHeight, 0);
            allHeight += labels[index].height;
        }
        container.width = SMALL_WIDTH;
        container.height = allHeight;
        // Puts the container back under the background on each call, since a previous big layout
        // may have moved it into the scroll view.
        GameUITools.AddChild(bg.gameObject, labelContainer.gameObject);
        labelContainer.transform.localPosition = CONTAINER_SMALL_POS;
        closeBtn.gameObject.transform.localPosition = CLOSEBTN_SMALL_POS;

        // Only content taller than 240 at the small width switches to the big layout; heights are
        // measured again because wrapping changes at width 580.
        if (allHeight > HEIGHT_LIMIT)
        {
            allHeight = 0;
            sizeMode = SizeMode.Big;
            labelContainer.transform.localPosition = CONTAINER_BIG_POS;
            for (int index = 0; index < contents.Length; index++)
            {
                labels[index].text = "";
                labels[index].width = BIG_WIDTH;
                labels[index].text = DEFAULT_COLOR_STRING + contents[index] + "[-]";
                if (index > 0) allHeight += LINE_GAP;
                labels[index].transform.localPosition = new Vector3(0, -allHeight, 0);
                allHeight += labels[index].height;
            }
            container.width = BIG_WIDTH;
            container.height = allHeight;
            // Moves the lines into the scroll view so the big layout can scroll content that does
            // not fit.
            GameUITools.AddChild(scrollView.gameObject, labelContainer.gameObject);
            closeBtn.gameObject.transform.localPosition = CLOSEBTN_BIG_POS;
        }
    }


    protected override void ToShow()
    {
        isClickCoverClose = isShowCoverPanel = true;
        coverAlpha = 0.3f;
        base.ToShow();
    }
    /// <summary>
    /// Bound in Awake to the close button; it hides the tips.
    /// </summary>
    private void OnButtonClose(GameObject go = null)
    {
        Show(false);
    }
}
