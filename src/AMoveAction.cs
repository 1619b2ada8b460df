/*
 * Animates the ball between two root positions over a short time while blending its visual
 * elevation. The constructor updates the ball right away: its current visual block, its highest
 * elevation and its last base elevation. Because of that, each new action starts from the
 * elevation the previous one ended at. Subclasses set m_FromRoot and m_ToRoot. HandleStart fills
 * m_FromRoot with the ball's current position if it is still OOB_VECTOR, HandleUpdate lerps along
 * m_Ratio, and HandleFinished snaps the ball to the end.
 */
using UnityEngine;

public abstract class AMoveAction : ABlockAction
{
	protected Ball m_Ball;

	protected Vector3 m_ToRoot;

	protected Vector2 m_ElevationRange;

	protected bool m_StartAir;

	protected bool m_StartHigherElevation;

	protected bool m_EndAir;

	protected static readonly Vector3 OOB_VECTOR = new Vector3(10000f, 10000f, 10000f);

	/// <summary>
	/// OOB_VECTOR marks m_FromRoot as not yet set, and HandleStart checks for it.
	/// </summary>
	protected Vector3 m_FromRoot = OOB_VECTOR;

	protected override float m_Duration => 0.15f;

	protected bool StartAirOrHigher => m_StartAir || m_StartHigherElevation;

	public AMoveAction(ABlock block, Ball ball)
		: base(block)
	{
		m_Ball = ball;
		m_Ball.CurrentVisualBlock = m_Block;
		m_EndAir = m_Ball.Air > 0;
		m_ElevationRange.x = m_Ball.LastBaseMovementElevation;
		m_ElevationRange.y = (m_EndAir ? 1 : 0);
		int visualElevation = block.GetVisualElevation();
		if (visualElevation > m_Ball.HighestVisualElevation)
		{
			m_Ball.HighestVisualElevation = visualElevation;
		}
		// The next move action reads this value as its starting elevation.
		m_Ball.LastBaseMovementElevation = m_ElevationRange.y;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		if (m_FromRoot == OOB_VECTOR)
		{
			m_FromRoot = m_Ball.Transform.position;
		}
	}

	public override void HandleUpdate()
	{
		UpdateBallPosition(m_Ratio);
	}

	public override void HandleFinished()
	{
		m_Ball.SetVisualPosition(m_ToRoot, m_ElevationRange.y);
	}

	protected virtual void UpdateBallPosition(float posRatio)
	{
		Vector3 lerpedPosition = GetLerpedPosition(posRatio);
		float elevationRatio = GetElevationRatio(posRatio);
		m_Ball.SetVisualPosition(lerpedPosition, elevationRatio);
	}

	protected virtual Vector3 GetLerpedPosition(float ratio)
	{
		return Vector3.Lerp(m_FromRoot, m_ToRoot, ratio);
	}

	protected virtual float GetElevationRatio(float value)
	{
		// The easing depends on the air state at each end. If both ends match, the blend is
		// linear. Landing on a non-hole block that allows bouncing uses a bounce. Going up into
		// the air uses ease-out. Any other landing uses ease-in.
		if ((StartAirOrHigher && m_EndAir) || (!StartAirOrHigher && !m_EndAir))
		{
			return Mathf.Lerp(m_ElevationRange.x, m_ElevationRange.y, value);
		}
		if (StartAirOrHigher && !m_Block.IsHole && !m_Block.AvoidBounceWhenLanding)
		{
			return EasingHelper.EaseOutBounce(m_ElevationRange.x, m_ElevationRange.y, value);
		}
		if (m_EndAir)
		{
			return EasingHelper.EaseOutCubic(m_ElevationRange.x, m_ElevationRange.y, value);
		}
		return EasingHelper.EaseInCubic(m_ElevationRange.x, m_ElevationRange.y, value);
	}
}
