/*
 * A portal paired with another portal that has the same Data.Additional, found by scanning the
 * current level during the second initialization. A ball with no Air that is in the air or out of
 * Roll ends its move and is moved to the partner. With Roll 0 it does a small bounce there;
 * otherwise the partner is flagged so that its next exit plays a portal exit move. Any other ball
 * crosses normally.
 */
using UnityEngine;

using LSTools;

public class PortalBlock : ABlock
{
	[System.NonSerialized] private PortalBlock m_ConnectedPortal;
	private bool m_HasBallExited;

	protected override void HandleSecondInitialization()
	{
		base.HandleSecondInitialization();

		this.FindConnectedPortal();
	}

	protected override void HandleEnter(Ball ball)
	{
		// With no partner, every ball takes the normal crossing branch.
		if (m_ConnectedPortal != null && ball.Air <= 0 && (ball.InAir || ball.Roll <= 0))
		{
			ball.AddAction(new EndMoveAction(this, ball));
			ball.AddAction(new PortalMoveAction(this, m_ConnectedPortal, ball));

			ball.CurrentLogicBlock = m_ConnectedPortal;

			if(ball.Roll == 0)
			{
				ball.AddAction(new SmallBounceMoveAction(m_ConnectedPortal, ball));
			}
			else
			{
				m_ConnectedPortal.SetHasBallExited();
			}
		}
		else
		{
			base.HandleEnter(ball);

			if (ball.Air == 0)
			{
				ball.AddAction(new PlaySFXAction(ESFXType.BallRollover));
			}
		}
	}

	protected override void HandleExit(Ball ball)
	{
		if (!m_HasBallExited)
		{
			base.HandleExit(ball);
		}
		else
		{
			ball.AddAction(new PortalExitMoveAction(this, ball));
			// The flag is used once, so later exits go back to default handling.
			m_HasBallExited = false;
		}
	}

	private void FindConnectedPortal()
	{
		var game = GolfManager.ASI.Game;

		if (game != null)
		{
			var level = game.LevelMgr.CurrentLevel;

			if (level != null)
			{
				// The scan runs row by row and takes the first match. With more than two portals
				// sharing a value, each one pairs with the first other portal found.
				for(int y = 0; y < level.YSize; ++y)
				{
					for(int x = 0; x < level.XSize; ++x)
					{
						var block = level.Blocks[x, y] as PortalBlock;
						
						if(block != null && block != this && this.Data.Additional == block.Data.Additional)
						{
							m_ConnectedPortal = block;
							return;
						}
					}
				}
			}
		}

		// Reached only when no partner was found; m_ConnectedPortal then stays null.
		Debug.LogErrorFormat("[PortalBlock] No connected portal found for block <{0},{1}>!", this.X, this.Y);
	}

	private void SetHasBallExited()
	{
		m_HasBallExited = true;
	}
}
