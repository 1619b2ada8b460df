/// <summary>
/// Plays one sound at start. With the base zero duration it finishes in the same Update.
/// </summary>
public class PlaySFXAction : AAction
{
	private ESFXType m_Type;

	public PlaySFXAction(ESFXType type)
	{
		m_Type = type;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		GolfManager.PlaySFX(m_Type);
	}
}
