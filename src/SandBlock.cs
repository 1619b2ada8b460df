/*
 * Sand block. A grounded ball entering, or a ball leaving with no Air, loses all its Roll with a
 * stop sound and a sand roll move. A ball launched into the air from this block plays a launch
 * sound.
 */
using UnityEngine;

using LSTools;

public class SandBlock : ABlock
{
	protected override void HandleEnter(Ball ball)
	{
		base.HandleEnter(ball);

		if (!ball.InAir)
		{
			ball.AddAction(new PlaySFXAction(ESFXType.SandStop));

			if (ball.Roll > 0)
			{
				ball.Roll = 0;
				ball.AddAction(new SandRollMoveAction(this, ball));
			}
		}
	}

	/// <summary>
	/// An exit with no Air skips base exit handling and zeroes Roll instead.
	/// </summary>
	protected override void HandleExit(Ball ball)
	{
		if (ball.Air <= 0)
		{
			ball.Roll = 0;
			ball.AddAction(new PlaySFXAction(ESFXType.SandStop));
			ball.AddAction(new SandRollMoveAction(this, ball));
		}
		else
		{
			if (ball.StartMoveBlock == this)
			{
				ball.AddAction(new PlaySFXAction(ESFXType.SandLaunch));
			}

			base.HandleExit(ball);
		}
	}
}
