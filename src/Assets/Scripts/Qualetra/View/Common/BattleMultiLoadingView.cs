/*
 * Runs the multiplayer battle loading screen. Awake builds eight cards, four from a left template
 * and four from a right template. ShowMultiLoading fills the left cards with the own team and the
 * right cards with the opposing team, and SetLoadingProgress passes each progress report to every
 * card. Opening the view plays a shine effect, closing it destroys the card models, and a scene
 * event reloads card icons once the scene is loaded. The single instance is looked up under the
 * common view on first access.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class BattleMultiLoadingView : PopContainer
{
    private const int CARD_NUM = 8;
    private const int CARD_LEFT_NUM = 4;
    private const int INTERVAL_X = 112;
    private const int INTERVAL_Y = 38;
    private const float INTERVAL_SCALE = 0.05f;

    private static BattleMultiLoadingView mInstance;
    private UIEffectDisplay mShineEffect;
    int mViewId;
    public int ViewId
    {
        get { return mViewId; }
        protected set { mViewId = value; }
    }

    //loading
    List<BattleMultiLoadingCard> mCards = new List<BattleMultiLoadingCard>();

    /// <summary>
    /// Awake places left cards from entries 0 to 3 and right cards from entries 4 to 7, shifting
    /// right cards 10 units left, so 247 becomes 237.
    /// </summary>
    private Vector3[] CARD_POS = new Vector3[]
    {
        new Vector3(-247,22),
        new Vector3(-247,-230),
        new Vector3(-428,80),
        new Vector3(-428,-281),

        new Vector3(247,22),
        new Vector3(247,-230),
        new Vector3(428,80),
        new Vector3(428,-281),

        new Vector3(418,-281),
        new Vector3(418,-281),
    };

    private GameObject mCardPrefabe;
    private GameObject mCardPrefabeRight;

    #region Model Structure
    protected SmithyModel mSmithyModel;
    protected BagModel mBagModel;
    protected BattleModel mBattleModel;
    protected SceneModel mSceneModel;
    public override int[] OtherModelId
    {
        get
        {
            return new int[] { 19, 18, 20, 14 };
        }
    }

    /// <summary>
    /// The list order matches OtherModelId, so index 2 is cast to BattleModel and index 3 to
    /// SceneModel. A failed cast leaves the field null, and no listener is added for it.
    /// </summary>
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mSmithyModel = modelsI[0] as SmithyModel;
        mBagModel = modelsI[1] as BagModel;
        mBattleModel = modelsI[2] as BattleModel;
        mSceneModel = modelsI[3] as SceneModel;

        if (mBattleModel != null)
            mBattleModel.AddEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
        if (mSceneModel != null)
            mSceneModel.AddEventListener("SceneStateChange", SceneStateChangeHandler);

    }
    #endregion

    /// <summary>
    /// These removals pair with the listeners added in InjectOtherModels and happen before base
    /// disposal.
    /// </summary>
    public override void Dispose()
    {
        if (mBattleModel != null)
            mBattleModel.RemoveEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
        if (mSceneModel != null)
            mSceneModel.RemoveEventListener("SceneStateChange", SceneStateChangeHandler);

        base.Dispose();
    }    

    public static BattleMultiLoadingView instance
    {
        get
        {
            if (mInstance == null)
            {
                if (SystemController.commonView == null)
                    return null;
                mInstance = SystemController.commonView.Find<BattleMultiLoadingView>("BattleMultiLoadingView");
            }
            // The parent is set to the message layer on every access, not only on the first
            // lookup.
            mInstance.parent = GameUITools.message.gameObject;
            return mInstance;
        }
    }

    protected override void ToShow()
    { 
        coverAlpha = 0.01f;
        base.ToShow();
        if (isShowing)
        {
            DoShow();
        }
        else
        {
            DoClose();
        }
    }

    protected void DoShow()
    {
        if (mShineEffect != null)
        {
            mShineEffect.PlayEffect(11082, new Vector3(0, 0, 3));
        }
    }

    protected void DoClose()
    {
        for (int i = 0; i < mCards.Count; i++)
            mCards[i].DestroyModels();
    }

    public void ShowMultiLoading(List<pb.loading_object> myTeam, List<pb.loading_object> theirTeam)
    {
        Show(true);
        int i = 0;
        // Every card is emptied first, so slots beyond the team sizes stay hidden: with two
        // allies, cards 0 and 1 get data while cards 2 and 3 stay inactive.
        for ( ; i< mCards.Count; i++) mCards[i].SetEmpty();

        for (i = 0; i < CARD_LEFT_NUM && i < mCards.Count && i < myTeam.Count ; i++) mCards[i].SetData(myTeam[i]);
        // Opposing players fill cards 4 onward. With six opponents only the first four are shown,
        // because the loop stops at mCards.Count.
        for (i = CARD_LEFT_NUM; i < mCards.Count && i - CARD_LEFT_NUM < theirTeam.Count; i++) mCards[i].SetData(theirTeam[i-CARD_LEFT_NUM]);
    }

    public void SetLoadingProgress(long userID, int percent)
    {
        for (int i = 0; i < mCards.Count; i++) mCards[i].SetProgress(userID, percent);
    }

    void Awake()
    {   
        mCardPrefabe = Find("card");
        mCardPrefabeRight = Find("cardRight");

        // Every card gets a scale of 0.6 + 0.05 = 0.65. Right cards face the other way, with a
        // -126 degree Y rotation.
        var num = 0.6f;
        for (int i = 0; i < CARD_NUM; i++)
        {
            GameObject go = null;
            if (i < CARD_LEFT_NUM)
                go = GameUITools.AddNewChild(gameObject, mCardPrefabe);
            else
                go = GameUITools.AddNewChild(gameObject, mCardPrefabeRight);

            go.name = "card" + i;
            BattleMultiLoadingCard card = go.AddMissingComponent<BattleMultiLoadingCard>();
            mCards.Add(card);
            if (i < CARD_LEFT_NUM)
            {
                card.transform.localPosition = CARD_POS[i];
                var v = num + INTERVAL_SCALE;
                card.Scale = new Vector3(v, v, v);
                card.Rotation = new Vector3(0, 126, 0);
            }
            else
            {
                card.transform.localPosition = new Vector3(CARD_POS[i].x - 10, CARD_POS[i].y, CARD_POS[i].z);
                var v = num + INTERVAL_SCALE;
                card.Scale = new Vector3(v, v, v);
                card.Rotation = new Vector3(0, -126, 0);
            }
        }

        // The templates are hidden after cloning, so only the eight cards appear.
        mCardPrefabe.SetActive(false);
        mCardPrefabeRight.SetActive(false);
        mShineEffect = Find<UIEffectDisplay>("shingEffect");
    }

    void BattleStateChangeHandler(Interface.Base.IEvent e)
    {
    }

    void SceneStateChangeHandler(Interface.Base.IEvent e)
    {
        // Icons are reloaded on all cards, including empty ones, when the scene reaches Loaded.
        if (mSceneModel != null
            && mSceneModel.state == SceneState.Loaded)
        {
            for (int i = 0; i < mCards.Count; i++)
                mCards[i].LoadIcon();
        }
    }
}
