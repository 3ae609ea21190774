/// <summary>
/// A recorded multiplayer run: the skin it was played with and the x at which it ended.
/// </summary>
public class GameScenario
{
    public string SkinId;
    public float ResultX;
}
