// Stand-in for the Google Play In-App Review plug-in (Google.Play.Review, Google.Play.Common),
// written from the game's calls: the request and launch flows end at once without error, log that
// they ran, and show nothing.
using UnityEngine;

namespace Google.Play.Common
{
	// An operation that the game yields on until it is done.
	public class PlayAsyncOperation<TResult, TError> : CustomYieldInstruction
	{
		readonly TResult result;

		internal PlayAsyncOperation(TResult result, TError error)
		{
			this.result = result;
			Error = error;
		}

		public TError Error { get; }

		public TResult GetResult() => result;

		public override bool keepWaiting => false;
	}

	public class VoidResult { }
}

namespace Google.Play.Review
{
	using Google.Play.Common;

	public enum ReviewErrorCode
	{
		NoError
	}

	public class PlayReviewInfo { }

	public class ReviewManager
	{
		public PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode> RequestReviewFlow()
		{
			Debug.Log("Review: request flow done");
			return new PlayAsyncOperation<PlayReviewInfo, ReviewErrorCode>(new PlayReviewInfo(), ReviewErrorCode.NoError);
		}

		public PlayAsyncOperation<VoidResult, ReviewErrorCode> LaunchReviewFlow(PlayReviewInfo reviewInfo)
		{
			Debug.Log("Review: launch flow done");
			return new PlayAsyncOperation<VoidResult, ReviewErrorCode>(new VoidResult(), ReviewErrorCode.NoError);
		}
	}
}
