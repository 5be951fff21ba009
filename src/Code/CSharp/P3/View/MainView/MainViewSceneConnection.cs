/*
 * Shows navigation buttons that move between the main scene and four side scenes. Awake gathers
 * four connection buttons and four back buttons into lists and starts with the main-scene layout.
 * Start wires clicks to send "SceneStartSwitching" with a destination code through the scene
 * model. InjectOtherModels subscribes to "SceneChanged", whose integer payload chooses the layout:
 * 0 main, 1 left, 2 top, 3 bottom, 4 right.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class MainViewSceneConnection : PopContainer
{
    SceneModel sceneModel;

    UIButton dressViewButton;
    UIButton smithViewButton;
    UIButton guildViewButton;
    UIButton petViewButton;

    UIButton leftBackToMainViewButton;
    UIButton rightBackToMainViewButton;
    UIButton topBackToMainViewButton;
    UIButton bottomBackToMainViewButton;

    /// <summary>
    /// Both lists must hold exactly four buttons, because the loops below index 0 to 3 with fixed
    /// bounds.
    /// </summary>
    List<UIButton> connectionButtons = new List<UIButton>();
    List<UIButton> backToMainViewButtons = new List<UIButton>();

    void Start()
    {
        // Clicks are wired in Start because Awake has already filled the button fields by then.
        base.Start(); initButtons();
    }

    void Awake()
    {
        dressViewButton = NGUITools.AddMissingComponent<UIButton>(Find("toDressViewButton"));
        petViewButton = NGUITools.AddMissingComponent<UIButton>(Find("toPetViewButton"));
        smithViewButton = NGUITools.AddMissingComponent<UIButton>(Find("toSmithViewButton"));
        guildViewButton = NGUITools.AddMissingComponent<UIButton>(Find("toGuildViewButton"));
        connectionButtons.Add(dressViewButton);
        connectionButtons.Add(petViewButton);
        connectionButtons.Add(smithViewButton);
        connectionButtons.Add(guildViewButton);

        leftBackToMainViewButton = NGUITools.AddMissingComponent<UIButton>(Find("leftBackToMainButton"));
        rightBackToMainViewButton = NGUITools.AddMissingComponent<UIButton>(Find("rightBackToMainButton"));
        topBackToMainViewButton = NGUITools.AddMissingComponent<UIButton>(Find("topBackToMainButton"));
        bottomBackToMainViewButton = NGUITools.AddMissingComponent<UIButton>(Find("bottomBackToMainButton"));
        backToMainViewButtons.Add(leftBackToMainViewButton);
        backToMainViewButtons.Add(rightBackToMainViewButton);
        backToMainViewButtons.Add(topBackToMainViewButton);
        backToMainViewButtons.Add(bottomBackToMainViewButton);

        // The main-scene layout is the default until the first SceneChanged event arrives.
        showConnectionButtonsOnMainScene();
    }

    public override int[] OtherModelId
    {
        get
        {
            return new int[] { 14 };
        }
    }

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        // The single injected model comes from id 14, the same id MainView reads as its
        // SceneModel.
        this.sceneModel = modelsI[0] as SceneModel;
        listenEvents();

    }

    void listenEvents()
    {
        sceneModel.AddEventListener("SceneChanged", OnSceneChanged);
    }

    void unlistenEvents()
    {
        sceneModel.RemoveEventListener("SceneChanged", OnSceneChanged);
    }

    public override void Dispose()
    {
        unlistenEvents();
        base.Dispose();
    }

    void initButtons()
    {
        // Only dress and smithy switch scenes; pet and guild just show a notice.
        initButton(dressViewButton, 1);
        initButton(smithViewButton, 3);
        initUnreadyModuleButton(petViewButton);
        initUnreadyModuleButton(guildViewButton);

        // A single delegate is created on the first pass and shared by all four back buttons, each
        // sending destination 0.
        UIEventListener.VoidDelegate handler = null;
        for (int i = 0; i < 4; ++i)
        {
            var listener = UIEventListener.Get(backToMainViewButtons[i].gameObject);
            if (handler == null)
                handler = (rGo) =>
                {
                    if (sceneModel != null)
                        sceneModel.DispatchEvent(new CustomEvent("SceneStartSwitching", 0));
                };
            listener.onClick = handler;
        }
    }

    void initButton(UIButton button, int dest)
    {
        // The lambda captures dest separately for each call, so each button sends its own
        // destination.
        UIEventListener.Get(button.gameObject).onClick = (rGo) =>
        {
            if (sceneModel != null)
                sceneModel.DispatchEvent(new CustomEvent("SceneStartSwitching", dest));
        };
    }

    void hideAllButtons()
    {
        for (int i = 0; i <= 3; i++)
        {
            connectionButtons[i].gameObject.SetActive(false);
            backToMainViewButtons[i].gameObject.SetActive(false);
        }
    }

    void showConnectionButtonsOnMainScene()
    {
        // Every layout hides all eight buttons first, so buttons from the previous scene never
        // stay visible.
        hideAllButtons();
        for (int i = 0; i <= 3; i++)
        {
            connectionButtons[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// In a side scene, only the back button on the opposite edge is shown.
    /// </summary>
    void showConnectionButtonsOnLeftScene()
    {
        hideAllButtons();
        rightBackToMainViewButton.gameObject.SetActive(true);
    }

    void showConnectionButtonsOnRightScene()
    {
        hideAllButtons();
        leftBackToMainViewButton.gameObject.SetActive(true);
    }

    void showConnectionButtonsOnTopScene()
    {
        hideAllButtons();
        bottomBackToMainViewButton.gameObject.SetActive(true);
    }

    void showConnectionButtonsOnBottomScene()
    {
        hideAllButtons();
        topBackToMainViewButton.gameObject.SetActive(true);
    }

    void OnSceneChanged(IEvent e)
    {
        // The payload must be a boxed int or the cast throws; any value other than 0 to 4 leaves
        // the buttons as they are.
        switch ((int)e.eventData)
        {
            case 1:
                showConnectionButtonsOnLeftScene();
                break;
            case 2:
                showConnectionButtonsOnTopScene();
                break;
            case 4:
                showConnectionButtonsOnRightScene();
                break;
            case 3:
                showConnectionButtonsOnBottomScene();
                break;
            case 0:
                showConnectionButtonsOnMainScene();
                break;
        }
    }

    void initUnreadyModuleButton(UIButton button)
    {
        UIEventListener.Get(button.gameObject).onClick = (rGo) =>
        {
            // Shows a "feature not yet open" message instead of switching scenes.
            GameUITools.ShowMsg("功能尚未开放");
        };
    }
}
