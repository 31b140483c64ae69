/*
 * Empty MonoBehaviour that hosts coroutines; Achievements.Init creates one that survives scene
 * loads.
 */
using UnityEngine;

public class CoroutineRunner : MonoBehaviour
{
}
