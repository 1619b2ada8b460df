/*
 * Builds one page of the level select from a world's levels and passes the buttons' events upward.
 * LoadWorldLevels clones the template for each non-null level, sets the clone up, binds its hover,
 * select and level-request events to this panel's handlers, activates it and records it by its
 * level. Hover and select play the select sound unless a touch is down, then are raised again with
 * the button cast to UILevelButton. A level request plays the click sound before it is raised
 * again.
 */
using System.Collections.Generic;
using LSTools;
using UnityEngine;

/// <summary>
/// One page of the level select: a level button for each level of a world, spawned from a template.
/// </summary>
public class UILevelButtonsPanel : MonoBehaviour
{
    [SerializeField] private Transform m_ButtonDir;
    [SerializeField] private UILevelButton m_LevelButtonTemplate;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent<UILevelButton> OnLevelButtonSelected = new AEvent<UILevelButton>();
    public readonly AEvent<UILevelButton> OnLevelButtonHovered = new AEvent<UILevelButton>();

    private readonly Dictionary<LevelData, UILevelButton> m_Buttons = new Dictionary<LevelData, UILevelButton>();

    /// <summary>
    /// Hides the template, so clones made from it afterwards start inactive.
    /// </summary>
    public void Initialize()
    {
        // The template only serves as a source for clones.
        m_LevelButtonTemplate.gameObject.SetActive(false);
    }

    public void LoadWorldLevels(LevelSelectData data, WorldData world)
    {
        // The page object takes the world's name, which lets it be found by that name.
        gameObject.name = world.Name;

        List<LevelData> levels = world.Levels;
        for (int i = 0; i < levels.Count; i++)
        {
            LevelData level = levels[i];
            if (level != null)
            {
                UILevelButton button = Instantiate(m_LevelButtonTemplate, m_ButtonDir);
                button.Initialize();
                // Initialize comes before SetLevel, and both run while the clone is still
                // inactive; it is shown only once its events are bound.
                button.SetLevel(level);

                button.OnEnter.Bind(HandleLevelButtonHovered);
                button.OnSelected.Bind(HandleLevelButtonSelected);
                button.OnLevelRequested.Bind(HandleLevelRequested);

                button.gameObject.SetActive(true);

                // A level listed twice in a world gets two buttons, but only the later one is kept
                // here.
                m_Buttons[level] = button;
            }
        }
    }

    /// <summary>
    /// Returns null when the level has no button on this page.
    /// </summary>
    public UILevelButton GetLevelButton(LevelData level)
    {
        UILevelButton button;
        m_Buttons.TryGetValue(level, out button);
        return button;
    }

    private void HandleLevelButtonHovered(UIButton button)
    {
        PlaySelectSFX();
        // The cast yields null for any button that is not a UILevelButton.
        OnLevelButtonHovered.Invoke(button as UILevelButton);
    }

    private void HandleLevelButtonSelected(UIButton button)
    {
        PlaySelectSFX();
        OnLevelButtonSelected.Invoke(button as UILevelButton);
    }

    private void HandleLevelRequested(LevelData level)
    {
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);
        OnLevelRequested.Invoke(level);
    }

    private static void PlaySelectSFX()
    {
        // The select sound is skipped while InputManager reports any touch.
        if (InputManager.GetTouchCount() == 0)
        {
            GolfManager.PlaySFX(ESFXType.LevelButtonSelect);
        }
    }
}
