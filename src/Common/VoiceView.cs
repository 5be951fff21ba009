/*
 * Shows the recording popup, which has three mutually exclusive panels (recording, cancel and
 * error) and a six-bar volume meter. Each active...Panel setter activates its panel and, when set
 * true, hides the other two. Setting errorCode shows the popup and then either shows a message or
 * flashes the error panel for one second before hiding everything.
 */
using System.Collections;
using UnityEngine;

public class VoiceView : PopContainer
{
    private BetterList<GameObject> volumnItems;
    private GameObject panelRecord;
    private GameObject panelCancel;
    private GameObject panelError;

    void Awake()
    {
        panelRecord = Find("panelRecord");
        panelCancel = Find("panelCancel");
        panelError = Find("panelError");
        volumnItems = new BetterList<GameObject>();
        // The bars are found as children l_0 to l_5; field initializers run before Awake, so
        // maxVolumnItemCount is already 6 here.
        for (int i = 0; i < maxVolumnItemCount; i ++)
        {
            volumnItems.Add(Find("l_" + i));
        }
    }
    private int maxVolumn = 30;
    private int maxVolumnItemCount = 6;

    public int volumn
    {
        set
        {
            DebugUtil.Log("voice volume 20:" + value);
            this.panelRecord.SetActive(true);
            // Each bar stands for maxVolumn/6 = 5 units, rounded up: a volume of 12 lights
            // Ceil(2.4)=3 bars, 0 lights none, and anything above 30 lights all six.
            int count = Mathf.CeilToInt(value / ((float)this.maxVolumn / this.maxVolumnItemCount));
            GameObject volumnItem = null;
            DebugUtil.Log("voice volume 2:" + this.maxVolumnItemCount + "," + count);
            for (int i = 0; i < this.maxVolumnItemCount; i++)
            {
                DebugUtil.Log("voice volume 3:" + (i < count));
                volumnItem = this.volumnItems[i];
                volumnItem.SetActive(i < count);
                DebugUtil.Log("voice volume 4:" + (i < count));
            }
            DebugUtil.Log("voice volume 5:");
        }
    }

    public bool activeRecordPanel
    {
        set
        {
            // Setting false hides only this panel and leaves the others as they are.
            if (this.panelRecord != null && this.panelRecord.activeInHierarchy != value)
                this.panelRecord.SetActive(value);
            if(this.panelCancel && value)
                this.panelCancel.SetActive(false);
            if (this.panelError && value)
                this.panelError.SetActive(false);
        }
    }

    public bool activeCancelPanel
    {
        set
        {
            if (this.panelCancel != null && this.panelCancel.activeInHierarchy != value)
                this.panelCancel.SetActive(value);
            if (this.panelRecord && value)
                this.panelRecord.SetActive(false);
            if (this.panelError && value)
                this.panelError.SetActive(false);
        }
    }

    public bool activeErrorPanel
    {
        set
        {
            if (this.panelError != null && this.panelError.activeInHierarchy != value)
                this.panelError.SetActive(value);
            if (this.panelRecord && value)
                this.panelRecord.SetActive(false);
            if (this.panelCancel && value)
                this.panelCancel.SetActive(false);
        }
    }
    public string errorCode
    {
        set{
            if(!this.isShowing) this.Show(true);
            switch(value)
            {
                case "21001":
                    GameUITools.ShowMsg("未安装语音组件", false);
                    break;
                case "20006":
                    GameUITools.ShowMsg("游戏的录音功能被禁用了，请到手机设置中修改相应的权限", false);
                    break;
                // Only these two codes use the error panel; codes not listed show the popup with
                // no message.
                case "10118":
                case "10119":
                    activeErrorPanel = true;
                    StartCoroutine(this.HideError());
                    break;
            }
        }
    }
    /// <summary>
    /// Clears the error panel after one second and closes the popup, even if another panel was
    /// shown in the meantime.
    /// </summary>
    private IEnumerator HideError()
    {
        yield return new WaitForSeconds(1f);
        this.activeErrorPanel = false;
        Show(false);
    }
}
