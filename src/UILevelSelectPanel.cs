/*
 * Drives a world-and-level picker. For each world in m_Data it clones a hidden template into a
 * level-button panel, adds that panel to a carousel and stores it by world in m_Panels. The world
 * select panel, the carousel and the level panels all feed the same shared state:
 * SelectedLevelButton and the carousel's target position. World changes come from prev/next
 * requests, carousel drags, or selecting a button that belongs to another world. Initialize must
 * run before use, because it binds the handlers, builds the panels and restores the last played
 * level from the save. Chosen levels leave through OnLevelRequested.
 */
using LSTools;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class UILevelSelectPanel : AUIPanel
{
    [SerializeField] private LevelSelectData m_Data;

    [Space]

    [SerializeField] protected UILevelCompletionCounter m_Counter;
    [SerializeField] private UIWorldButtonsPanel m_WorldSelectPanel;
    [SerializeField] private UICarousel m_WorldCarousel;
    [SerializeField] private UILevelButtonsPanel m_LevelButtonsPanelTemplate;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();

    /// <summary>
    /// Last button selected or hovered in any world panel. It drives the index math when switching
    /// worlds and the focus restored by ResetNavigation.
    /// </summary>
    public UILevelButton SelectedLevelButton { get; private set; }
    protected override bool m_InitializeVisible => false;

    /// <summary>
    /// Holds one spawned panel per non-null world; GetLevelButton searches it to map a level to its
    /// button.
    /// </summary>
    private Dictionary<WorldData, UILevelButtonsPanel> m_Panels = new Dictionary<WorldData, UILevelButtonsPanel>();

    protected override void Awake()
    {
        base.Awake();

        // Hides the template so that only the clones spawned in SpawnLevelButtonsPanel, which are
        // activated there, ever show.
        m_LevelButtonsPanelTemplate.gameObject.SetActive(false);
    }

    public override void Initialize()
    {
        base.Initialize();

        if (m_Counter != null)
        {
            m_Counter.Initialize();
        }

        if (m_WorldSelectPanel != null)
        {
            // Bound before any world is requested, so the RequestWorld calls later in this method
            // find the handlers in place.
            m_WorldSelectPanel.OnWorldRequested.Bind(HandleWorldRequested);
            m_WorldSelectPanel.OnPrevWorldRequested.Bind(HandlePrevWorldRequested);
            m_WorldSelectPanel.OnNextWorldRequested.Bind(HandleNextWorldRequested);

            m_WorldSelectPanel.Initialize();
            m_WorldSelectPanel.LoadWorlds(m_Data);
        }

        // Create a level button for each level in each world, and parent them accordingly

        for (int i = 0; i < m_Data.Worlds.Count; i++)
        {
            SpawnLevelButtonsPanel(m_Data.Worlds[i]);
        }

        if (m_WorldSelectPanel != null && m_Data.Worlds.Count > 0)
        {
            // Defaults to the first world; the block below overrides this if the save names a last
            // played level.
            m_WorldSelectPanel.RequestWorld(m_Data.Worlds[0], true);
        }

        // The save stores the level's display name, so the level is looked up by name; if the
        // lookup returns null, the first world stays.
        LevelData lastPlayedLevelData = m_Data.GetLevelFromDisplayName(GolfManager.Instance.Save.LastPlayedLevel);
        if (lastPlayedLevelData != null)
        {
            if (m_WorldSelectPanel != null)
            {
                WorldData worldData = lastPlayedLevelData.ParentWorld;
                // Restores only if that world is still one of this panel's worlds.
                if (worldData != null && m_Data.Worlds.Contains(worldData))
                {
                    m_WorldSelectPanel.RequestWorld(worldData, true);
                    SelectLevelButton(lastPlayedLevelData);
                }
            }
        }

        if (m_WorldCarousel != null)
        {
            // Snaps the carousel to the target set by the requests above, so the panel opens on
            // that world instead of scrolling to it; the drag handlers are bound only after this.
            m_WorldCarousel.ForcePosition(m_WorldCarousel.TargetPosition);
            m_WorldCarousel.OnDragPositionUpdated.Bind(HandleDragPositionUpdated);
            m_WorldCarousel.OnDragFinished.Bind(HandleDragFinished);
        }
    }

    public override void Uninitialize()
    {
        m_WorldCarousel.Uninitialize();
        m_WorldSelectPanel.Uninitialize();

        if (m_Counter != null)
        {
            m_Counter.Uninitialize();
        }

        base.Uninitialize();
    }

    protected override void HandleShow()
    {
        base.HandleShow();

        // Gives EventSystem focus back to the remembered button each time the panel appears.
        ResetNavigation();
    }

    /// <summary>
    /// Returns the button from the first world panel whose world lists the level, or null when no
    /// world contains the level or its panel is null.
    /// </summary>
    public UILevelButton GetLevelButton(LevelData level)
    {
        foreach (var worldData in m_Panels.Keys)
        {
            if (worldData.Levels.Contains(level))
            {
                var panel = m_Panels[worldData];

                if (panel != null)
                {
                    return panel.GetLevelButton(level);
                }
            }
        }

        return null;
    }

    private void SpawnLevelButtonsPanel(WorldData worldData)
    {
        if (worldData != null)
        {
            // Each clone is initialized and filled before it is added to the carousel; panels are
            // added in Worlds order, skipping null worlds.
            var levelPanel = Instantiate(m_LevelButtonsPanelTemplate);
            levelPanel.Initialize();

            levelPanel.LoadWorldLevels(m_Data, worldData);
            levelPanel.OnLevelRequested.Bind(HandleLevelRequested);
            levelPanel.OnLevelButtonSelected.Bind(HandleLevelButtonSelected);
            levelPanel.OnLevelButtonHovered.Bind(HandleLevelButtonHovered);

            m_WorldCarousel.AddElement(levelPanel);

            levelPanel.gameObject.SetActive(true);

            // Indexer assignment, so a world listed twice keeps only its last panel.
            m_Panels[worldData] = levelPanel;
        }
    }

    public void SelectNextWorld(bool resetSelection)
    {
        // Read before the world changes, so the new selection can mirror the old level's slot.
        int currentLevelButtonIndex = GetSelectedLevelButtonIndex();

        // Returns the new world index, or -1 when stepping past either end; in that case the
        // invalid sound plays and nothing else changes.
        int newWorldIndex = SelectWorldOffset(1);

        if (newWorldIndex >= 0 && newWorldIndex < m_Data.Worlds.Count)
        {
            WorldData worldData = m_Data.Worlds[newWorldIndex];

            if (worldData != null)
            {
                // Rounds the index down to the start of its group of three, e.g. index 7 becomes
                // 6 and -1 (nothing selected) 0; if the new world has fewer levels the selection
                // stays as it was.
                int correspondingNewLevelButtonIndex = Mathf.FloorToInt(Mathf.Max(currentLevelButtonIndex, 0) / 3f) * 3;

                if (worldData.Levels.Count > correspondingNewLevelButtonIndex)
                {
                    SelectLevelButton(worldData.Levels[correspondingNewLevelButtonIndex]);
                }
            
                // The world select panel's prev/next handlers pass false, which leaves focus where
                // it is.
                if(resetSelection)
                {
                    ResetNavigation();
                }
            }

            GolfManager.PlaySFX(ESFXType.ButtonClick);
        }else
        {
            GolfManager.PlaySFX(ESFXType.ButtonInvalid);
        }
    }

    public void SelectPrevWorld(bool resetSelection)
    {
        int currentLevelButtonIndex = GetSelectedLevelButtonIndex();

        int newWorldIndex = SelectWorldOffset(-1);

        if (newWorldIndex >= 0 && newWorldIndex < m_Data.Worlds.Count)
        {
            WorldData worldData = m_Data.Worlds[newWorldIndex];

            if (worldData != null)
            {
                // Picks the last slot of the same group of three. For example, index 4 gives 3 + 2
                // = 5, and -1 gives 2; if the previous world has fewer levels, the selection stays
                // as it was.
                int correspondingNewLevelButtonIndex = Mathf.FloorToInt(Mathf.Max(currentLevelButtonIndex, 0) / 3f) * 3 + 2;

                if (worldData.Levels.Count > correspondingNewLevelButtonIndex)
                {
                    SelectLevelButton(worldData.Levels[correspondingNewLevelButtonIndex]);
                }

                if (resetSelection)
                {
                    ResetNavigation();
                }
            }

            GolfManager.PlaySFX(ESFXType.ButtonClick);
        }
        else
        {
            GolfManager.PlaySFX(ESFXType.ButtonInvalid);
        }
    }

    /// <summary>
    /// Position of the selected level within its own world's Levels, or -1 when nothing is selected
    /// or the level has no parent world; for example, the eighth level gives 7.
    /// </summary>
    private int GetSelectedLevelButtonIndex()
    {
        if (SelectedLevelButton != null && SelectedLevelButton.Level != null && SelectedLevelButton.Level.ParentWorld != null)
        {
            LevelData selectedLevelData = SelectedLevelButton.Level;

            return selectedLevelData.ParentWorld.Levels.IndexOf(selectedLevelData);
        }

        return -1;
    }

    /// <summary>
    /// Moves EventSystem focus onto the selected button so gamepad and keyboard navigation continue
    /// from it; does nothing if no button is selected.
    /// </summary>
    public void ResetNavigation()
    {
        if (SelectedLevelButton != null)
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(SelectedLevelButton.gameObject);
            }
        }
    }

    public void ClearNavigation()
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Steps from the carousel's current, possibly fractional, position: 1.4 plus 1 is 2.4, which
    /// rounds to world 2.
    /// </summary>
    private int SelectWorldOffset(int offset)
    {
        float newPos = m_WorldCarousel.Position;
        newPos += offset;

        return SelectWorldFromPos(newPos, true);
    }

    /// <summary>
    /// Rounds the position to the nearest world; an out-of-range or null world returns -1 without
    /// requesting anything. The callback flag is passed straight to RequestWorld.
    /// </summary>
    private int SelectWorldFromPos(float newPos, bool callback)
    {
        int newWorldIndex = Mathf.RoundToInt(newPos);

        if (newWorldIndex >= 0 && newWorldIndex < m_Data.Worlds.Count)
        {
            WorldData worldData = m_Data.Worlds[newWorldIndex];

            if (worldData != null)
            {
                m_WorldSelectPanel.RequestWorld(worldData, callback);

                return newWorldIndex;
            }
        }

        return -1;
    }

    private void SelectLevelButton(LevelData level)
    {
        HandleLevelButtonSelected(GetLevelButton(level));
    }

    /// <summary>
    /// Selecting a button in another world moves the world selection and the carousel to that
    /// world. The world is requested without the callback flag, and the carousel target is set here
    /// directly.
    /// </summary>
    private void HandleLevelButtonSelected(UILevelButton button)
    {
        SelectedLevelButton = button;

        WorldData worldData = button.Level.ParentWorld;

        if (worldData != null)
        {
            int worldIndex = m_Data.Worlds.IndexOf(worldData);

            // Position is a float, so a carousel resting between worlds also counts as different
            // from worldIndex.
            if (worldIndex >= 0 && worldIndex != m_WorldCarousel.Position)
            {
                SelectWorldFromPos(worldIndex, false);
                m_WorldCarousel.SetTargetPosition(worldIndex);
            }
        }
    }

    private void HandleLevelButtonHovered(UILevelButton button)
    {
        // Hovering only records the button; unlike selection, it does not move the carousel.
        SelectedLevelButton = button;
    }

    private void HandleDragPositionUpdated(float newPos)
    {
        // While dragging, the world nearest the drag position is requested continuously.
        SelectWorldFromPos(newPos, false);
    }

    private void HandleDragFinished()
    {
        // Haptic tick once the drag ends.
        GolfManager.Instance.Vibrations.Selection();
    }

    private void HandleWorldRequested(WorldData worldData)
    {
        int worldIndex = m_Data.Worlds.IndexOf(worldData);

        m_WorldCarousel.SetTargetPosition(worldIndex);

        // Pointer and touch users get the world's first level selected; with a gamepad or
        // keyboard, the current selection is left as it is.
        ControllerType controllerType = ReInput.controllers.GetLastActiveControllerType();
        
        if(controllerType != ControllerType.Joystick && controllerType != ControllerType.Keyboard)
        {
            LevelData firstLevelData = worldData.Levels[0];
            SelectLevelButton(firstLevelData);
        }
    }

    private void HandlePrevWorldRequested()
    {
        SelectPrevWorld(false);
    }

    private void HandleNextWorldRequested()
    {
        SelectNextWorld(false);
    }

    private void RequestWorldOffset(int offset)
    {
        WorldData currentWorldData = m_WorldSelectPanel.CurrentWorld;
        int currentWorldIndex = m_Data.Worlds.IndexOf(currentWorldData);

        Mathf.Clamp(currentWorldIndex + offset, 0, m_Data.Worlds.Count - 1);
    }

    private void HandleLevelRequested(LevelData data)
    {      
        // Forwards a level chosen in any world panel to this panel's listeners.
        OnLevelRequested.Invoke(data);
    }
}
