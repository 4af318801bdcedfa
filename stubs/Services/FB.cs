// Stand-in for the Facebook SDK's FB (no Facebook here): signed in once FacebookManager.signIn was called.
public static class FB
{
    internal static bool loggedIn;

    public static bool IsLoggedIn
    {
        get { return loggedIn; }
    }
}
