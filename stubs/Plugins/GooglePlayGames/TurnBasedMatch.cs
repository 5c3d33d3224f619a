// Stand-in for a Google Play Games turn-based match; src names it only in MatchDelegate.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch
    {
    }
}
