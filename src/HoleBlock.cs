/*
 * A hole block. A ball in the air crosses it with its shadow hidden, and the shadow is restored on
 * exit. A ball with no Air has its move absorbed, goes back to the block where its move started,
 * and a hole reset action is queued.
 */
using UnityEngine;

using LSTools;

public class HoleBlock : ABlock
{
	[SerializeField] private ParticleSystem m_HoleParticles;
	
	public override bool CanBeSafe => false;
	public override bool IsHole => true;
	
	protected override void HandleEnter(Ball ball)
	{
		if (ball.Air > 0)
		{
			ball.AddAction(new SetBallShadowVisibilityActon(ball, false));
			base.HandleEnter(ball);
		}
		else
		{
			ball.CurrentLogicBlock = ball.StartMoveBlock;
			ball.AbsorbMove();
			ball.AddAction(new HoleResetMoveAction(this, ball));
		}	
	}

	protected override void HandleExit(Ball ball)
	{
		base.HandleExit(ball);

		ball.AddAction(new SetBallShadowVisibilityActon(ball, true));
	}

	/// <summary>
	/// Always returns true, so elevation never rules this block out.
	/// </summary>
	public override bool CheckElevationDifference(ABlock block, EDirection direction)
	{
		return true;
	}

	public void PlayHoleParticles()
	{
		if (m_HoleParticles != null)
		{
			m_HoleParticles.Play();
		}
	}
}
