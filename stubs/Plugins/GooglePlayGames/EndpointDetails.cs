// Stand-in for a Google Play Games nearby endpoint; src names it only in IDiscoveryListener.
namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails
    {
    }
}
