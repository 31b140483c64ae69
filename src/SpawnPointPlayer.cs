/// <summary>
/// Where the player appears in a zone
/// </summary>
public class SpawnPointPlayer : SpawnPoint
{
}
