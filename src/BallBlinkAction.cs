/// <summary>
/// Switches the ball's out-of-bounds state on and off m_BlinkCount times over the duration, and
/// clears it at the end.
/// </summary>
public class BallBlinkAction : AAction
{
	private Ball m_Ball;

	private float m_BlinkDuration = 0.9f;

	private int m_BlinkCount = 3;

	protected override float m_Duration => m_BlinkDuration;

	public BallBlinkAction(Ball ball)
	{
		m_Ball = ball;
	}

	public BallBlinkAction(Ball ball, float duration, int blinkCount)
	{
		m_Ball = ball;
		m_BlinkDuration = duration;
		m_BlinkCount = blinkCount;
	}

	public override void HandleUpdate()
	{
		base.HandleUpdate();
		// Each blink is one unit of ratio*count*2, and the state is true in its second half. For
		// example, with 3 blinks a ratio of 0.2 gives 1.2, so true. A ratio of 0.5 gives 3 % 2 =
		// 1, so false.
		bool outOfBounds = m_Ratio * m_BlinkCount * 2f % 2f > 1f;
		if (m_Ball.IsOutOfBounds != outOfBounds)
		{
			m_Ball.SetOutOfBounds(outOfBounds);
		}
	}

	public override void HandleFinished()
	{
		base.HandleFinished();
		m_Ball.SetOutOfBounds(oob: false);
	}
}
