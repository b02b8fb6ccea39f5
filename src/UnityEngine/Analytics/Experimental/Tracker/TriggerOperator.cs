/*
 * Lists comparison operators; Equals is fixed at 0 and the rest follow as 1 to 7.
 */
namespace UnityEngine.Analytics.Experimental.Tracker
{
    public enum TriggerOperator
    {
        Equals = 0,
        DoesNotEqual,
        IsGreaterThan,
        IsGreaterThanOrEqualTo,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsBetween,
        IsBetweenOrEqualTo
    }
}
