// Stand-in for the AdColony video ad plug-in: a configured zone is available at once, and a shown
// video finishes at once. No ad network is reached.
public static class AdColony
{
	public delegate void AdAvailabilityChangeHandler(bool available, string zoneId);
	public delegate void VideoFinishedHandler(bool adShown);

	public static AdAvailabilityChangeHandler OnAdAvailabilityChange;
	public static VideoFinishedHandler OnVideoFinished;
	/// <summary>Videos shown so far: the screen.</summary>
	public static int videosShown;
	private static string[] zones = new string[0];

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones = zoneIds;
		if (OnAdAvailabilityChange != null)
			foreach (string zone in zoneIds)
				OnAdAvailabilityChange(true, zone);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return System.Array.IndexOf(zones, zoneId) >= 0;
	}

	public static void ShowVideoAd(string zoneId)
	{
		videosShown++;
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
