/*
 * Ice surface. After default entry, a ball with Roll 0 that is grounded or landing, and that did
 * not just bounce off a wall, gains one Roll and keeps sliding.
 */
using UnityEngine;

using LSTools;

public class IceBlock : ABlock
{
	[SerializeField] private SpriteScroller m_IcePatternScroller;

	protected override void HandleInitialization()
	{
		if(m_IcePatternScroller != null)
			m_IcePatternScroller.Initialize(this);
	}

	protected override void HandleEnter(Ball ball)
	{
		base.HandleEnter(ball);

		this.HandleIceSlide(ball);
	}

	protected virtual void HandleIceSlide(Ball ball)
	{
		if (ShouldSlide(ball))
			ball.Roll++;
	}

	/// <summary>
	/// DiagonalIceBlock uses this as well.
	/// </summary>
	public static bool ShouldSlide(Ball ball)
	{
		return !ball.JustBouncedOffWall && (!ball.InAir || ball.IsLanding) && ball.Roll == 0;
	}
}
