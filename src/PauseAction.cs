/// <summary>
/// Waits the given number of seconds and does nothing else. A duration of zero finishes on the
/// first Update.
/// </summary>
public class PauseAction : AAction
{
	private float m_PauseDuration = 0.1f;

	protected override float m_Duration => m_PauseDuration;

	public PauseAction(float duration)
	{
		m_PauseDuration = duration;
	}
}
