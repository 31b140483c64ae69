using UnityEngine;

/// <summary>
/// The polarized view stick: the stick's direction turns the view, its tilt beyond the dead zone, squared, sets the speed.
/// The turn gathers until GetAndClearViewAngles takes it.
/// </summary>
public class JoystickViewGamepad
{
	const float DeadZone = 0.2f;
	// degrees a second at full tilt
	const float MaxSpeedX = 180.0f;
	const float MaxSpeedY = 120.0f;

	float m_X, m_Y;

	public void OnUpdate(Vector2 dir)
	{
		float tilt = dir.magnitude;
		if (tilt <= DeadZone)
			return;
		float speed = Mathf.Clamp01((tilt - DeadZone) / (1 - DeadZone));
		speed *= speed * Time.deltaTime / tilt;
		m_X += dir.x * speed * MaxSpeedX;
		m_Y += dir.y * speed * MaxSpeedY;
	}

	public bool GetAndClearViewAngles(out float x, out float y)
	{
		x = m_X;
		y = m_Y;
		m_X = m_Y = 0;
		return x != 0 || y != 0;
	}
}
