/*
 * Logs an "Assert failed" error when the condition is false, and execution carries on.
 */
using UnityEngine;

public static class DebugUtils
{
	public static void Assert(bool condition)
	{
		if (!condition)
			Debug.LogError("Assert failed");
	}
}
