// 工程中using引用、但不含任何类型的命名空间

namespace Interface.System { }
namespace Interface.Request { }
namespace Interface.GameManager { }
namespace Engine.Utility { }
namespace Kernel { }
namespace HLBExtensions { }
namespace AppDto { }
namespace Sys.Scene { }
namespace Data { }
namespace Models { }
namespace Define { }
namespace View { }
namespace Controller { }
namespace Template { }
namespace ConfigModel { }
namespace SkillModule { }
namespace Logger { }
namespace Json { }
namespace Json.Dev { }
namespace Protocol { }
namespace SProtocol.DataDefine { }
namespace Net.Http { }
namespace Module.Log { }
namespace Framework.Common.Debug
{
    // 仅被using别名引用(using Debug = Framework.Common.Debug.Debug)
    public class Debug { }
}
namespace Framework.Common.Utils { }
namespace Framework.Net { }
namespace Framework.Event { }
namespace Game.UI.Rebirth { }
namespace Game.UI.Main { }
namespace Game.UI.Bag { }
namespace Bravetec.AssetBundle { }
namespace Assets.Scripts.UI { }
namespace Assets.Scripts.UI.BagCommon { }
namespace Assets.Scripts.Server { }
namespace Assets.Scripts.Modules.Login.Icns.View { }
namespace com.game { }
namespace com.game.manager { }
namespace com.game.module.core { }
namespace com.ralvezo.mdop { }
namespace com.u3d.bases.debug { }
namespace com.u3d.bases.display.character { }
namespace com.road.yishi.proto.player { }
namespace com.torlavan.zhanwang.message { }
namespace table { }
namespace strength { }
namespace protocol { }
namespace cb { }
