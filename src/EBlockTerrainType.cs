/*
 * Block terrain kinds numbered from zero, with None at -1.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public enum EBlockTerrainType
{
    None = -1,
    Grass = 0,
    Water,
    Sand,
    Quicksand,
    Ice,
    Conveyor
}
