// Stands in for third-party namespaces the game names in `using` lines but takes nothing from (LuaInterface, SimpleJSON, Mogo.Util, JsonFx.Json, UnityEngine.Networking); compiled into the Game assembly, as a namespace without types is seen only inside its own compilation.
namespace LuaInterface { }
namespace SimpleJSON { }
namespace Mogo.Util { }
namespace JsonFx.Json { }
namespace UnityEngine.Networking { }
