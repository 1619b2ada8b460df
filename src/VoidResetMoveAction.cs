/// <summary>
/// Drops the ball toward the void block's exit corner to 8 units below it, with void particles and
/// a fall sound. It ends out of bounds instead of returning to the reset block.
/// </summary>
public class VoidResetMoveAction : AResetMoveAction
{
	private VoidBlock m_VoidBlock;

	public VoidResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_VoidBlock = (block as VoidBlock);
		m_ToRoot = block.GetBallRootCornerPosition(ball.Direction);
		m_ToRoot.y -= m_HeightDiff;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		m_VoidBlock.PlayVoidParticles();
		GolfManager.PlaySFX(ESFXType.BallFallAbyss);
	}

	public override void HandleFinished()
	{
		m_Ball.SetOutOfBounds(oob: true);
	}
}
