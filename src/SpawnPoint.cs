using UnityEngine;

/// <summary>
/// A place and rotation where an agent appears
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	public Transform Transform { get { return transform; } }
}
