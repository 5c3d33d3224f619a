// Stand-in for the local-notification plug-in's repeat units; the game passes a unit's value to PluginInterface.
public class LocalNotificationUnit
{
	public enum CalendarUnit
	{
		None = 0,
	}
}
