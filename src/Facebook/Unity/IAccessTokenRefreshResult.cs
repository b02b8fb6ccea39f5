/*
 * The result of an access token refresh, exposing the token along with IResult's members.
 */
namespace Facebook.Unity
{
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
