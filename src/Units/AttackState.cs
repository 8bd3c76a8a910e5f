/// <summary>
/// Whether defenders that register to attack an enemy can fight it.
/// </summary>
public enum AttackState
{
    AtackableByDefensiveUnit,
    NotAtackableByDefensiveUnit
}
