/*
 * Sinks the ball 1 unit straight down into quicksand over 1.2 seconds plus the 0.2 pause. When the
 * block is quicksand it plays the swallow animation at start, and it ends with the ball out of
 * bounds instead of reset.
 */
using UnityEngine;

public class QuicksandResetMoveAction : AResetMoveAction
{
	private QuicksandBlock m_QuicksandBlock;

	protected override float m_HeightDiff => 1f;

	protected override float m_RollDuration => 1.2f;

	public QuicksandResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_FromRoot = block.GetBallRootMidPosition();
		m_ToRoot = block.GetBallRootMidPosition();
		m_ToRoot.y -= m_HeightDiff;
		m_ElevationRange = Vector2.zero;
		m_QuicksandBlock = (block as QuicksandBlock);
	}

	public override void HandleStart()
	{
		base.HandleStart();
		if (m_QuicksandBlock != null)
		{
			m_Ball.UnparentCurrentTrail();
			m_QuicksandBlock.PlaySwallowAnim();
		}
	}

	public override void HandleFinished()
	{
		m_Ball.SetOutOfBounds(oob: true);
	}
}
