/*
 * Bounces the ball 0.3 units above the block center and back over 0.35 seconds. It uses a sine of
 * the ratio, so the peak comes halfway and the ball ends at the center.
 */
using UnityEngine;

public class SmallBounceMoveAction : AMoveAction
{
	private const float BOUNCE_HEIGHT = 0.3f;

	protected override float m_Duration => 0.35f;

	public SmallBounceMoveAction(ABlock block, Ball ball)
		: base(block, ball)
	{
		m_FromRoot = block.GetBallRootMidPosition();
		m_ToRoot = m_FromRoot + new Vector3(0f, BOUNCE_HEIGHT, 0f);
		m_ElevationRange = Vector2.zero;
	}

	public override void HandleUpdate()
	{
		float posRatio = Mathf.Sin(m_Ratio * Mathf.PI);
		UpdateBallPosition(posRatio);
	}

	public override void HandleFinished()
	{
		m_Ball.SetVisualPosition(m_FromRoot, 0f);
	}
}
