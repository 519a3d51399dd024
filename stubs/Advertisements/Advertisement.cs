// Stand-in for Unity Ads: an ad is ready and plays to its end, unless a test or the ADS variable (none, skipped, failed) says otherwise.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }
public class ShowOptions { public Action<ShowResult> resultCallback; }

public static class Advertisement {
	static readonly string env = Environment.GetEnvironmentVariable("ADS");
	public static bool ready = env != "none";
	public static ShowResult result = env == "skipped" ? ShowResult.Skipped : env == "failed" ? ShowResult.Failed : ShowResult.Finished;

	public static bool IsReady(string placement) => ready;

	public static void Show(string placement, ShowOptions options) {
		var r = ready ? result : ShowResult.Failed;
		Console.WriteLine("[Ads] show " + placement + ": " + r);
		options.resultCallback?.Invoke(r);
	}
}
