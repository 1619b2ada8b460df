/*
 * Exit move out of a portal that hops the ball along a sine arc and ends at elevation 0.
 */
using UnityEngine;

public class PortalExitMoveAction : ExitMoveAction
{
	private const float RATIO_MOD = 1.2f;

	private const float BOUNCE_HEIGHT = 0.3f;

	public PortalExitMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_ElevationRange = Vector2.zero;
	}

	protected override float GetElevationRatio(float value)
	{
		// This uses m_Ratio, not the value passed in. A ratio of 0.5 gives sin(PI/2) * 0.3 = 0.3,
		// the peak.
		return Mathf.Clamp01(Mathf.Sin(m_Ratio * Mathf.PI)) * BOUNCE_HEIGHT;
	}

	public override void HandleFinished()
	{
		m_Ball.SetVisualPosition(m_ToRoot, 0f);
	}
}
