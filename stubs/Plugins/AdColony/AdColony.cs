// Stand-in for the AdColony plug-in: no video ad is ever available, so nothing is shown.
public static class AdColony
{
	public static bool IsV4VCAvailable(string zoneId) { return false; }

	/// Returns whether an ad was shown: never.
	public static bool ShowV4VC(bool popup, string zoneId) { return false; }
}

/// Holder of the AdColony zone that AdColonyButton asks about; no zone is configured (iOS.ID.AdColonyZoneId is empty too).
public static class AdColonyManager
{
	public static string ZoneId = string.Empty;
}
