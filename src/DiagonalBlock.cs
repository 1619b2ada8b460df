/*
 * A block with a diagonal wall on one side, given by Data.Direction. When a ball with no Air
 * leaves the block, its diagonal direction is reflected off that wall, and a wall-bounce animation
 * is queued only if the direction actually changed. CheckElevationDifference narrows the base
 * answer to the wall's allowed directions when the other block is at the same elevation, or is
 * sloped and exactly one higher.
 */
using UnityEngine;

public class DiagonalBlock : ABlock
{
	protected override void HandleExit(Ball ball)
	{
		if (ball.Air <= 0)
		{
			EDirection current_dir = ball.Direction;
			ball.Direction = GetReflectedDirection(ball.Direction);

			if (current_dir != ball.Direction)
			{
				ball.AddAction(new BallWallbounceAnimAction(ball, EDirection.None));
			}
		}

		// Base exit handling runs after the reflection, so it sees the new direction.
		base.HandleExit(ball);
	}

    public override bool CheckElevationDifference(ABlock block, EDirection direction)
    {
        bool return_value = base.CheckElevationDifference(block, direction);
        
        if(return_value == true)
        {
            if(block.Data.Elevation == this.Data.Elevation 
                || ( block.IsSloped && block.Data.Elevation - 1 == this.Data.Elevation))
            {
                return this.CheckAllowedDirection(direction);
            }
        }

        return return_value;
    }

    /// <summary>
    /// Each wall orientation accepts two of the four diagonals; for example, NW accepts NE and NW.
    /// Any other wall direction returns false.
    /// </summary>
    private bool CheckAllowedDirection(EDirection ballDirection)
    {
        switch (this.Data.Direction)
        {
            case EDirection.NW:
                return ballDirection == EDirection.NE || ballDirection == EDirection.NW;
            case EDirection.NE:
                return ballDirection == EDirection.NE || ballDirection == EDirection.SE;
            case EDirection.SE:
                return ballDirection == EDirection.SE || ballDirection == EDirection.SW;
            case EDirection.SW:
                return ballDirection == EDirection.NW || ballDirection == EDirection.SW;
        }

        return false;
    }

    /// <summary>
    /// Reflects two incoming directions per wall and returns any other direction unchanged. For
    /// example, with an NE wall, NE becomes NW and SE becomes SW.
    /// </summary>
    private EDirection GetReflectedDirection(EDirection ballDirection)
    {
        switch(this.Data.Direction)
        {
            case EDirection.NW:
                if (ballDirection == EDirection.NW)
                    return EDirection.SW;
                if (ballDirection == EDirection.NE)
                    return EDirection.SE;
                break;
            case EDirection.NE:
                if (ballDirection == EDirection.NE)
                    return EDirection.NW;
                if (ballDirection == EDirection.SE)
                    return EDirection.SW;
                break;
            case EDirection.SE:
                if (ballDirection == EDirection.SE)
                    return EDirection.NE;
                if (ballDirection == EDirection.SW)
                    return EDirection.NW;
                break;
            case EDirection.SW:
                if (ballDirection == EDirection.NW)
                    return EDirection.NE;
                if (ballDirection == EDirection.SW)
                    return EDirection.SE;
                break;
        }

        return ballDirection;
    }
}
