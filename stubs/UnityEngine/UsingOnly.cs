// Stand-in for parts of the engine that the game names only in `using` lines and uses nothing of:
// UnityEngine.UI (the engine's canvas UI; the game draws its own), UnityEngine.Rendering (render
// pipeline settings), UnityEngine.Playables (timelines) and UnityEngine.Purchasing.Security (store
// receipt validation). A namespace exists only where a type is declared in it, so each holds one
// empty type and nothing more.
namespace UnityEngine.UI { public static class UIStandIn { } }

namespace UnityEngine.Rendering { public static class RenderingStandIn { } }

namespace UnityEngine.Playables { public static class PlayablesStandIn { } }

namespace UnityEngine.Purchasing.Security { public static class PurchasingSecurityStandIn { } }
