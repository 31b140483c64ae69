using UnityEngine;

/// <summary>
/// An object the player can use
/// </summary>
public class InteractionObject : MonoBehaviour
{
}
