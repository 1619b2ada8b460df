/*
 * A spring block. A grounded ball with Roll has it turned into Air, with the large bounce
 * animation, and the spring becomes its last safe block. A grounded ball with no Roll does a small
 * bounce in place, and an airborne ball gets default entry. Reset rebinds the animator and stops
 * both spring sounds.
 */
using UnityEngine;

using LSTools;

public class SpringBlock : ABlock
{
	const string ANIM_BOUNCE_TRIGGER = "SetBounce";
	const string ANIM_SMALL_BOUNCE_TRIGGER = "SetSmallBounce";

	[SerializeField] private Animator m_Animator;
	
	protected override void HandleEnter(Ball ball)
	{
		if (ball.Air > 0)
		{
			base.HandleEnter(ball);
		}
		else
		{
			ball.AddAction(new EnterMoveAction(this, ball));

			if (ball.Roll > 0)
			{
				ball.AddAction(new SpringAnimateBounceAction(this, false));

				// For example, Roll 2 becomes Air 2 with Roll 0.
				ball.Air = ball.Roll;
				ball.Roll = 0;

				// WaterBlock sends a ball back to LastSafeBlock, so a ball landing in water
				// returns to this spring.
				ball.LastSafeBlock = this;
			}
			else
			{
				ball.AddAction(new SpringAnimateBounceAction(this, true));
				ball.AddAction(new SmallBounceMoveAction(this, ball));
			}
		}
	}

	protected override void HandleReset()
	{
		base.HandleReset();

		if (m_Animator != null && m_Animator.isInitialized)
		{
			m_Animator.Rebind();
		}

		GolfManager.StopSFX(ESFXType.SpringSmall);
		GolfManager.StopSFX(ESFXType.SpringLarge);
	}

	public void PlaySmallBounce()
	{
		if (m_Animator != null)
			m_Animator.SetTrigger(ANIM_SMALL_BOUNCE_TRIGGER);

		GolfManager.PlaySFX(ESFXType.SpringSmall);
	}

	public void PlayBounce()
	{
		if (m_Animator != null)
			m_Animator.SetTrigger(ANIM_BOUNCE_TRIGGER);

		GolfManager.PlaySFX(ESFXType.SpringLarge);
	}


}
