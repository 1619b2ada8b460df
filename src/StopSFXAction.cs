/// <summary>
/// Stops one sound type at start and finishes in the same Update.
/// </summary>
public class StopSFXAction : AAction
{
	private ESFXType m_Type;

	public StopSFXAction(ESFXType type)
	{
		m_Type = type;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		GolfManager.StopSFX(m_Type);
	}
}
