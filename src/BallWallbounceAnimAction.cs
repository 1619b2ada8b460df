/// <summary>
/// Zero-duration step that plays the wall-bounce sound and the ball animation. It starts and
/// finishes in the same Update.
/// </summary>
public class BallWallbounceAnimAction : AAction
{
	private Ball m_Ball;

	private EDirection m_Direction;

	protected override float m_Duration => 0f;

	public BallWallbounceAnimAction(Ball ball, EDirection dir)
	{
		m_Ball = ball;
		m_Direction = dir;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		GolfManager.PlaySFX(ESFXType.BallWallBounce);
		m_Ball.PlayWallBounceAnim(m_Direction);
	}
}
