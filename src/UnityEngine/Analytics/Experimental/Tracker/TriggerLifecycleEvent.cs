/*
 * Names the lifecycle moments; None is zero, so an unassigned field of this type reads None.
 */
namespace UnityEngine.Analytics.Experimental.Tracker
{
    public enum TriggerLifecycleEvent
    {
        None,
        Awake,
        Start,
        OnEnable,
        OnDisable,
        OnApplicationPause,
        OnApplicationUnpause,
        OnDestroy
    }
}
