/*
 * Runs the login screen inside a UIContainer. InitUI looks up the loading, register, login and QR
 * panels, caches the login widgets, wires handlers, and initializes the RegisterView and
 * QRCodeView components; the static IsInit flag makes any later call return immediately. The login
 * panel has two parallel input sets, one with a captcha field and one without. IsShowVerify
 * chooses which container is visible, and UpdateInputField carries the typed values between the
 * two sets. Clicking login copies the account, password, captcha id and code into static PCSDK
 * properties, with a click cooldown. The auto-login choice persists in the PlayerPrefs key
 * "isAutoLogin".
 */
using System.IO;
using SDK_SPACE.PC_SDK;
using UnityEngine;

public class SDKView : UIContainer
{
    /// <summary>
    /// Backing store for Inst. Only an assignment made while it is still null takes effect; later
    /// ones are ignored.
    /// </summary>
    private static SDKView _inst;

    /// <summary>
    /// Static, so it is shared by every SDKView. It is set only at the end of a complete InitUI
    /// run.
    /// </summary>
    public static bool IsInit = false;

    private GameObject loadingPanel;
    private GameObject registerPanel;
    private GameObject loginPanel;
    private GameObject qrPanel;
    private GameObject _verifyContainer;
    private GameObject _noneVerifyContainer;
    private UIInput _accountInputWithVerify;
    private UIInput _passwordInputWithVerify;
    private UIInput _verifyCodeInputWithVerify;
    private UIInput _accountInputWithoutVerify;
    private UIInput _passwordInputWithoutVerify;
    private UIButton _autoLoginButton;
    private UIButton _loginButton;
    private UIButton _qqLoginButton;
    private UIButton _qrLoginButtonWithVerify;
    private UIButton _qrLoginButtonWithoutVerify;
    private UIButton _clearAccountButtonWithVerify;
    private UIButton _clearAccountButtonWithoutVerify;
    private UIButton _clearPasswordButtonWithVerify;
    private UIButton _clearPasswordButtonWithoutVerify;
    private UILabel _registerButton;
    private UITexture _verifyTexture;
    private Texture _placeHolder;
    private UISprite _autoLoginChecked;
    private UISprite _showPasswordIconWithVerify;
    private UISprite _showPasswordIconWithoutVerify;

    private string _captchaId;
    private string _captcha;
    private string _captchaUrl;

    private string _path; // 本地保存路径
    /// <summary>
    /// A Time.time threshold truncated to int. For example, a click at 10.7 stores 12, so clicks
    /// are ignored until Time.time reaches 12, giving a cooldown of between one and two seconds.
    /// </summary>
    private int clickCD;

    /// <summary>
    /// Starts false, so the container without a captcha field is shown first.
    /// </summary>
    private bool _isShowVerify = false;
    public static SDKView Inst
    {
        get { return _inst; }
        set
        {
            if (_inst == null)
                _inst = value;
        }
    }

    /// <summary>
    /// The setter always calls UpdateInputField, even when the value does not change, so values are
    /// re-synced and both containers are reset on every assignment.
    /// </summary>
    public bool IsShowVerify
    {
        get { return _isShowVerify;}
        set 
        { 
            _isShowVerify = value;
            UpdateInputField();
        }
    }

    public void Show(bool IsShow)
    {
        DebugUtil.Log("|LOGIN_TAG| SDKView show" + IsShow);
        gameObject.SetActive(IsShow);
    }

    public void ShowLoginPanel(bool IsShow)
    {
        DebugUtil.Log("|LOGIN_TAG| SDKView LoginPanel show" + IsShow);
        loginPanel.SetActive(IsShow);
    }

    public void ShowLoadingPanel(bool IsShow)
    {
        DebugUtil.Log("|LOGIN_TAG| SDKView LoadingPanel show" + IsShow);
        loadingPanel.SetActive(IsShow);
    }

