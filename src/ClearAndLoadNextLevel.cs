/*
 * Logs two debug messages when the component starts; its per-physics-step update is empty.
 */
using UnityEngine;

public class ClearAndLoadNextLevel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log("start uclear and load");

        Debug.Log("load next level");
    }

    void FixedUpdate()
    {
    }
}
