using UnityEngine;

/// <summary>
/// Only marks the level start; no special behaviour beyond the base block.
/// </summary>
public class StartBlock : ABlock
{
	
}
