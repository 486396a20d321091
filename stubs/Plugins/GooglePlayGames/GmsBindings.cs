// Stand-in for the Google Play Games plug-in's Java-binding classes that the game's own bindings in src/Com/Google
// name (Stats.loadPlayerStats) and lack: plain types; nothing calls into them. PendingResult carries no
// "where R : Result" since Result is the game's.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
