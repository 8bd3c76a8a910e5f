/// <summary>
/// Clip names every unit's animator holds.
/// </summary>
public class UnitAnimations
{
    public const string idle = "Idle";
    public const string walk = "Walk";
}
