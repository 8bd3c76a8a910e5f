/// <summary>
/// What a unit is doing: standing, walking its path, or dead.
/// </summary>
public enum UnitState
{
    Idle,
    MoveOnPath,
    Dead
}
