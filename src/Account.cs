/// <summary>
/// Reports tutorial mode as permanently off: IsTutorial always returns false.
/// </summary>
public static class Account
{
    public static bool IsTutorial { get { return false; } }
}
