/*
 * Lists trigger kinds; Lifecycle is 0, so it is the default value.
 */
namespace UnityEngine.Analytics.Experimental.Tracker
{
    public enum TriggerType
    {
        Lifecycle = 0,
        External,
        Timer,
        ExposedMethod,
    }
}
