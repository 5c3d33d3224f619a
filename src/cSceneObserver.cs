
/// <summary>
/// Declares only the nested Group enum, with values Default, Event and Rating.
/// </summary>
public class cSceneObserver
{
	public enum Group
	{
		Default,
		Event,
		Rating
	}
}
