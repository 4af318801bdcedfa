// Stand-in for the Everyplay video-recording SDK (no recorder here): never recording.
public class Everyplay
{
    public static readonly Everyplay SharedInstance = new Everyplay();

    public bool IsRecording()
    {
        return false;
    }

    /// <summary>Nothing is recorded, so there is nothing to stop.</summary>
    public void StopRecording()
    {
    }

    /// <summary>Nothing is recorded, so the metadata has nowhere to go.</summary>
    public void SetMetadata(string key, object value)
    {
    }
}
