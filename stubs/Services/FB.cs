// Stand-in for the Facebook SDK's FB (no Facebook here): nobody is ever signed in.
public static class FB
{
    public static bool IsLoggedIn
    {
        get { return false; }
    }
}
