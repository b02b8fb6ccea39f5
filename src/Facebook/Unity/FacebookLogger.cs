/*
 * Declares the SDK's platform and HTTP method enums, plus a generic callback delegate limited to
 * IResult types.
 */
namespace Facebook.Unity
{
    using UnityEngine;

    internal enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
