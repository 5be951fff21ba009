/*
 * Shows the local player's name in a fixed 00FF00 color and otherwise keeps ScenePlayerUI's event
 * handling.
 */
using Interface.Base;

public class SelfScenePlayerUI : ScenePlayerUI
{
    private SelfScenePlayer selfScenePlayer
    {
        get { return mSceneRole as SelfScenePlayer; }
    }

    protected override void Listen()
    {
        base.Listen();
    }

    protected override void UnListen()
    {
        base.UnListen();
    }

    protected override void NameChangeHandler(IEvent e)
    {
        // A role named Hero is shown as "[00FF00]Hero[-]", where [-] ends the color.
        mName.text = string.Format(
                "[{0}]{1}[-]",
                GetNameColor(),
                mSceneRole.role.name);
    }

    protected override string GetNameColor()
    {
        return "00FF00";
    }

    void MinePatrolStateChangeHandler(IEvent e)
    {
        NameChangeHandler(null);
    }
}
