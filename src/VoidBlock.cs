/*
 * A void block that catches every ball, airborne or not. The shadow is hidden, the move is
 * absorbed, the ball goes back to its move's start block, and a void reset action is queued.
 */
using UnityEngine;

using LSTools;

public class VoidBlock : ABlock
{
	[SerializeField] private ParticleSystem m_VoidParticles;

	public override bool CanBeSafe => false;
	public override bool IsHole => true;

	protected override void HandleEnter(Ball ball)
	{
		ball.AddAction(new SetBallShadowVisibilityActon(ball, false));
		ball.AbsorbMove();
		ball.CurrentLogicBlock = ball.StartMoveBlock;
		ball.AddAction(new VoidResetMoveAction(this, ball));
	}

	/// <summary>
	/// Always returns true, so elevation never rules this block out.
	/// </summary>
	public override bool CheckElevationDifference(ABlock block, EDirection direction)
	{
		return true;
	}

	public void PlayVoidParticles()
	{
		if(m_VoidParticles != null)
		{
			m_VoidParticles.Play();
		}
	}
}
