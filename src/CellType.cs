/// <summary>
/// Type of a map cell. The stage map holds these numbers (they also index CellManager.cellList):
/// 0 NONE (ground, not walkable; also what a cell counts as while a tower stands on it),
/// 1 SPAWNPOINT, 2 PATH, 3 ENDPOINT. The last three may carry a "_nesw" suffix of blocked exits.
/// </summary>
public enum CellType
{
    NONE = 0,
    SPAWNPOINT = 1,
    PATH = 2,
    ENDPOINT = 3,
}
