/*
 * A diagonal block with an ice pattern. It adds one Roll on entry whenever IceBlock.ShouldSlide
 * holds, then runs the normal diagonal entry.
 */
using UnityEngine;

public class DiagonalIceBlock : DiagonalBlock
{
	[SerializeField] private SpriteScroller m_IcePatternScroller;
	
	protected override void HandleInitialization()
	{
		if(m_IcePatternScroller != null)
			m_IcePatternScroller.Initialize(this);
	}

	protected override void HandleEnter(Ball ball)
	{
		// Roll is raised before base entry here, whereas IceBlock raises it after.
		if (IceBlock.ShouldSlide(ball))
			ball.Roll++;

		base.HandleEnter(ball);
	}
}
