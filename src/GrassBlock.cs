/*
 * A plain block type that adds nothing to ABlock, so it keeps the default handling.
 */
using UnityEngine;

public class GrassBlock : ABlock
{
}
