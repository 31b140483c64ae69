/// <summary>
/// Game wide state shared by the level's objects. The mission starts each level with a new one.
/// </summary>
public class GameBlackboard
{
	public static GameBlackboard Instance = new GameBlackboard();

	public GameEvents GameEvents = new GameEvents();
}
