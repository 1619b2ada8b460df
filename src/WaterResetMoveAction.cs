/*
 * Rolls the ball 1 unit down into the water for 0.2 seconds with a splash. After the roll it
 * detaches the trail and takes the ball out of bounds once. Finally it returns the ball to its
 * reset block with a new trail, after a 0.4-second total.
 */
using UnityEngine;

public class WaterResetMoveAction : AResetMoveAction
{
	private WaterBlock m_WaterBlock;

	private const float PARTICLE_DELAY = 0f;

	private bool m_BallSubmerged;

	protected override float m_HeightDiff => 1f;

	protected override float m_RollDuration => 0.2f;

	public WaterResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_WaterBlock = (block as WaterBlock);
		// Water resets to the last safe block instead of the shot's start block.
		m_ResetBlock = ball.LastSafeBlock;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		m_BallSubmerged = false;
		m_WaterBlock.PlayRippleParticles();
		GolfManager.PlaySFX(ESFXType.WaterSplash);
	}

	public override void HandleUpdate()
	{
		base.HandleUpdate();
		// m_BallSubmerged makes this happen only once during the pause.
		if (m_Timer > m_RollDuration && !m_BallSubmerged)
		{
			m_Ball.UnparentCurrentTrail();
			m_Ball.SetOutOfBounds(oob: true);
			m_BallSubmerged = true;
		}
	}

	public override void HandleFinished()
	{
		m_Ball.CreateNewTrail();
		m_Ball.SetOutOfBounds(oob: false);
		m_Ball.CurrentVisualBlock = m_ResetBlock;
		m_BallSubmerged = false;
		// The base call places the ball on m_ResetBlock at elevation 0 and shows its shadow.
		base.HandleFinished();
	}
}
