// Stand-in for a Google Play Games multiplayer invitation; src names it only in InvitationReceivedDelegate.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}
