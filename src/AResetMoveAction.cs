/*
 * Rolls the ball off the block and drops it m_HeightDiff below during m_RollDuration, then holds
 * still for m_RollPause. At the end it puts the ball back on m_ResetBlock at elevation 0 with its
 * shadow shown. With the default values the action lasts 0.3 + 0.2 = 0.5 seconds.
 */
using UnityEngine;

public abstract class AResetMoveAction : AMoveAction
{
	protected ABlock m_ResetBlock;

	protected int m_CurrentAir;

	protected bool m_CurrentIsLanding;

	protected virtual float m_HeightDiff => 8f;

	protected virtual float m_RollDuration => 0.3f;

	protected virtual float m_RollPause => 0.2f;

	protected override float m_Duration => m_RollDuration + m_RollPause;

	public AResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_ToRoot = block.GetBallRootMidPosition();
		m_ToRoot.y -= m_HeightDiff;
		m_StartAir = ball.InAir;
		m_ElevationRange = new Vector2(StartAirOrHigher ? 1 : 0, 0f);
		m_ResetBlock = ball.StartMoveBlock;
		m_CurrentAir = ball.Air;
		m_CurrentIsLanding = ball.IsLanding;
	}

	public override void HandleUpdate()
	{
		m_Ball.SetCurrentTerrainType(m_Block.TerrainType, m_CurrentAir, m_CurrentIsLanding);
		// Position uses its own ratio over the roll time only. For example, a timer of 0.15 out of
		// 0.3 gives 0.5. During the pause the ball stays where it is.
		if (m_Timer < m_RollDuration)
		{
			float posRatio = m_Timer / m_RollDuration;
			UpdateBallPosition(posRatio);
		}
	}

	public override void HandleFinished()
	{
		m_Ball.SetVisualPosition(m_ResetBlock.GetBallRootMidPosition(), 0f);
		m_Ball.SetShadowVisibility(true);
	}

	protected override Vector3 GetLerpedPosition(float ratio)
	{
		Vector3 lerpedPosition = base.GetLerpedPosition(ratio);
		lerpedPosition.y = EasingHelper.EaseInSine(m_FromRoot.y, m_ToRoot.y, ratio);
		return lerpedPosition;
	}
}
