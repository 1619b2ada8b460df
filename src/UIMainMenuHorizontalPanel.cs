/*
 * Horizontal main menu panel that, after the base buttons, adds a quit button except on tablets
 * and initializes the watermark. Button clicks become the panel's events, and listeners act on
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LSTools;

public class UIMainMenuHorizontalPanel : AUIMainMenuPanel
{
    //Buttons
    [SerializeField] private UIMainMenuSideButtonData m_AchievementMenuData;
    [SerializeField] private UIMainMenuSideButtonData m_QuitData;

    private UIMainMenuButton m_AchievementButton;

    //Events
    public readonly AEvent OnAchievementMenuRequested = new AEvent();
    public readonly AEvent OnQuitRequested = new AEvent();

    //Watermark
    [SerializeField] private WatermarkCanvas m_WatermarkCanvas;

    protected override void InitializeButtons()
    {
        // The base buttons are created first, so the quit button is instantiated after them.
        base.InitializeButtons();

        //Quit
        if (!PlatformManager.IsTablet) //Do not display the quit button on tablets, platform-wise this means no quitting.
        {
            InstantiateButton(m_QuitData, HandleQuitClicked);
        }

        //Watermark
        if (m_WatermarkCanvas != null)
        {
            m_WatermarkCanvas.Initialize();
        }
    }

    private void HandleAchievementMenuClicked()
    {
        OnAchievementMenuRequested.Invoke();
    }

    /// <summary>
    /// Raises OnQuitRequested; the quitting itself is left to listeners.
    /// </summary>
    private void HandleQuitClicked()
    {
        OnQuitRequested.Invoke();
    }
}
