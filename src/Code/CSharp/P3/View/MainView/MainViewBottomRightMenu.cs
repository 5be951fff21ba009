/*
 * Wires the main view's bottom-right buttons to the models supplied by the container, so that a
 * click dispatches an open-view event on the matching model. It also offers setters for the
 * red-dot markers, the skill and smithy markers, the suit button and the suit-progress label.
 * OtherModelId lists model ids in the same order that InjectOtherModels reads them back by index.
 * Start then builds the buttons, so the models must be injected by then or those clicks dispatch
 * nothing. Child lookups for the setters are cached on first success and retried while still
 * missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Interface.Base;

public class MainViewBottomRightMenu:PopContainer
{
    BagModel bagModel;
    SkillModel skillModel;
    ClothModel mClothModel;
    SmithyModel mSmithModel;

    UILabel suitProcessLabel;
    GameObject skillIcon;
    GameObject smithyRp;
	GameObject mSuitBtn;

    void Start()
    {
        base.Start(); initButtons();
    }

    public override int[] OtherModelId
    {
        get
        {
            // Position matters: entry 0 becomes the BagModel, 1 the SkillModel, 2 the ClothModel
            // and 3 the SmithyModel in InjectOtherModels.
            return new int[] { 
                18, 
                23,

                22,
                19,
            };
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // An 'as' cast yields null on a type mismatch, and the click handler tolerates a null
        // dispatcher.
        this.bagModel = modelsI[0] as BagModel;
        this.skillModel = modelsI[1] as SkillModel;
        this.mClothModel = modelsI[2] as ClothModel;
        this.mSmithModel = modelsI[3] as SmithyModel;
    }

    void initButtons()
    {
        // The cloth model serves two buttons with different events, and the order of these calls
        // fixes the red-dot indices used by setRedPoint.
        initButton("socialButton", mClothModel, "EVENT_OPEN_CLOTH_VIEW");
        initButton("achievementButton", mSmithModel, "EVENT_OPEN_SMITHY_VIEW");
        initButton("skillButton", skillModel, "EVENT_OPEN_SKILL_VIEW");
        initButton("bagButton", bagModel, "EVENT_OPEN_BAG_VIEW");
        initButton("colthlButton", mClothModel, "EVENT_OPEN_CLOTH_SUIT_SIMPLE_PANEL");
    }

    void initButton(string buttonName, EventDispatcher dispatcher, string eventName)
    {
        GameObject go;
        UISprite sprite;

        go = GameUITools.FindChild(gameObject, buttonName);
        if (go == null)
        {
            return;
        }

        // The dispatcher is captured when the button is set up, so a model injected later is not
        // seen by this handler.
        UIEventListener.Get(go).onClick = (rGo) =>
        {
            if (dispatcher != null)
                dispatcher.DispatchEvent(new CustomEvent(eventName));
        };

        // Only buttons with an "rp" child get a slot, so a missing one shifts later indices down:
        // if socialButton had none, index 0 would be achievementButton's dot.
        sprite = GameUITools.FindChild<UISprite>(go, "rp");
        if (sprite != null)
        {
            mRedPoints.Add(sprite);
            sprite.gameObject.SetActive(false);
        }
    }

    void initUnreadyModuleButton(string buttonName)
    {
        GameObject go = GameUITools.FindChild(gameObject, buttonName);
        if (go == null)
        {
            return;
        }

        UIEventListener.Get(go).onClick = (rGo) =>
        {
            GameUITools.ShowMsg("功能尚未开放");
        };
    }

    public void SetSkillIconState(bool active)
    {
        // Looked up once and cached, and retried on later calls while still not found.
        if (skillIcon == null)
            skillIcon = Find("skillButton/rp");

        if (skillIcon != null)
            skillIcon.SetActive(active);
    }

    public void setSmithyRpActive(bool active)
    {
        if (smithyRp == null)
            smithyRp = Find("achievementButton/rp");

        if (smithyRp != null)
            smithyRp.SetActive(active);
    }

    public void UpdateSuiteData(SuitData data, BagModel bagModel)
    {
        if (suitProcessLabel == null)
            suitProcessLabel = this.Find<UILabel>("colthlButton/process");

        if (suitProcessLabel != null && data != null)
        {
            // The owned count is the configured total minus the parts missing from the bag; for
            // example, 8 in total with 3 missing shows "5/8".
            int ret = data.ConfigClothTotNum - data.GetNotHaveParts(bagModel).Count;
            suitProcessLabel.text = ret + "/" +data.ConfigClothTotNum;
        }
    }

	public void SetSuitBtnActive(bool isActive)
	{
		if ( mSuitBtn == null )
			mSuitBtn = Find("colthlButton");
		
		if ( mSuitBtn != null )
			mSuitBtn.SetActive(isActive);
	}

    public void setRedPoint(int index, bool b)
    {
        // Indices at or past the end of the list are ignored.
        if (mRedPoints.Count <= index)
            return;

        if (mRedPoints[index] == null)
            return;

        mRedPoints[index].gameObject.SetActive(b);
    }

    List<UISprite> mRedPoints = new List<UISprite>();
}
