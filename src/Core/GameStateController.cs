/// <summary>
/// Which screen the game is on, and the one before it.
/// </summary>
public class GameStateController : MonoSingletonPersistent<GameStateController>
{
    public enum State
    {
        LevelSelect,
        Level,
        LevelPaused,
        Encyclopedia,
        Shop,
        InAppShop,
        DiamondsDiscount
    }

    public State state { get; private set; }
    public State lastState { get; private set; }

    public void SetState(State _state)
    {
        lastState = state;
        state = _state;
    }
}
