/*
 * Goal block. A ball with no Air that is either in the air or out of Roll ends its move here and
 * queues level completion. Any other ball crosses the block, with a rollover sound when Air is
 * exactly zero. Hiding the flag and the confetti are triggered on request.
 */
using UnityEngine;

public class EndBlock : ABlock
{
	[SerializeField] private Animator m_Animator;
	[SerializeField] private ParticleSystem m_ConfettiParticles;

	private const string HIDE_PARAM = "Hide";

	public override bool CanBeSafe => false;

	protected override void HandleEnter(Ball ball)
	{
		if (ball.Air <= 0 && (ball.InAir || ball.Roll <= 0))
		{
			ball.AddAction(new EndMoveAction(this, ball));
			ball.AbsorbMove();
			ball.AddAction(new CompleteLevelAction(this, ball));
		}
		else
		{
			base.HandleEnter(ball);

			if(ball.Air == 0)
			{
				ball.AddAction(new PlaySFXAction(ESFXType.BallRollover));
			}
		}
	}



	public void HideFlag()
	{
		if (m_Animator != null)
		{
			m_Animator.SetTrigger(HIDE_PARAM);
		}
	}

	public void PlayConfetti()
	{
		if (m_ConfettiParticles != null)
		{
			m_ConfettiParticles.Play();

			// Both sounds play only when confetti particles are assigned.
			GolfManager.PlaySFX(ESFXType.EndConfetti);
			GolfManager.PlaySFX(ESFXType.CameraOutro);
		}
	}
}
