/*
 * Declares two contracts: a result that exposes a status, and a callback that receives typed
 * results.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	// Interfaces
	public interface Result
	{
		Status getStatus();
	}

	public interface ResultCallback
        <R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
		
}
