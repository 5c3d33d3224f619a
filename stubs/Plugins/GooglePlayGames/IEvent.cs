// Stand-in for a Google Play Games event; src names it only in IEventsClient's signatures.
namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}
