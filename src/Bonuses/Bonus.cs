namespace Bonuses
{
    /// <summary>
    /// A bonus the player fires at a spot; it acts within radius of its position.
    /// </summary>
    public class Bonus : MonoBehaviourAG
    {
        public float radius = 1f;
    }
}
