/// <summary>
/// An animator event entry set in the inspector; the game reads none of its members yet.
/// </summary>
public class SpriteAnimatorEvent
{
}
