/// <summary>
/// Marks the current level completed when the game manager chain exists. It then takes the ball out
/// of bounds and plays the end sound, flag, confetti and vibration, all at start. The remaining 0.2
/// seconds only wait.
/// </summary>
public class CompleteLevelAction : AAction
{
	private Ball m_Ball;

	private EndBlock m_EndBlock;

	protected override float m_Duration => 0.2f;

	public CompleteLevelAction(EndBlock block, Ball ball)
	{
		m_EndBlock = block;
		m_Ball = ball;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		GolfManager instance = GolfManager.Instance;
		if (instance != null && instance.Game != null)
		{
			LevelManager levelMgr = instance.Game.LevelMgr;
			if (levelMgr != null)
			{
				levelMgr.SetCurrentLevelCompleted();
			}
		}
		m_Ball.SetOutOfBounds(oob: true);
		GolfManager.PlaySFX(ESFXType.EndEnter);
		m_EndBlock.HideFlag();
		m_EndBlock.PlayConfetti();
		instance.Vibrations.HeavyImpact();
	}
}
