/// <summary>
/// Scene role view for a ScenePlayer, passing construction straight to SceneRoleView.
/// </summary>
public class ScenePlayerView : SceneRoleView<ScenePlayer>
{
    public ScenePlayerView(ScenePlayer scenePlayer, Utils.ResourceManager loader) : base(scenePlayer, loader)
    {
       
    }
}
