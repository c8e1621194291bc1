// Stand-in for the Google Play Games plugin: plain declarations of the types that the plugin files
// of src/ name and that nothing in the game implements or calls.
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.OurUtils { public static class Placeholder { } }
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0 }
	public enum ResponseStatus { Success = 1 }
	public class PlayerStats { }
}
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } }
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<R> { }
	public class GoogleApiClient { }
}
namespace Com.Google.Android.Gms.Games { public class PlayerStats { } }
namespace Com.Google.Android.Gms.Games.Stats { public class Stats_LoadPlayerStatsResultObject { } }
