/// <summary>
/// Zero-duration step that plays the spring's full or small bounce animation at start. Blocks that
/// are not springs do nothing.
/// </summary>
public class SpringAnimateBounceAction : ABlockAction
{
	private bool m_SmallBounce;

	public SpringAnimateBounceAction(ABlock block, bool smallBounce)
		: base(block)
	{
		m_SmallBounce = smallBounce;
	}

	public override void HandleStart()
	{
		base.HandleStart();
		SpringBlock springBlock = m_Block as SpringBlock;
		if (springBlock != null)
		{
			if (!m_SmallBounce)
			{
				springBlock.PlayBounce();
			}
			else
			{
				springBlock.PlaySmallBounce();
			}
		}
	}
}
