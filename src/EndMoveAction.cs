/*
 * Entry into the end block that never slows down and finishes 0.2 units below the center.
 * Elevation, and height while the ball is grounded, follow curves that speed up.
 */
using UnityEngine;

public class EndMoveAction : EnterMoveAction
{
	private const float BALL_SINK_DEPTH = 0.2f;

	public EndMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		// This is set after the base constructor and replaces its choice, so the duration is 0.15
		// plus any fall-down time.
		m_SlowDownMovement = false;
		m_ToRoot.y -= BALL_SINK_DEPTH;
	}

	protected override float GetElevationRatio(float value)
	{
		return EasingHelper.EaseInCubic(m_ElevationRange.x, m_ElevationRange.y, value);
	}

	protected override Vector3 GetLerpedPosition(float ratio)
	{
		Vector3 lerpedPosition = base.GetLerpedPosition(ratio);
		if (m_Ball.Air <= 0)
		{
			lerpedPosition.y = EasingHelper.EaseInExpo(m_FromRoot.y, m_ToRoot.y, ratio);
		}
		return lerpedPosition;
	}
}
