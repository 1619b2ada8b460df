/*
 * Quicksand block. After default entry, a ball with no Air and no Roll is stuck and a quicksand
 * reset action is queued. The block plays the swallow animation and sound on request, and on reset
 * it rebinds the animator and stops that sound.
 */
using UnityEngine;

using LSTools;

public class QuicksandBlock : ABlock
{
	const string ANIM_SWALLOW_TRIGGER = "IsSwallow";

	[SerializeField] private SpriteScroller m_SandAnimScroller;
	[SerializeField] private Animator m_Animator;

	public override bool CanBeSafe => false;

	protected override void HandleInitialization()
	{
		base.HandleInitialization();

		m_SandAnimScroller.Initialize(this);

	}

	protected override void HandleEnter(Ball ball)
	{
		base.HandleEnter(ball);

		// Only a ball that comes to rest here is caught; rolling or airborne balls pass over.
		if (ball.Air == 0 && ball.Roll == 0)
		{
			ball.Roll = 0;
			ball.AddAction(new QuicksandResetMoveAction(this, ball));
		}
	}

	protected override void HandleReset()
	{
		base.HandleReset();

		// Rebind returns the animator to its default state, clearing any swallow left over from
		// the last attempt.
		if (m_Animator != null && m_Animator.isInitialized)
		{
			m_Animator.Rebind();
		}

		GolfManager.StopSFX(ESFXType.QuicksandSwallow);
	}

	public void PlaySwallowAnim()
	{
		if (m_Animator != null)
		{
			m_Animator.SetTrigger(ANIM_SWALLOW_TRIGGER);
		}

		GolfManager.PlaySFX(ESFXType.QuicksandSwallow);
	}
}
