/// <summary>
/// Describes a view to open: its type, data, visibility, the panel that opened it, and whether it
/// is centered.
/// </summary>
public class ViewInfo
{
    public string viewType;
    public object data;
    public bool isShow = true;
    public Opener opener = Opener.None;

    /// <summary>
    /// 该面板是否显示在面板中央，不填寄默认在左边
    /// </summary>
    public bool isViewPanelCenter = false;

    public enum Opener
    {
        None,
        MainPanel,
        FriendPanel
    }
}
