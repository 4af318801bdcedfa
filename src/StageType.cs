/// <summary>
/// Kind of stage: a normal story stage or a challenge stage.
/// </summary>
public enum StageType
{
    NORMAL,
    CHALLENGE,
}
