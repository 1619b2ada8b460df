/// <summary>
/// Zero-duration step that sets whether the ball's shadow is visible. HandleFinished runs in the
/// same Update that starts it.
/// </summary>
public class SetBallShadowVisibilityActon : AAction
{
	private bool m_TargetVisibility;

	private Ball m_Ball;

	protected override float m_Duration => 0f;

	public SetBallShadowVisibilityActon(Ball ball, bool visible)
	{
		m_Ball = ball;
		m_TargetVisibility = visible;
	}

	public override void HandleFinished()
	{
		m_Ball.SetShadowVisibility(m_TargetVisibility);
		base.HandleFinished();
	}
}
