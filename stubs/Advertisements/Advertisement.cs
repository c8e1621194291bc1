// Stand-in for the Unity Ads service (UnityEngine.Advertisements): a video is always ready and a
// shown video reports Finished on a later frame, unless a test's own call says otherwise.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>For tests only: whether a video is ready, and what the next shown video reports.</summary>
		public static bool Ready = true;
		public static ShowResult Result = ShowResult.Finished;

		public static bool IsReady() => Ready;
		public static bool IsReady(string placementId) => Ready;

		public static void Show(string placementId, ShowOptions options)
		{
			Console.Out.WriteLine("ad: " + placementId);
			var result = Result;
			Engine.Later(() => options.resultCallback?.Invoke(result));
		}
	}
}
