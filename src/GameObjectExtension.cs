using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// The first T on the object itself or on the nearest of its parents, or null.
	/// </summary>
	public static T GetFirstComponentUpward<T>(this GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	/// <summary>
	/// Sets the active state of the object and of all its children.
	/// </summary>
	public static void _SetActiveRecursively(this GameObject go, bool active)
	{
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			t.gameObject.SetActive(active);
	}
}
