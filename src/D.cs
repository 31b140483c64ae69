/*
 * Passes a message straight to Unity's Debug.Log, adding nothing to it.
 */
using UnityEngine;

namespace CODHUtils
{
	public static class D
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
