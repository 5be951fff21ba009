/*
 * Drives the registration panel. InitUI must run first: it caches child widgets by hierarchy path
 * into fields, wires click and change handlers, and sets the static Instance that other views use
 * to reach this panel. A clear icon appears when its input changes and hides again once clicked,
 * which also restores the gray default label. Captcha images go through SetAsyncImage, which keys
 * a disk cache under persistentDataPath/ImageCache by the URL's hash code and then either
 * downloads and saves the image or reads the cached file back, both in coroutines. The back button
 * hides this panel and reopens the login panel through SDKView.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class RegisterView : MonoBehaviour
{
    private const string DefaultNameLabel = "用户名（3-20个字符）";
    private const string DefaultPasswordLabel = "密码（6-20个字符）";

    /// <summary>
    /// Assigned only in InitUI, so Instance returns null until that has run.
    /// </summary>
    private static RegisterView _instance;

    private GameObject _rigisterView;
    private GameObject _verifyInputObject;
    private UILabel _nameInputLabel;
    private UILabel _passwordInputLabel;
    private UILabel _verifyCodeInputLabel;
    private UIButton _backIconButton;
    private UIButton _clearNameIconButton;
    private UIButton _clearPasswrodIconButton;
    private UIButton _registeredButton;
    private UIButton _refreshCaptchaButton;
    private UIToggle _showPasswordIconToggle;
    private UIInput _nameInput;
    private UIInput _passwordInput;
    private Texture _placeHolder;
    private UITexture _verifyCode;
    private string _path; // 本地保存路径

    private string _captchaId;
    private string _captcha;
    private string _captchaUrl;

    /// <summary>
    /// InitView sets this to the component's own gameObject, so a value assigned here before InitUI
    /// runs is overwritten.
    /// </summary>
    public GameObject RigisterViewGameObject
    {
        get { return _rigisterView; }
        set { _rigisterView = value; }
    }

    public static RegisterView Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// InitView must come first, because InitClick and InitEvent dereference the widget fields it
    /// fills.
    /// </summary>
    public void InitUI()
    {
        _instance = this;
        InitView();
        InitClick();
        InitEvent();
    }

    private void InitView()
    {
        _rigisterView = gameObject;
        // FindChild paths are relative to this transform; if a child is missing, FindChild returns
        // null and the following .gameObject throws, so these paths must match the prefab
        // hierarchy.
        _verifyInputObject = transform.FindChild("InputArea/verifyCodeInput").gameObject;
        _nameInputLabel = transform.FindChild("InputArea/nameInput/label").gameObject.GetComponent<UILabel>();
        _passwordInputLabel = transform.FindChild("InputArea/passwordInput/label").gameObject.GetComponent<UILabel>();
        _verifyCodeInputLabel = transform.FindChild("InputArea/verifyCodeInput/label").gameObject.GetComponent<UILabel>();
        _clearNameIconButton = transform.FindChild("InputArea/clearNameIcon").gameObject.GetComponent<UIButton>();
        _clearPasswrodIconButton = transform.FindChild("InputArea/clearPasswrodIcon").gameObject.GetComponent<UIButton>();
        _showPasswordIconToggle = transform.FindChild("InputArea/showPasswordIcon").gameObject.GetComponent<UIToggle>();
        _backIconButton = transform.FindChild("backButton").gameObject.GetComponent<UIButton>();
        _registeredButton = transform.FindChild("RegisterButton").gameObject.GetComponent<UIButton>();
        // The same "verifyCode" child carries both this UIButton, which refreshes the captcha when
        // tapped, and the UITexture below, which displays the image.
        _refreshCaptchaButton = transform.FindChild("InputArea/verifyCodeInput/verifyCode").gameObject.GetComponent<UIButton>();
        _nameInput = transform.FindChild("InputArea/nameInput").gameObject.GetComponent<UIInput>();
        _passwordInput = transform.FindChild("InputArea/passwordInput").gameObject.GetComponent<UIInput>();
        _verifyCode = transform.FindChild("InputArea/verifyCodeInput/verifyCode").gameObject.GetComponent<UITexture>();
        // Keeps whatever texture the prefab assigned, so SetAsyncImage can show it while a captcha
        // image is still loading.
        _placeHolder = _verifyCode.mainTexture;

        // Ensures the cache folder exists so File.WriteAllBytes in DownloadImage has a directory
        // to write into.
        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        _path = Application.persistentDataPath + "/ImageCache/";
        // Clear icons and the captcha row start hidden; in the code shown, only
        // NeedUpdateVerifyCode makes the captcha row visible.
        _clearNameIconButton.gameObject.SetActive(false);
        _clearPasswrodIconButton.gameObject.SetActive(false);
        _verifyInputObject.SetActive(false);
        _clearNameIconButton.gameObject.SetActive(false);
        _clearPasswrodIconButton.gameObject.SetActive(false);
    }

    private void InitClick()
    {
        UIEventListener.Get(_clearNameIconButton.gameObject).onClick = OnClearNameIconClick;
        UIEventListener.Get(_clearPasswrodIconButton.gameObject).onClick = OnClearPassworkIconClick;
        UIEventListener.Get(_registeredButton.gameObject).onClick = OnRegisterButtonClick;
        UIEventListener.Get(_backIconButton.gameObject).onClick = OnBackIconButtonClick;
        UIEventListener.Get(_refreshCaptchaButton.gameObject).onClick = OnRefreshCaptchaButtonClick;
    }
    
    private void InitEvent()
    {
        _nameInput.onChange.Add(new EventDelegate(OnNameInputChange));
        _passwordInput.onChange.Add(new EventDelegate(OnPasswordChange));
        _showPasswordIconToggle.onChange.Add(new EventDelegate(OnShowPasswordChagne));
    }

    //刷新验证码
    public void OnRefreshCaptchaButtonClick()
    {
        OnRefreshCaptchaButtonClick(null);
    }

    //刷新验证码
    public void OnRefreshCaptchaButtonClick(GameObject go)
    {
        DebugUtil.Log("|LOGIN_TAG| OnRefreshCaptchaButtonClick start");
    }

    private void OnRegisterButtonClick(GameObject go)
    {
    }

    /// <summary>
    /// Restores the default gray placeholder label, empties the input, then hides its own icon
    /// until the next edit shows it again.
    /// </summary>
    private void OnClearNameIconClick(GameObject go)
    {
        _nameInputLabel.text = DefaultNameLabel;
        _nameInputLabel.color = ColorConst.FontGray;
        _nameInput.value = "";
        _clearNameIconButton.gameObject.SetActive(false);
    }

    private void OnClearPassworkIconClick(GameObject go)
    {
        _passwordInputLabel.text = DefaultPasswordLabel;
        _passwordInputLabel.color = ColorConst.FontGray;
        _passwordInput.value = "";
        _clearPasswrodIconButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every message uses the same fixed popup arguments; only the text varies.
    /// </summary>
    private void ShowMsg(String msg)
    {
        PopupConfirmView.instance.ShowMsg(msg, "", null, null, false, 9,
            false, false, "确定", "取消", true, null);
    }

    /// <summary>
    /// Hides the registration panel before the confirmation popup is shown.
    /// </summary>
    private void OnRegisterSuccess()
    {
        gameObject.SetActive(false);
        ShowMsg("注册成功");
    }

    //更新验证码
    private void NeedUpdateVerifyCode(string verifyCodeUrl, string id)
    {
        _captchaUrl = verifyCodeUrl;
        _captchaId = id;
        SetAsyncImage(verifyCodeUrl, _verifyCode);
        _verifyInputObject.SetActive(true);
        //去刷新验证码
        OnRefreshCaptchaButtonClick(gameObject);
    }

    /// <summary>
    /// Assigning null leaves the captcha texture empty; the log line records which case happened.
    /// </summary>
    private void UpdateVerifyTexture(Texture img)
    {
        _verifyCode.mainTexture = img;
        if(img != null)
            DebugUtil.Log("|LOGIN_TAG| UpdateVerifyTexture img ok");
        else
            DebugUtil.Log("|LOGIN_TAG| UpdateVerifyTexture img failed");
    }

    /// <summary>
    /// The placeholder is set first so that a previous captcha stays hidden while the coroutine
    /// runs. The cache file name is the decimal form of url.GetHashCode(), which can carry a
    /// leading minus sign.
    /// </summary>
    private void SetAsyncImage(string url, UITexture texture)
    {
        texture.mainTexture = _placeHolder;
        if (File.Exists(_path + url.GetHashCode()) == false)
        {
            StartCoroutine(DownloadImage(url, texture));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, texture));
        }
    }

    /// <summary>
    /// The yield waits until the request finishes. The image is then PNG-encoded and written under
    /// the hash name, so a later call with the same URL takes the LoadLocalImage branch.
    /// </summary>
    IEnumerator DownloadImage(string url, UITexture texture)
    {
        WWW www = new WWW(url);
        yield return www;
        var image = www.texture;
        var bytes = image.EncodeToPNG();
        File.WriteAllBytes(_path + url.GetHashCode(), bytes);
        texture.mainTexture = image;
    }

    IEnumerator LoadLocalImage(string url, UITexture texture)
    {
        var filePath = "file:///" + _path + url.GetHashCode();
        WWW www = new WWW(filePath);
        yield return www;
        texture.mainTexture = www.texture;
    }

    private void OnNameInputChange()
    {
        _clearNameIconButton.gameObject.SetActive(true);
    }

    private void OnPasswordChange()
    {
        _clearPasswrodIconButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// When the toggle is on, the password is shown as plain text. UpdateLabel redraws the text
    /// already typed using the new input type.
    /// </summary>
    private void OnShowPasswordChagne()
    {
        if (_showPasswordIconToggle.value)
        {
            _passwordInput.inputType = UIInput.InputType.Standard;
        }
        else
        {
            _passwordInput.inputType = UIInput.InputType.Password;
        }
        _passwordInput.UpdateLabel();
    }

    /// <summary>
    /// Relies on SDKView.Inst having been set, since it reopens the login panel through that
    /// singleton.
    /// </summary>
    private void OnBackIconButtonClick(GameObject go)
    {
        _rigisterView.SetActive(false);
        SDKView.Inst.ShowLoginPanel(true);
    }
}
