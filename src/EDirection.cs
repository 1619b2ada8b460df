/*
 * Four diagonal directions numbered 0-3 clockwise from NW; None is -1.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public enum EDirection
{
    None = -1,
	NW = 0,
    NE = 1,
    SE = 2,
    SW = 3
}
