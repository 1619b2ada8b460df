/*
 * A ramp that turns a grounded ball's Roll above 1 into Air. For example, Roll 3 becomes Air 3
 * with Roll 0; Roll 1 or less uses default entry.
 */
using UnityEngine;

public class RampBlock : ABlock
{
	protected override void HandleEnter(Ball ball)
	{
		if(ball.Air > 0 || ball.Roll <= 1)
		{
			base.HandleEnter(ball);
		}
		else
		{
			ball.AddAction(new EnterMoveAction(this, ball));
			ball.Air = ball.Roll;
			ball.Roll = 0;
		}
	}
}