    /// <summary>
    /// The guard makes repeat calls no-ops. The flag is set last, so an exception partway through
    /// leaves IsInit false.
    /// </summary>
    public void InitUI()
    {
        if (IsInit)
            return;

        //init panel
        loadingPanel = Find("LoadingPanel");
        registerPanel = Find("RegisterPanel");
        loginPanel = Find("LoginPanel");
        qrPanel = Find("QRCodePanel");

        //init param from ui
        InitLoadingUI();
        InitLoadingEvent();
        // AddMissingComponent reuses an existing RegisterView or QRCodeView on the panel rather
        // than adding a second one.
        var rv = registerPanel.AddMissingComponent<RegisterView>();
        var qrv = qrPanel.AddMissingComponent<QRCodeView>();
        rv.InitUI();
        qrv.InitUI();

        ShowLoadingPanel(false);
        // Reads RegisterView.Instance, which is only non-null because rv.InitUI ran on the line
        // above.
        RegisterView.Instance.gameObject.SetActive(false);
        QRCodeView.Instance.gameObject.SetActive(false);
        GameUITools.ToTop(GameUITools.foreground.gameObject,gameObject);
        GameUITools.AddChild(GameUITools.foreground.gameObject, gameObject);
        AutoLogin();
        IsInit = true;
    }

    /// <summary>
    /// Every control starts hidden or reset here. The final UpdateInputField call then applies the
    /// starting IsShowVerify value of false.
    /// </summary>
    private void InitLoadingUI()
    {
        _verifyContainer = Find("LoginPanel/verifyContainer");
        _noneVerifyContainer = Find("LoginPanel/noneVerifyContainer");
        _accountInputWithVerify = Find("LoginPanel/verifyContainer/accountInput").GetComponent<UIInput>();
        _passwordInputWithVerify = Find("LoginPanel/verifyContainer/passwordInput").GetComponent<UIInput>();
        _verifyCodeInputWithVerify = Find("LoginPanel/verifyContainer/verifyCodeInput").GetComponent<UIInput>();
        _accountInputWithoutVerify = Find("LoginPanel/noneVerifyContainer/accountInput").GetComponent<UIInput>();
        _passwordInputWithoutVerify = Find("LoginPanel/noneVerifyContainer/passwordInput").GetComponent<UIInput>();
        _autoLoginButton = Find("LoginPanel/autoLoginButton").GetComponent<UIButton>();
        _loginButton = Find("LoginPanel/loginButton").GetComponent<UIButton>();
        _qrLoginButtonWithVerify = Find("LoginPanel/verifyContainer/qrLoginButton").GetComponent<UIButton>();
        _qrLoginButtonWithoutVerify = Find("LoginPanel/noneVerifyContainer/qrLoginButton").GetComponent<UIButton>();
        _clearAccountButtonWithVerify = Find("LoginPanel/verifyContainer/clearAccountIcon").GetComponent<UIButton>();
        _clearAccountButtonWithoutVerify = Find("LoginPanel/noneVerifyContainer/clearAccountIcon").GetComponent<UIButton>();
        _clearPasswordButtonWithVerify = Find("LoginPanel/verifyContainer/clearPasswordIcon").GetComponent<UIButton>();
        _clearPasswordButtonWithoutVerify = Find("LoginPanel/noneVerifyContainer/clearPasswordIcon").GetComponent<UIButton>();
        _registerButton = Find("LoginPanel/registerButton").GetComponent<UILabel>();
        _verifyTexture = Find("LoginPanel/verifyContainer/verifyCodeInput/verifyCode").GetComponent<UITexture>();
        _placeHolder = _verifyTexture.mainTexture;
        _autoLoginChecked = Find("LoginPanel/autoLoginButton/checked").GetComponent<UISprite>();
        _showPasswordIconWithVerify = Find("LoginPanel/verifyContainer/showPasswordIcon").GetComponent<UISprite>();
        _showPasswordIconWithoutVerify = Find("LoginPanel/noneVerifyContainer/showPasswordIcon").GetComponent<UISprite>();
        _clearAccountButtonWithVerify.gameObject.SetActive(false);
        _clearAccountButtonWithoutVerify.gameObject.SetActive(false);
        _clearPasswordButtonWithVerify.gameObject.SetActive(false);
        _clearPasswordButtonWithoutVerify.gameObject.SetActive(false);
        _autoLoginChecked.gameObject.SetActive(false);
        // Syncs each eye icon with the input type the prefab starts with, so the icon matches
        // before any click.
        SetShowPasswordIcon(_passwordInputWithVerify.inputType,_showPasswordIconWithVerify);
        SetShowPasswordIcon(_passwordInputWithoutVerify.inputType, _showPasswordIconWithoutVerify);
        // Runs while _isShowVerify is still false, which hides the captcha container and shows the
        // other one.
        UpdateInputField();

        // PlayerPrefs.GetInt returns 0 for a missing key, so the checkmark stays hidden on first
        // launch.
        _autoLoginChecked.gameObject.SetActive(PlayerPrefs.GetInt("isAutoLogin") != 0);

        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }
        _path = Application.persistentDataPath + "/ImageCache/";

