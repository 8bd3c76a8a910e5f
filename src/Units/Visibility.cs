/// <summary>
/// An invisible enemy is not targeted by defenders or buildings.
/// </summary>
public enum Visibility
{
    VisibleAll,
    Invisible
}
