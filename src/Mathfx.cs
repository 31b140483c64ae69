using UnityEngine;

public static class Mathfx
{
	//eases in and out between start and end
	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	/// <summary>
	/// Distance from point to the segment between start and end
	/// </summary>
	public static float DistanceFromPointToVector(Vector3 start, Vector3 end, Vector3 point)
	{
		Vector3 seg = end - start;
		float t = seg.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(point - start, seg) / seg.sqrMagnitude) : 0;
		return Vector3.Distance(point, start + seg * t);
	}
}
