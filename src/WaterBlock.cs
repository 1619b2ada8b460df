/*
 * Water lets a ball pass only when it is in the air with Air above zero. Any other ball has its
 * move absorbed, goes back to its last safe block and blinks. Landing bounces are avoided on
 * water, and reset stops the ripples and the splash sound.
 */
using UnityEngine;

using LSTools;

public class WaterBlock : ABlock
{
	[SerializeField] private SpriteScroller m_WaterSpriteScroller;
	[SerializeField] private ParticleSystem m_RippleParticles;

	public override bool CanBeSafe => false;
	public override bool AvoidBounceWhenLanding => true;

	protected override void HandleInitialization()
	{
		m_WaterSpriteScroller.Initialize(this);
	}

	protected override void HandleEnter(Ball ball)
	{
		if (ball.InAir && ball.Air > 0)
		{
			base.HandleEnter(ball);
		}
		else
		{
			ball.AbsorbMove();

			// Holes and voids send a ball to its move's start block, but water uses LastSafeBlock,
			// which a spring can set.
			ball.CurrentLogicBlock = ball.LastSafeBlock;
			ball.AddAction(new WaterResetMoveAction(this, ball));
			ball.AddAction(new BallBlinkAction(ball));
		}
	}

	protected override void HandleReset()
	{
		base.HandleReset();

		if(m_RippleParticles != null && m_RippleParticles.isPlaying)
		{
			m_RippleParticles.Stop();
			// Clear also removes ripples already emitted, so none linger after a reset.
			m_RippleParticles.Clear();
		}

		GolfManager.StopSFX(ESFXType.WaterSplash);
	}

	public void PlayRippleParticles()
	{
		if (m_RippleParticles != null)
			m_RippleParticles.Play();
	}
}
