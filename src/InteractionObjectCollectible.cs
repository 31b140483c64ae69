using UnityEngine;

/// <summary>
/// A collectible of the levels; a found one is kept as Collectible&lt;index&gt; = 1.
/// </summary>
public class InteractionObjectCollectible : MonoBehaviour
{
	public static bool CollectibleFound(int index)
	{
		return PlayerPreferences.GetInt("Collectible" + index, 0) == 1;
	}
}
