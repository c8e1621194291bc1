/*
 * Defines shared enums for data source, leaderboard collection, start position and time span, plus
 * the delegate for incoming multiplayer invitations with an auto-accept flag; explicit values fix
 * each member's number.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding

namespace GooglePlayGames.BasicApi {
    public enum DataSource {
      ReadCacheOrNetwork = 0,
      ReadNetworkOnly = 1,
    }

    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);

    public enum LeaderboardCollection {
      Public = 1,
      Social = 2,
    }

    public enum LeaderboardStart {
      TopScores = 1,
      PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan {
      Daily = 1,
      Weekly = 2,
      AllTime = 3,
    }
}
