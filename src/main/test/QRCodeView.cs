/*
 * Shows a downloaded QR code image and polls while it is displayed. InitUI must run first: it sets
 * the static Instance, finds the image and back button, and resets the polling flag. The image
 * callback starts a repeating PollingVerify every 3 seconds. The back button cancels that polling
 * and returns to the SDK login panel.
 */
using UnityEngine;

public class QRCodeView : MonoBehaviour
{
    private static QRCodeView _instance;
    public static QRCodeView Instance
    {
        get { return _instance; }
    }

    private GameObject _barCodeView;

    public GameObject BarCodeViewGameObject
    {
        get { return _barCodeView;}
        set { _barCodeView = value; }
    }
    private UITexture _barCodeImage;
    private UIButton _backIconButton;

    public void InitUI()
    {
        _isGetPollingResult = false;
        _instance = this;
        InitView();
        InitClick();
    }
    private void InitView()
    {
        _barCodeView = this.gameObject;
        _barCodeImage = transform.FindChild("image").gameObject.GetComponent<UITexture>();
        _backIconButton = transform.FindChild("BackButton").gameObject.GetComponent<UIButton>();
    }
    private void InitClick()
    {
        UIEventListener.Get(_backIconButton.gameObject).onClick = OnBackIconButtonClick;
    }
    /// <summary>
    /// 显示二维码加载中面板
    /// </summary>
    public void CreateBarCode()
    {
        SDKView.Inst.ShowLoadingPanel(true);
    }
    public void SessionClear()
    {
    }
    /// <summary>
    /// 轮推开始的时间
    /// </summary>
    private float _lastTime;
    private bool _isGetPollingResult;
    private string _qauth;

    private void PollingVerify()
    {
        // Polling stops after 180 seconds or once a result is flagged. Started at t = 100, it
        // cancels on the first tick at or after 280.
        if ((Time.time - _lastTime) >= 3*60||_isGetPollingResult)
        {
            CancelInvoke("PollingVerify");
        }
    }

    /// <summary>
    /// 图片下载完成回调
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="qauth"></param>
    private void ImgCompleteCallback(Texture texture, string qauth)
    {
        if (texture != null)
        {
            DebugUtil.Log("LOGIN_TAG| 二维码下载成功," + qauth);
            SDKView.Inst.ShowLoadingPanel(false);
            _barCodeImage.mainTexture = texture;
            _qauth = qauth;
            _lastTime = Time.time;
            // The first check runs at once, then every 3 seconds until PollingVerify cancels
            // itself or the back button does.
            InvokeRepeating("PollingVerify", 0, 3);
        }
        else
            DebugUtil.Log("LOGIN_TAG| 二维码下载失败," + qauth);
    }
    /// <summary>
    /// 清理session
    /// </summary>
    /// <param name="text"></param>
    private void ClearCompleteCallback(string text)
    {
        Debug.Log("Session Clear..." + text);
    }

    private void OnBackIconButtonClick(GameObject go)
    {
        //停止轮推
        CancelInvoke("PollingVerify");

        // Only this view is hidden; the SDK login panel takes its place.
        _barCodeView.SetActive(false);
        SDKView.Inst.ShowLoginPanel(true);
    }
}
