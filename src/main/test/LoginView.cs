/*
 * Holds the login screen's three child panels. On Awake it finds each panel, initializes it, and
 * publishes itself through the static Inst. Inst is null until Awake has run.
 */
using UnityEngine;

/// <summary>
/// 挂在LoginPanel预设上予以初始化控制输入帐号登入和选区
/// </summary>
public class LoginView : PopContainer
{
    public static LoginView _inst;
    public LoginLoginPanel loginLoginPanel;
    public LoginEnterPanel loginEnterPanel;
    public ChooseServerPanel chooseSeverPanel;
    public Utils.ResourceManager ResourceManager;

    public static LoginView Inst
    {
        get { return _inst; }
    }
    void Awake()
    {
        loginLoginPanel = Find<LoginLoginPanel>("loginPanel");
        loginEnterPanel = Find<LoginEnterPanel>("enterPanel");
        chooseSeverPanel = Find<ChooseServerPanel>("chooseSeverPanel");

        // Each panel's InitModel is called here instead of waiting for that panel's own startup.
        loginLoginPanel.InitModel();
        loginEnterPanel.InitModel();
        chooseSeverPanel.InitModel();
        _inst = this;
    }
    protected override bool fullScreen
    {
        get { return false; }
    }
}
