/*
 * Moves the ball from the block corner it enters through to the block's center. The constructor
 * can pick a fall-down variant or a slow-down variant, and each one lengthens m_Duration and
 * changes the easing. Fall-down applies when the previous block was higher, was not a slope
 * aligned with this one, and the ball is grounded.
 */
using UnityEngine;

public class EnterMoveAction : AMoveAction
{
	protected bool m_SlowDownMovement;

	protected bool m_FallDownMovement;

	protected int m_FallDownElevationDiff;

	protected int m_CurrentAir;

	protected bool m_CurrentIsLanding;

	protected override float m_Duration
	{
		get
		{
			float duration = base.m_Duration;
			if (m_SlowDownMovement)
			{
				duration += 0.3f;
			}
			else if (m_FallDownMovement)
			{
				// For example, dropping from elevation 3 to 1 gives 0.15 + 0.03 * 2 = 0.21
				// seconds. Slow-down takes priority and gives 0.45 seconds.
				duration += 0.03f * m_FallDownElevationDiff;
			}
			return duration;
		}
	}

	public EnterMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		EDirection reverseDirection = DirectionHelper.GetReverseDirection(ball.Direction);
		m_FromRoot = block.GetBallRootCornerPosition(reverseDirection);
		m_ToRoot = block.GetBallRootMidPosition();
		m_StartAir = ball.InAir;
		ABlock prevLogicBlock = ball.PrevLogicBlock;
		int elevation = prevLogicBlock.Data.Elevation;
		if (elevation > block.Data.Elevation && (!prevLogicBlock.IsSloped || prevLogicBlock.Data.Direction != m_Block.Data.Direction) && ball.Air == 0)
		{
			m_FallDownMovement = true;
			m_FallDownElevationDiff = elevation - block.Data.Elevation;
		}
		bool isIceSlide = m_Block is IceBlock && !ball.JustBouncedOffWall;
		bool isConveyor = m_Block is ConveyorBlock;
		bool isFlatOrFacingSlope = !m_Block.IsSloped || m_Block.Data.Direction == m_Ball.Direction;
		// Slow-down applies when the ball has no air or roll left and is not sliding on ice, on a
		// conveyor, or on a slope whose direction differs from the ball's.
		m_SlowDownMovement = !isIceSlide && !isConveyor && isFlatOrFacingSlope && m_Ball.Air == 0 && m_Ball.Roll == 0;
		m_CurrentAir = ball.Air;
		m_CurrentIsLanding = ball.IsLanding;
	}

	public override void HandleStart()
	{
		// This uses the air and landing values saved in the constructor, not the ball's current
		// ones.
		m_Ball.SetCurrentTerrainType(m_Block.TerrainType, m_CurrentAir, m_CurrentIsLanding);
		base.HandleStart();
		if (m_FallDownMovement)
		{
			// Falls start from wherever the ball really is, replacing the corner position set in
			// the constructor.
			m_FromRoot = m_Ball.Transform.position;
		}
	}

	protected override void UpdateBallPosition(float posRatio)
	{
		if (m_SlowDownMovement)
		{
			posRatio = EasingHelper.EaseOutCubic(0f, 1f, posRatio);
		}
		base.UpdateBallPosition(posRatio);
	}

	protected override Vector3 GetLerpedPosition(float ratio)
	{
		Vector3 lerpedPosition = base.GetLerpedPosition(ratio);
		if (m_FallDownMovement)
		{
			if (!m_Block.IsSloped && !m_Block.IsHole)
			{
				lerpedPosition.y = EasingHelper.EaseOutBounce(m_FromRoot.y, m_ToRoot.y, ratio);
			}
			else
			{
				lerpedPosition.y = EasingHelper.EaseInCirc(m_FromRoot.y, m_ToRoot.y, ratio);
			}
		}
		return lerpedPosition;
	}
}
