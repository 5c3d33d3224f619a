// Stand-in for the Adtech Studio ad-tracking plug-in: it sends nothing.
public class AdtechStudioPlugin
{
	public static void initialize()
	{
	}

	public static void start()
	{
	}

	public static void stop()
	{
	}

	public static void launchIfNeeded()
	{
	}

	public static void setObject(string key, string value)
	{
	}

	public static void send(string eventName)
	{
	}

	public static void send(string eventName, object value)
	{
	}
}
