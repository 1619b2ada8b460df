/*
 * Base for sprite-based block renderers. It finds the SpriteRenderer on the same object when
 * unassigned, both on editor validation and in Initialize, before subclasses use m_Renderer.
 */
using UnityEngine;

#pragma warning disable 0649

[RequireComponent(typeof(SpriteRenderer))]
public abstract class ASpriteBlockRenderer : ABlockRenderer
{
    [SerializeField] protected SpriteRenderer m_Renderer;

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        FindReferences();
    }

    private void OnValidate()
    {
        FindReferences();
    }

    private void FindReferences()
    {
        if (m_Renderer == null)
            m_Renderer = GetComponent<SpriteRenderer>();
    }
}

#pragma warning restore 0649
