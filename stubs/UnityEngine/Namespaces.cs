// Stand-in for the Unity engine: namespaces that the game names in using directives, and
// UnityAction, the delegate type of SceneManager.sceneLoaded.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    // Named by a using directive only; nothing in it is called.
    internal static class NamespaceAnchor { }
}

namespace UnityEngine.Assertions
{
    // Named by a using directive only; nothing in it is called.
    internal static class NamespaceAnchor { }
}