        // Gives the captcha field the same active text color as the password inputs.
        _verifyCodeInputWithVerify.activeTextColor = _passwordInputWithoutVerify.activeTextColor;
        // The QR, register and auto-login buttons start hidden, so their click handlers fire only
        // if the buttons are activated again.
        _qrLoginButtonWithoutVerify.gameObject.SetActive(false);
        _qrLoginButtonWithVerify.gameObject.SetActive(false);
        _registerButton.gameObject.SetActive(false);
        _autoLoginButton.gameObject.SetActive(false);

        // With Next, Return moves focus onward; the onSubmit delegates explicitly select the
        // matching password input.
        _accountInputWithVerify.onReturnKey = UIInput.OnReturnKey.Next;
        _accountInputWithoutVerify.onReturnKey = UIInput.OnReturnKey.Next;
        _accountInputWithoutVerify.onSubmit.Add(new EventDelegate(() => _passwordInputWithoutVerify.isSelected = true));
        _accountInputWithVerify.onSubmit.Add(new EventDelegate(() => _passwordInputWithVerify.isSelected = true));
        // Checks whether a captcha is needed once the user moves on to the password after typing
        // an account.
        _passwordInputWithoutVerify.onChange.Add(new EventDelegate(CheckIfNeedVerifyCode));
        // Every edit in any of the four account and password inputs re-applies the shader to
        // textures.
        _accountInputWithVerify.onChange.Add(new EventDelegate(ChangeShader));
        _passwordInputWithVerify.onChange.Add(new EventDelegate(ChangeShader));
        _accountInputWithoutVerify.onChange.Add(new EventDelegate(ChangeShader));
        _passwordInputWithoutVerify.onChange.Add(new EventDelegate(ChangeShader));
    }

    /// <summary>
    /// Branches on the verify container's current active state, read before it is switched. If the
    /// container is hidden, the typed values are copied into the captcha set and its password field
    /// gets focus. Otherwise the inputs without a captcha are cleared. Finally the visibility of
    /// both containers is set from _isShowVerify.
    /// </summary>
    private void UpdateInputField()
    {
        if (!_verifyContainer.activeSelf)
        {
            _accountInputWithVerify.value = _accountInputWithoutVerify.value;
            _passwordInputWithVerify.value = _passwordInputWithoutVerify.value;
            _accountInputWithVerify.UpdateLabel();
            _passwordInputWithVerify.UpdateLabel();
            _passwordInputWithVerify.isSelected = true;
        }
        else
        {
            _accountInputWithoutVerify.value = "";
            _passwordInputWithoutVerify.value = "";
            _accountInputWithVerify.UpdateLabel();
            _passwordInputWithVerify.UpdateLabel();
        }
        _verifyContainer.SetActive(_isShowVerify);
        _noneVerifyContainer.SetActive(!_isShowVerify);
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive returns only active UITextures, so textures
    /// in hidden containers keep their shader.
    /// </summary>
    private void ChangeShader()
    {
        var texs = gameObject.GetComponentsInChildren<UITexture>();
        foreach (var tex in texs)
        {
            tex.shader = Shader.Find("Sprites/Default");
        }
    }

    //从无验证码面板填完帐号密码进入验证码面板时需要检查是否需要验证码
    private void CheckIfNeedVerifyCode()
    {
        // Storing the account in PCSDK.Account means later keystrokes in the password field skip
        // the request for the same account. For example, typing "abc" queries once, and the query
        // runs again only after the account text changes.
        if (!_isShowVerify && !string.IsNullOrEmpty(_accountInputWithoutVerify.value)
            && _accountInputWithoutVerify.value!=PCSDK.Account)
        {
            PCSDK.Account = _accountInputWithoutVerify.value;
            PCSDK.IsNeedVerifyCodeThisTime();
        }
    }

    private void InitLoadingEvent()
    {
        UIEventListener.Get(_autoLoginButton.gameObject).onClick = OnAutoLoginButtonClick;
        UIEventListener.Get(_loginButton.gameObject).onClick = OnLoginButtonClick;
        UIEventListener.Get(_verifyTexture.gameObject).onClick = OnVerifyTextureClick;
        UIEventListener.Get(_showPasswordIconWithVerify.gameObject).onClick = OnShowPwDButtonWithVerifyClick;
        UIEventListener.Get(_showPasswordIconWithoutVerify.gameObject).onClick = OnShowPWDButtonWithoutVerifyClick;
        UIEventListener.Get(_registerButton.gameObject).onClick = OnRegisterButtonClick;
        UIEventListener.Get(_qrLoginButtonWithoutVerify.gameObject).onClick = OnQrLoginButtonClick;
        UIEventListener.Get(_qrLoginButtonWithVerify.gameObject).onClick = OnQrLoginButtonClick;
        UIEventListener.Get(_clearAccountButtonWithVerify.gameObject).onClick = OnClearAccountButtonWithVerifyClick;
        UIEventListener.Get(_clearAccountButtonWithoutVerify.gameObject).onClick = OnClearAccountButtonWithoutVerifyClick;
        UIEventListener.Get(_clearPasswordButtonWithVerify.gameObject).onClick = OnClearPasswordButtonWithVerifyClick;
        UIEventListener.Get(_clearPasswordButtonWithoutVerify.gameObject).onClick = OnClearPasswordButtonWithoutVerifyClick;

        _accountInputWithVerify.onChange.Add(new EventDelegate(OnAccountInputChangeWithVerify));
        _accountInputWithoutVerify.onChange.Add(new EventDelegate(OnAccountInputChangeWithoutVerify));
        _passwordInputWithVerify.onChange.Add(new EventDelegate(OnPasswordInputChangeWithVerify));
        _passwordInputWithoutVerify.onChange.Add(new EventDelegate(OnPasswordInputChangeWithoutVerify));
    }

    private void OnAccountInputChangeWithVerify()
    {
        _clearAccountButtonWithVerify.gameObject.SetActive(true);
    }

    private void OnAccountInputChangeWithoutVerify()
    {
        _clearAccountButtonWithoutVerify.gameObject.SetActive(true);
    }

    private void OnPasswordInputChangeWithVerify()
    {
        _clearPasswordButtonWithVerify.gameObject.SetActive(true);
    }

    private void OnPasswordInputChangeWithoutVerify()
    {
        _clearPasswordButtonWithoutVerify.gameObject.SetActive(true);
    }

    /// <summary>
    /// The checkmark's new state is read back right after toggling it and saved as 1 or 0. This
    /// relies on its parents being active, because activeInHierarchy is what gets read.
    /// </summary>
    private void OnAutoLoginButtonClick(GameObject go)
    {
        _autoLoginChecked.gameObject.SetActive(!_autoLoginChecked.gameObject.activeInHierarchy);
        if (_autoLoginChecked.gameObject.activeInHierarchy)
        {
            PlayerPrefs.SetInt("isAutoLogin", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isAutoLogin", 0);
        }
    }

    /// <summary>
    /// Account and password come from whichever input set is visible, but the captcha code is
    /// always taken from the field in the captcha set.
    /// </summary>
    private void OnLoginButtonClick(GameObject go)
    {
        if (clickCD > Time.time)
            return;

        clickCD = (int) Time.time + 2;
        PCSDK.Account = _isShowVerify ? _accountInputWithVerify.value : _accountInputWithoutVerify.value;
        PCSDK.Pwd = _isShowVerify ? _passwordInputWithVerify.value : _passwordInputWithoutVerify.value;
        PCSDK.CaptchaID = _captchaId;
        PCSDK.VerifyCode = _verifyCodeInputWithVerify.value;
    }

    /// <summary>
    /// The bar code is created before the QR panel becomes visible, and then the login panel is
    /// hidden.
    /// </summary>
    private void OnQrLoginButtonClick(GameObject go)
    {
        QRCodeView.Instance.CreateBarCode();
        QRCodeView.Instance.gameObject.SetActive(true);
        ShowLoginPanel(false);
    }

    private void OnQQLoginButtonClick(GameObject go)
    {
    }

    /// <summary>
    /// Tapping the captcha image asks PCSDK for a new captcha code.
    /// </summary>
    private void OnVerifyTextureClick(GameObject go)
    {
        DebugUtil.Log("|LOGIN_TAG| OnVerifyTextureClick");
        PCSDK.RequestUpdateVerifyCode();
    }

    /// <summary>
    /// Public, so the new captcha image can be pushed in from outside this view; passing null
    /// clears the texture and logs the failure.
    /// </summary>
    public void UpdateVerifyTexture(Texture2D img)
    {
        _verifyTexture.mainTexture = img;
        if (img != null)
            DebugUtil.Log("|LOGIN_TAG| UpdateVerifyTexture img ok");
        else
            DebugUtil.Log("|LOGIN_TAG| UpdateVerifyTexture img failed");
    }

    /// <summary>
    /// Flips between Password and Standard. UpdateLabel redraws the typed text, then the icon
    /// sprite is changed to match the new type.
    /// </summary>
    private void OnShowPwDButtonWithVerifyClick(GameObject go)
    {
        if (_passwordInputWithVerify.inputType == UIInput.InputType.Password)
        {
            _passwordInputWithVerify.inputType = UIInput.InputType.Standard;
        }
        else
        {
            _passwordInputWithVerify.inputType = UIInput.InputType.Password;
        }
        _passwordInputWithVerify.UpdateLabel();
        SetShowPasswordIcon(_passwordInputWithVerify.inputType, _showPasswordIconWithVerify);
    }

    private void OnShowPWDButtonWithoutVerifyClick(GameObject go)
    {
        if (_passwordInputWithoutVerify.inputType == UIInput.InputType.Password)
        {
            _passwordInputWithoutVerify.inputType = UIInput.InputType.Standard;
        }
        else
        {
            _passwordInputWithoutVerify.inputType = UIInput.InputType.Password;
        }
        _passwordInputWithoutVerify.UpdateLabel();
        SetShowPasswordIcon(_passwordInputWithoutVerify.inputType, _showPasswordIconWithoutVerify);
    }

    /// <summary>
    /// Assumes RegisterView.Instance is set, which InitUI ensures by calling rv.InitUI.
    /// </summary>
    private void OnRegisterButtonClick(GameObject go)
    {
        RegisterView.Instance.gameObject.SetActive(true);
        ShowLoginPanel(false);
    }

    /// <summary>
    /// Each clear handler empties only its own input and hides only its own icon; the matching
    /// field in the other container is left unchanged.
    /// </summary>
    private void OnClearAccountButtonWithVerifyClick(GameObject go)
    {
        _accountInputWithVerify.value = "";
        _clearAccountButtonWithVerify.gameObject.SetActive(false);
    }

    private void OnClearAccountButtonWithoutVerifyClick(GameObject go)
    {
        _accountInputWithoutVerify.value = "";
        _clearAccountButtonWithoutVerify.gameObject.SetActive(false);
    }

    private void OnClearPasswordButtonWithVerifyClick(GameObject go)
    {
        _passwordInputWithVerify.value = "";
        _clearPasswordButtonWithVerify.gameObject.SetActive(false);
    }

    private void OnClearPasswordButtonWithoutVerifyClick(GameObject go)
    {
        _passwordInputWithoutVerify.value = "";
        _clearPasswordButtonWithoutVerify.gameObject.SetActive(false);
    }

    private void AutoLogin()
    {
    }

    /// <summary>
    /// The Password type gets the hide sprite; every other input type gets the show sprite.
    /// </summary>
    private void SetShowPasswordIcon(UIInput.InputType type, UISprite sprite)
    {
        if (type == UIInput.InputType.Password)
        {
            sprite.spriteName = "base_login_btn_psw_hide";
        }
        else
        {
            sprite.spriteName = "base_login_btn_psw_show";
        }
    }

    private void OnGUI()
    {
        
    }
}
