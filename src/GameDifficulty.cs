/// <summary>
/// Stage difficulty; its number is the bit tested in the wave script's difficulty mask.
/// </summary>
public enum GameDifficulty
{
    EASY,
    NORMAL,
    HARD,
    HELL,
}
