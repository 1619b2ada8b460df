/// <summary>
/// Moves the ball from its current position to the block corner in its direction of travel.
/// </summary>
public class ExitMoveAction : AMoveAction
{
	public ExitMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_ToRoot = block.GetBallRootCornerPosition(ball.Direction);
		m_StartAir = (ball.InAir && ball.Air > 0);
	}
}
