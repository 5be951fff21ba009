/*
 * Character-creation popup: under the game UI root, it attaches CreateRoleMainPanel to its
 * mainPanel child.
 */
using Interface.Base;
using UnityEngine;

public class CreateRoleView : PopContainer
{
    public CreateRoleMainPanel mainPanel;

    void Awake()
    {
        parent = GameUITools.ui.gameObject;
        mainPanel = NGUITools.AddMissingComponent<CreateRoleMainPanel>(Find("mainPanel"));
    }

    protected override CastalCameraHelper.UIFocusType focusType { get { return CastalCameraHelper.UIFocusType.createRole; } }
}
