/*
 * Declares a Unity component with no members, so attaching it has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour
{
}
