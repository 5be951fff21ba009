/*
 * Hosts the two announcement panels as children of one pop-up. Init attaches AnnounceLoginView and
 * MainAnnoucementPanel to the named child objects once, and hiding or disposing the container
 * hides any child that is showing.
 */
using UnityEngine;

class AnnouncementView : PopContainer
{
    public enum Panel
    {
        announceLoginView,
        announceSceneView,
    }
    public MainAnnoucementPanel announceSceneView;
    public AnnounceLoginView announceLoginView;


    /// <summary>
    /// Guards Init so the components are attached only once; Dispose clears it so Init can run
    /// again.
    /// </summary>
    bool _isInitial;


    public void Init()
    {
        if (_isInitial)
            return;

        _isInitial = true;

        var gameObject_ = GameUITools.FindChild(gameObject, "announceLoginView");
        // The login child starts inactive and is parented under the foreground layer rather than
        // this container.
        gameObject_.SetActive(false);
        announceLoginView = gameObject_.AddComponent<AnnounceLoginView>();
        announceLoginView.parent = GameUITools.foreground.gameObject;

        gameObject_ = GameUITools.FindChild(gameObject, "announceSceneView");
        announceSceneView = gameObject_.AddComponent<MainAnnoucementPanel>();
        announceSceneView.isShowCoverPanel = false;

        // Only the container is shown here; each child panel is shown separately by the
        // controller.
        Show(true);
    }

    protected override void ToShow()
    {
        base.ToShow();
        if (!isShowing)
        {
            HidePanel();
        }
    }

    public override void Dispose()
    {
        HidePanel();
        _isInitial = false;

        if (announceLoginView != null)
        {
            announceLoginView = null;
        }
        if (announceSceneView != null)
        {
            announceSceneView = null;
        }

        base.Dispose();
    }

    private void HidePanel()
    {
        // Unity's bool conversion makes a destroyed panel count as absent.
        if (announceSceneView && announceSceneView.isShowing)
            announceSceneView.Show(false);
        if (announceLoginView && announceLoginView.isShowing)
            announceLoginView.Show(false);
    }
}
