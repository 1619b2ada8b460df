/*
 * Base for block visuals: Initialize records the owning block for subclasses, and Uninitialize is
 * an overridable teardown hook.
 */
#pragma warning disable 0649

public abstract class ABlockRenderer : LSTools.CachedMonoBehaviour
{
    [System.NonSerialized] protected ABlock m_OwnerBlock;

    public virtual void Initialize(ABlock block)
    {
        m_OwnerBlock = block;
    }

    public virtual void Uninitialize()
    {

    }
}

#pragma warning restore 0649
