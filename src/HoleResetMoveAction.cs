/// <summary>
/// Drops the ball toward the hole's exit corner to 8 units below it, with particles and a fall
/// sound. It ends out of bounds instead of returning to the reset block.
/// </summary>
public class HoleResetMoveAction : AResetMoveAction
{
	private HoleBlock m_HoleBlock;

	public HoleResetMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_HoleBlock = (block as HoleBlock);
		m_ToRoot = block.GetBallRootCornerPosition(ball.Direction);
		m_ToRoot.y -= m_HeightDiff;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		m_HoleBlock.PlayHoleParticles();
		GolfManager.PlaySFX(ESFXType.BallFallAbyss);
	}

	public override void HandleFinished()
	{
		m_Ball.SetOutOfBounds(oob: true);
	}
}
