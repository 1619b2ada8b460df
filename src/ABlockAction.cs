/// <summary>
/// Action that stores the block it works on, for subclasses to use.
/// </summary>
public abstract class ABlockAction : AAction
{
	protected ABlock m_Block;

	public ABlockAction(ABlock block)
	{
		m_Block = block;
	}
}
