/*
 * Base for mesh-based block renderers. Initialize finds the MeshRenderer if it is unassigned and
 * replaces the renderer's material with a new Material built from it, stored in m_Material for
 * subclasses to recolor.
 */
using UnityEngine;

#pragma warning disable 0649

[RequireComponent(typeof(MeshRenderer))]
public abstract class AMeshBlockRenderer : ABlockRenderer
{
    [SerializeField] protected MeshRenderer m_Renderer;

    [System.NonSerialized] protected Material m_Material;

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        FindReferences();

        // The null check stops repeated Initialize calls from creating another material.
        if (m_Material == null)
        {
            m_Material = new Material(m_Renderer.material);
            m_Renderer.material = m_Material;
        }
    }

    private void OnValidate()
    {
        FindReferences();
    }

    private void FindReferences()
    {
        if (m_Renderer == null)
            m_Renderer = GetComponent<MeshRenderer>();
    }
}

#pragma warning restore 0649
