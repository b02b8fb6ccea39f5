// Stand-in for plug-ins that the game names only in using directives (EnhancedUI's scroller and
// the Unity UI extensions): nothing in them is called.
namespace EnhancedUI.EnhancedScroller
{
	internal static class NamespaceAnchor { }
}

namespace UnityEngine.UI.Extensions
{
	internal static class NamespaceAnchor { }
}
