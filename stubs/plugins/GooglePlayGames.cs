// Stand-in for the Google Play Games plug-in, written from the game's calls: Activate makes it
// Unity's Social.Active; sign-in is local and succeeds; achievements and scores are kept in
// memory (UnityEngine.SocialPlatforms.Local); SignOut signs out. No Google service is reached.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static PlayGamesPlatform Instance { get; private set; }

		protected override string Title => "Play Games";

		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log("Play Games: signed out");
		}
	}
}
