/*
 * Shows the login-screen announcement list. When the announcement model is injected, its templates
 * are scanned. The version template's text goes to the system label, and each other template whose
 * place matches the login place is cloned into the table as rows; then the layout is adjusted.
 * Clones are kept in items so ClearContents can destroy them when the panel is hidden.
 * OnStartGameHandler hands closing back to the model by marking the login panel as the one to
 * close.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Net;
using pb;
using Framework.Common.Debug;
using System;
using Interface.Base;

public class AnnounceLoginView : PopContainer
{
    UIScrollView contentScroll;
    UITable contentGrid;
    private UILabel systemTxt;

    /// <summary>
    /// Template row found in Awake; Add clones its GameObject once for each copy of an
    /// announcement.
    /// </summary>
    AnnouncementItem item;

    AnnouncementModel model;
    LoginModel loginModel;


    bool isShowVersion;       //是否显示版本号

    private List<AnnouncementItem> items = new List<AnnouncementItem>();

    /// <summary>
    /// ShowContents compares each template's place string against this value wrapped in braces.
    /// </summary>
    private int place = (int)AnnouncePlace.LOGIN_PLACE;

    private void Awake()
    {
        systemTxt = this.Find<UILabel>("systemTxt");
        contentScroll = this.Find<UIScrollView>("scrollView");
        contentGrid = this.Find<UITable>("Table");
        item = this.Find<AnnouncementItem>("content");
    }

    void DeleteEvents()
    {
    }

    /// <summary>
    /// closeType is what AnnouncementController.OnCloseViewHandler reads to pick the panel to hide,
    /// so it is set before asking the model to close.
    /// </summary>
    private void OnStartGameHandler(GameObject go = null)
    {
        model.closeType = AnnouncementView.Panel.announceLoginView;
        model.CloseLoginAnnouncePanel();
    }


    void OpenLoginPanel()
    {
    }

    protected override void ToShow()
    {
        base.ToShow();
        // Hiding destroys the cloned rows. Showing only resets the version flag, so rows built by
        // ShowContents stay until the next hide.
        if (!isShowing)
        {
            ClearContents();
        }
        else
        {
            isShowVersion = false;
        }
    }



    private void ClearContents()
    {
        // Removes entries from the front until the list is empty. Null entries, such as clones
        // already destroyed, are dropped without a Destroy call.
        while (items.Count > 0)
        {
            AnnouncementItem clone = items[0];
            if (clone != null)
            {
                clone.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(clone.gameObject);
            }
            items.RemoveAt(0);
        }

        items = new List<AnnouncementItem>();
    }

    private void Adjust()
    {
        // Without a version line, the label is hidden and the scroll view moves up 24 local units
        // into its space.
        if (!isShowVersion)         //不显示版本号
        {
            systemTxt.gameObject.SetActive(false);
            var position = contentScroll.gameObject.transform.localPosition;
            contentScroll.gameObject.transform.localPosition = position + new Vector3(0, 24, 0);
        }
        else
        {
            systemTxt.gameObject.SetActive(true);
        }

        if (contentGrid != null)
        {
            // Forces the table to lay out the newly added rows now, then resets the scroll view to
            // its starting position.
            contentGrid.repositionNow = true;
            contentGrid.Reposition();
        }
        if (contentScroll != null)
        {
            contentScroll.ResetPosition();
        }
    }

    private void ShowContents()
    {
        foreach (AnnouncementTemplate temp in model.announceTemp.Values)
        {
            if (temp.type == (int)AnnounceType.VESION)
            {
                isShowVersion = true;
                systemTxt.text = temp.desc;
            }
            else
            {
                // Place strings are stored in braces. With a place value of 3, only a template
                // whose place is exactly "{3}" is added.
                if (temp.place == ("{" + place + "}"))
                {
                    Add(temp.desc, temp.times, temp.type);
                }
            }
        }
        Adjust();
    }

    /// <summary>
    /// Clones the template row times times into the table. For example, times 2 gives two identical
    /// rows, and zero or a negative value gives none.
    /// </summary>
    void Add(string data, int times, int type = 0)
    {
        while (times > 0)
        {
            var go = GameUITools.AddNewChild<AnnouncementItem>(contentGrid.gameObject, item.gameObject);
            go.type = type;
            go.bindData = data;
            items.Add(go);
            times--;
        }
    }

    public override int ModelId
    {
        get { return ModelEvent.EventTypeNum + (int)ModuleType.Annoucement; }
    }

    public override void InjectModel(IModel modelI)
    {
        // Rows are built as soon as the model arrives.
        model = modelI as AnnouncementModel;
        ShowContents();
    }

    public override int[] OtherModelId
    {
        get { return new[]{ModelEvent.EventTypeNum+ (int)ModuleType.Login}; }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        loginModel = modelsI[0] as LoginModel;
    }
}
