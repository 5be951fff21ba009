/*
 * Player overlay that keeps a leader sprite at the overlay depth and rebuilds the name text
 * whenever the player's title changes.
 */
using Interface.Base;
using UnityEngine;


public class ScenePlayerUI : SceneRoleUI<ScenePlayer>
{
    protected UITexture mTexture;
    protected UISprite mLeader;

    private int mHandler1 = 0;
    private int mHandler2 = 0;

    protected override void OnInit()
    {
        base.OnInit();

        mLeader = transform.Find("sprite_leader").GetComponent<UISprite>();

        mTexture = transform.Find("texture").GetComponent<UITexture>();
    }

    protected override void Listen()
    {
        base.Listen();
        mSceneRole.player.AddEventListener("TitleChange", TitleChangeHandler);
    }

    protected override void UnListen()
    {
        base.UnListen();
        mSceneRole.player.RemoveEventListener("TitleChange", TitleChangeHandler);
    }

    protected override void OnPropertyChange()
    {
        base.OnPropertyChange();
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        mLeader = null;

    }

    protected override void UpdateDepth()
    {
        base.UpdateDepth();
        mLeader.depth = mDepth;
    }

    protected override void NameChangeHandler(IEvent e)
    {
        // Shows the colored name, a Fighting tag while in combat, and a second line with the
        // title, or the guild when there is no title. For example, a fighting player Hero with
        // title Duke gets [FFFFFF]Hero[-], the bracketed Fighting string, then a new line with
        // [00A0FF]<Duke>[-].
        mName.text = string.Format(
                "[{0}]{1}[-]",
                GetNameColor(),
                mSceneRole.role.name)
                + (mSceneRole.role.isFighting ? string.Format("[{0}]", LanguageManager.inst.GetStr("Fighting")) : "")
                + (mSceneRole.player.titleId > 0 ? string.Format("\n[00A0FF]<{0}>[-]", mSceneRole.player.titleName) : (mSceneRole.player.guildId > 0 ? string.Format("\n[00A0FF]<{0}>[-]", mSceneRole.player.guildName) : ""));
    }

    void TitleChangeHandler(IEvent e)
    {
        NameChangeHandler(null);
    }
}
