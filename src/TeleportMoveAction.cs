/// <summary>
/// Zero-duration move that does all its work within one Update. It takes the ball out of bounds and
/// detaches its trail. It then makes the target the visual block, places the ball at the target's
/// center and elevation, brings it back into bounds and starts a new trail.
/// </summary>
public class TeleportMoveAction : AMoveAction
{
	private ABlock m_TargetBlock;

	protected override float m_Duration => 0f;

	public TeleportMoveAction(ABlock startBlock, ABlock targetBlock, Ball ball)
		: base(startBlock, ball)
	{
		m_TargetBlock = targetBlock;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		m_Ball.SetOutOfBounds(oob: true);
		m_Ball.UnparentCurrentTrail();
	}

	public override void HandleFinished()
	{
		m_Ball.CurrentVisualBlock = m_TargetBlock;
		m_Ball.SetVisualPosition(m_TargetBlock.GetBallRootMidPosition(), m_TargetBlock.GetBallVisualElevation(false));
		m_Ball.SetOutOfBounds(oob: false);
		m_Ball.CreateNewTrail();
	}
}
