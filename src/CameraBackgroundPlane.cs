/*
 * A sprite-rendered background plane that records its starting local position when initialized and
 * offers a per-frame hook that receives the camera controller.
 */
using UnityEngine;

using LSTools;

[RequireComponent(typeof(SpriteRenderer))]
public class CameraBackgroundPlane : CachedMonoBehaviour
{
    [SerializeField] private SpriteRenderer m_Renderer;
    
    private Vector3 m_InitialPosition;

    const float OFFSET_VALUE = -0.03f;

    /// <summary>
    /// Both Awake and OnValidate fill in the renderer, so it is set at runtime and also whenever
    /// the component is edited in the Inspector.
    /// </summary>
    private void Awake()
    {
        this.FindReferences();
    }

    public void Initialize()
    {
        m_InitialPosition = this.Transform.localPosition;
    }

    public void UpdatePosition(CameraController cam)
    {
    }

    private void OnValidate()
    {
        this.FindReferences();
    }

    /// <summary>
    /// Looks up the SpriteRenderer only when none is assigned. RequireComponent ensures one exists
    /// on the same object.
    /// </summary>
    private void FindReferences()
    {
        if (m_Renderer == null)
            m_Renderer = GetComponent<SpriteRenderer>();
    }
}
