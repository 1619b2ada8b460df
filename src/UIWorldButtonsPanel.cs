using LSTools;
using UnityEngine;

/// <summary>
/// World selector of the level select: shows the current world's name and whether all its levels
/// are completed, with buttons asking for the previous and next world.
/// </summary>
public class UIWorldButtonsPanel : MonoBehaviour
{
    [SerializeField] private LocalizedTMP_Text m_WorldName;
    [SerializeField] private GameObject m_CompletedIcon;
    [SerializeField] private UIGolfButton m_PrevButton;
    [SerializeField] private UIGolfButton m_NextButton;

    public readonly AEvent<WorldData> OnWorldRequested = new AEvent<WorldData>();
    public readonly AEvent OnPrevWorldRequested = new AEvent();
    public readonly AEvent OnNextWorldRequested = new AEvent();

    public WorldData CurrentWorld { get; private set; }

    private readonly AEventBinder m_Binder = new AEventBinder();

    public void Initialize()
    {
        m_Binder.Bind(m_PrevButton.OnClicked, HandlePrevClicked);
        m_Binder.Bind(m_NextButton.OnClicked, HandleNextClicked);
    }

    public void Uninitialize()
    {
        m_Binder.Unbind();
        CurrentWorld = null;
    }

    /// <summary>
    /// Shows the first world until a world is requested.
    /// </summary>
    public void LoadWorlds(LevelSelectData data)
    {
        RequestWorld(data.Worlds[0], false);
    }

    /// <summary>
    /// Makes the world current; with callback true, OnWorldRequested is raised for it.
    /// </summary>
    public void RequestWorld(WorldData world, bool callback)
    {
        CurrentWorld = world;

        // World names may be localization keys; a name that is no key shows as is.
        m_WorldName.SetText(world.Name, true);
        m_CompletedIcon.SetActive(world.AreAllLevelsCompleted());

        if (callback)
        {
            OnWorldRequested.Invoke(world);
        }
    }

    private void HandlePrevClicked()
    {
        OnPrevWorldRequested.Invoke();
    }

    private void HandleNextClicked()
    {
        OnNextWorldRequested.Invoke();
    }
}
