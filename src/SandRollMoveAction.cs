/*
 * Moves the ball 15% of the way toward the exit corner and back to its start over 0.15 seconds.
 */
using UnityEngine;

public class SandRollMoveAction : AMoveAction
{
	private const float SAND_BALL_OFFSET = 0.15f;

	protected override float m_Duration => 0.15f;

	public SandRollMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_ToRoot = block.GetBallRootCornerPosition(ball.Direction);
	}

	public override void HandleStart()
	{
		base.HandleStart();
		// The start position is only known after the base HandleStart, so the target is shortened
		// here.
		m_ToRoot = Vector3.Lerp(m_FromRoot, m_ToRoot, SAND_BALL_OFFSET);
		m_ElevationRange = Vector2.zero;
	}

	public override void HandleUpdate()
	{
		// The sine goes from 0 to 1 and back to 0, so the ball ends where it began. At a ratio of
		// 0.5 it reaches the 15% point.
		float posRatio = Mathf.Sin(m_Ratio * Mathf.PI);
		UpdateBallPosition(posRatio);
	}

	public override void HandleFinished()
	{
		m_Ball.SetVisualPosition(m_FromRoot, 0f);
	}
}
