/*
 * Builds a draggable popup with a dimmed backdrop, a close link and a grid of clickable labels,
 * one per row of allModelList. The host reads OtherModelId to learn which models to supply, then
 * passes them to InjectOtherModels. A label click calls, by reflection, the method named in its
 * row on the model with the same index.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class FuncView : PopContainer
{
    /// <summary>
    /// Each row holds the label text at [0], a model id (must be an int) at [1], a method name
    /// string at [2] and, optionally, an object[] of arguments at [3].
    /// </summary>
    private List<List<object>> allModelList = new List<List<object>>();
    private List<Interface.Base.IModel> models;

    private int[] modelIds;
    private List<UILabel> labList = new List<UILabel>();

    public override void Start()
    {
        base.Start();

        //遮罩
        var tilteBg = GameUITools.CreatRect(1136, 640, new Color32(30,30,30,200));
        AddChild(tilteBg.gameObject);

        var dragObj = base.gameObject.AddComponent<UIDragObject>();
        //为拖动目标指定panel自身
        dragObj.target = this.transform;
        base.gameObject.AddComponent<BoxCollider>().size = new Vector2(tilteBg.width, tilteBg.height);

        UILabel closeLbl = GameUITools.CreatLab();
        closeLbl.text = "[u]CLOSE[/u]";
        closeLbl.fontSize = 30;
        closeLbl.color = Color.red;
        AddChild(closeLbl.gameObject);
        closeLbl.transform.localPosition = new Vector3(500, 296, 0);

        BoxCollider boxCollider = closeLbl.gameObject.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(closeLbl.width, closeLbl.height);
        UIEventListener.Get(closeLbl.gameObject).onClick = OnClose;

        int startX = -445, startY = 245;
        var count = 0;

        foreach (var column in allModelList)
        {
            UILabel lbl = GameUITools.CreatLab();
            lbl.overflowMethod = UILabel.Overflow.ResizeFreely;
            lbl.color = Color.white;
            lbl.fontSize = 30;
            lbl.text = "[u]" + column[0] + "[/u]";
            AddChild(lbl.gameObject);
            // Six labels per grid row, spaced 175 across and 60 down; for example, count 7 lands
            // at (-445+175, 245-60) = (-270, 185).
            lbl.transform.localPosition = new Vector3(startX + (count%6) * 175, startY - (count/6) * 60);
            lbl.gameObject.AddComponent<BoxCollider>().size = new Vector3(lbl.width, lbl.height);
            UIEventListener.Get(lbl.gameObject).onClick = OnClickLab;
            labList.Add(lbl);
            count++;
        }

    }

    private void OnClickLab(GameObject go)
    {
        // A label's position in labList equals its row index, and models is read by that same
        // index, so models must be injected in OtherModelId order.
        var index = labList.IndexOf(go.GetComponent<UILabel>());
        var model = models[index];
        var method = model.GetType().GetMethod((string)allModelList[index][2]);
        // A three-entry row calls a parameterless method and a four-entry row passes [3] as its
        // arguments; rows of any other length invoke nothing.
        if (allModelList[index].Count == 3)
        {
            method.Invoke(model, null);
        }
        if (allModelList[index].Count == 4)
        {
            method.Invoke(model,  (object[]) allModelList[index][3]);
        }
        
    }

    protected override void ToShow()
    {
        base.ToShow();
        this.transform.localPosition= Vector3.zero;
        
    }

    public override int[] OtherModelId {
        get
        {
            // The ids are built once and cached, so later changes to allModelList are not
            // reflected here.
            if (modelIds != null) return modelIds;
            var ids = new List<int>();
            foreach (var column in allModelList)
            {
                ids.Add((int)column[1]);
            }

            modelIds = ids.ToArray();
            return modelIds;
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
       models = modelsI;
    }
}
