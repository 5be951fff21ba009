/// <summary>
/// Animator state paths for character actions. Each is LAYER_NAME, a dot, then the state name.
/// ClothAnimateAvatarInfo's default action string equals IDLE and is passed to Play, so these
/// values must match the state names exactly.
/// </summary>
public class CharacterActionStateName
{
    public const string LAYER_NAME = "CommonState";

    public const string IDLE = "CommonState.idle";			//待机动画
    public const string WALK = "CommonState.walk";			//行走动画
    public const string WIN = "CommonState.win";			    //胜利动画
    public const string DEAD = "CommonState.dead";		    //被攻击死亡动画
    public const string BE_HIT = "CommonState.beHit";		//被攻击动画
    public const string REVIVE = "CommonState.revive";		//复活动画
    public const string AT_SK = "CommonState.atsk";		    //攻击动画
    public const string CLIMB = "CommonState.climb";		    //攀爬动画
    public const string STAND = "CommonState.stand";		    //主角站立

    public const string TALK = "CommonState.talk";		    //对话动画
    public const string STANDBY = "CommonState.standby";	    //站立等候完成动画
    public const string ENTER = "CommonState.enter";         //进入镜头动画
}
