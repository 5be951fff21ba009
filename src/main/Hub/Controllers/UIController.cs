/*
 * Keeps a registry of pop-up views, each with a depth. When the scene model raises MapChange, it
 * hides each registered view that is showing and flagged to close on map change. It receives model
 * 18 as the bag model and models 14 and 5 as the scene and login models. The constructor stores
 * the latest instance in the static inst.
 */
using System.Collections.Generic;
using core;
using JsonFx.Json;
using UnityEngine;
using Interface.Base;
using pb;
using SDK_SPACE;

public class UIController : BaseSocketHandler, IController {

    private BagModel mBagModel;

    private SceneModel mSceneModel;
    private LoginModel mLoginModel;

    public int ModelId { get { return 18; } }

    public void InjectModel(IModel modelI) {
        mBagModel = modelI as BagModel;
    }

    public int[] OtherModelId {
        get {
            return new int[] { 14 , 5 };
        }
    }

    public void InjectOtherModels(List<IModel> modelsI) {
        // The indexes follow OtherModelId: [0] is model 14 and [1] is model 5.
        mSceneModel = modelsI[0] as SceneModel;
        mLoginModel = modelsI[1] as LoginModel;
        mSceneModel.AddEventListener("MapChange", OnMapChange);
    }

    public override void Dispose() {
        base.Dispose();
    }

    public override void OnInit() {

    }



    private Dictionary<PopContainer, int> ViewMap = new Dictionary<PopContainer, int>();
    public static UIController inst = null;
    public UIController() {
        inst = this;
    }

    public void AddView(PopContainer view, int depth = 0) {
        // Adding a view again only updates its depth, so each view is kept once.
        if (ViewMap.ContainsKey(view)) ViewMap[view] = depth;
        else ViewMap.Add(view, depth);
    }

    void OnMapChange(IEvent e) {
        if (ViewMap != null) {
            // The keys are copied first, so a Show(false) that changes ViewMap can't break the
            // loop.
            List<PopContainer> viewKeys = new List<PopContainer>(ViewMap.Keys);
            foreach (PopContainer view in viewKeys) {
                if (view != null && view.isShowing && view.IsToCloseWhenMapChange) view.Show(false);
            }
        }
    }
}
