// Stand-in for the Facebook SDK for Unity, written from the game's calls: no link opened the app,
// so the app-link calls answer with an empty link; Canvas.Pay is billing and answers cancelled.
// MenuBase is the base of the SDK's example menus: OnGUI runs GetGui. No Facebook service is
// reached.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IPayResult : IResult { }

	public class AccessToken { }

	public static class Constants
	{
		public static bool IsMobile =>
			Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	sealed class SdkResult : IAppLinkResult, IPayResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public string Url => "";
		public string TargetUrl => "";
		public string Ref => "";
		public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();
	}

	public static class FB
	{
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) =>
			callback(new SdkResult { RawResult = "{\"url\":\"\"}" });

		public static class Mobile
		{
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) =>
				callback(new SdkResult { RawResult = "{\"url\":\"\"}" });
		}

		public static class Canvas
		{
			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
				string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback) =>
				callback(new SdkResult { Cancelled = true, RawResult = "{\"product\":\"" + product + "\",\"cancelled\":true}" });
		}
	}
}

namespace Facebook.Unity.Example
{
	internal abstract class MenuBase : MonoBehaviour
	{
		protected abstract void GetGui();

		void OnGUI() => GetGui();

		protected bool Button(string label) => GUILayout.Button(label);

		protected void LabelAndTextField(string label, ref string text)
		{
			GUILayout.Label(label);
			text = GUILayout.TextField(text);
		}

		protected void HandleResult(IResult result) =>
			Debug.Log("Result: " + (result.Cancelled ? "cancelled " : "") + result.RawResult);
	}
}
