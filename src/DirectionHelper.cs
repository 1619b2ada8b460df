/*
 * Helpers for the four diagonal EDirection values: reversing a direction, choosing one from a
 * vector's quadrant, and rotating one by integer addition.
 */
using UnityEngine;

public static class DirectionHelper
{
    #region Modify

    /// <summary>
    /// Any value other than the four diagonals, such as None, falls through and returns SE.
    /// </summary>
    public static EDirection GetReverseDirection(this EDirection dir)
    {
        switch (dir)
        {
            case EDirection.NW:
                return EDirection.SE;
            case EDirection.NE:
                return EDirection.SW;
            case EDirection.SE:
                return EDirection.NW;
            case EDirection.SW:
                return EDirection.NE;
        }
        
        return EDirection.SE;
    }

    public static EDirection GetDirectionFromVector(Vector2 v)
    {
        // Zero on either axis counts as negative, so (0, 1) gives NW and (1, 0) gives SE.
        if (v.x > 0f)
        {
            return v.y > 0f ? EDirection.NE : EDirection.SE;
        }

        return v.y > 0f ? EDirection.NW : EDirection.SW;
    }

    public static EDirection GetRotatedDirection(this EDirection dir, EDirection mod)
    {
        // Adds the two underlying integer values and wraps modulo 4, so the result follows the
        // numeric order of EDirection.
        int sum = (int)dir + (int)mod;
        return (EDirection)(sum % 4);
    }

    #endregion Modify
}
