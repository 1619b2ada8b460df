/*
 * Sinks the ball 1 unit straight down through a broken ice block over 0.3 seconds plus the pause,
 * and breaks the block at start. It ends with the ball out of bounds instead of moving it back to
 * a reset block.
 */
using UnityEngine;

public class BrokenIceResetMoveAction : AResetMoveAction
{
	private BrokenIceBlock m_BrokenIceBlock;

	protected override float m_HeightDiff => 1f;

	protected override float m_RollDuration => 0.3f;

	public BrokenIceResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_FromRoot = block.GetBallRootMidPosition();
		m_ToRoot = block.GetBallRootMidPosition();
		m_ToRoot.y -= m_HeightDiff;
		m_ElevationRange = Vector2.zero;
		m_BrokenIceBlock = (block as BrokenIceBlock);
	}

	public override void HandleStart()
	{
		base.HandleStart();
		if (m_BrokenIceBlock != null)
		{
			m_Ball.UnparentCurrentTrail();
			m_BrokenIceBlock.SetBrokenState(true);
		}
	}

	public override void HandleFinished()
	{
		m_Ball.SetOutOfBounds(oob: true);
	}
}
