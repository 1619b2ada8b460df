/*
 * Menu state for choosing a level. On entry it shows the level select panel, hides the options
 * panel and starts following the active input device. Each tick it turns shoulder buttons and the
 * mouse wheel into world changes, and other buttons into options and quit requests, raised as
 * events for its owner. A level chosen on the panel is passed on through OnLevelRequested. Leaving
 * hides the panel unless told not to, and stops following device changes.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class MenuLevelSelectState : AGameState
{
    private UILevelSelectPanel m_Panel = null;
    /// <summary>
    /// Reset to true on every leave, so SetShouldHidePanel(false) keeps the panel up for the next
    /// leave only.
    /// </summary>
    private bool m_ShouldHidePanel = true;
    
    /// <summary>
    /// Smallest wheel delta, in either direction, that changes the world.
    /// </summary>
    private const float SCROLL_SENSITIVITY = 0.5f;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent OnOptionsRequested = new AEvent();
    public readonly AEvent OnQuitRequested = new AEvent();

    public MenuLevelSelectState() : base(EGameStateID.MenuLevelSelect) { }

    
    protected override void HandleEnter(AState prevState)
    {
        MenuUIManager uiManager = GolfManager.Instance.Menu.UI;
        if (uiManager != null)
        {
            m_Panel = uiManager.LevelSelectPanel;
            m_Binder.Bind<LevelData>(m_Panel.OnLevelRequested, HandleLevelRequested);
            // Both panels fade rather than switch at once, and with inheritParent true they follow
            // the alpha of the groups above them.
            m_Panel.Show(false, true);

            if (uiManager.OptionsPanel != null)
            {
                uiManager.OptionsPanel.Hide(false, true);
            }

            AUIMainMenuPanel currPanel = uiManager.CurrentPanel;
            if (currPanel != null)
            {
                currPanel.SetOptionsButtonVisible();
            }
        }

        ReInput.ControllerHelper controllers = ReInput.controllers;
        if (controllers != null)
        {
            // Registered on every entry and removed on leaving. Calling it right away applies the
            // navigation mode for the current device without waiting for a change.
            controllers.AddLastActiveControllerChangedDelegate(HandleInputSourceChanged);
            HandleInputSourceChanged(controllers.GetLastActiveController());
        }
    }
    
    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }
    
    protected override void HandleLeave(AState nextState)
    {
        if (m_ShouldHidePanel && m_Panel != null)
        {
            m_Panel.Hide(false, true);
        }
        m_ShouldHidePanel = true;
        if (ReInput.controllers != null)
        {
            ReInput.controllers.RemoveLastActiveControllerChangedDelegate(HandleInputSourceChanged);
        }
        
        base.HandleLeave(nextState);
    }
    
    private void UpdateInput()
    {
        ControllerType inputSource = InputManager.GetLastActiveControllerType();
        // When the last device is of type Custom, world and options input are skipped; quit input
        // is read in every case.
        if (inputSource != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateWorldInput(player);
            UpdateOptionsInput(player);
        }
        UpdateQuitInput();
    }
    
    private void UpdateWorldInput(Player player)
    {
        if (player != null)
        {
            // Else-if: with both shoulders pressed in one frame, only the previous world is
            // chosen.
            if (player.GetButtonDown("act_LB"))
            {
                m_Panel.SelectPrevWorld(true);
            }
            else if (player.GetButtonDown("act_RB"))
            {
                m_Panel.SelectNextWorld(true);
            }
        }

        // The wheel is read even when there is no player.
        UpdateCarouselScrollWheel();
    }

    private void UpdateOptionsInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_Settings") || player.GetButtonDown("key_1"))
            {
                GolfManager.PlaySFX(ESFXType.ButtonClick);
                OnOptionsRequested.Invoke();
            }
        }
    }

    private void UpdateQuitInput()
    {
        // Escape is read from Unity's own Input, and the Rewired buttons below are read
        // separately; each raises OnQuitRequested.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GolfManager.PlaySFX(ESFXType.ButtonClick);
            OnQuitRequested.Invoke();
        }

        Player player = InputManager.GetRewiredPlayer();
        if (player != null)
        {
            if (player.GetButtonDown("act_Start") || player.GetButtonDown("key_4"))
            {
                GolfManager.PlaySFX(ESFXType.ButtonClick);
                OnQuitRequested.Invoke();
            }
        }
    }

    public void SetShouldHidePanel(bool set)
    {
        m_ShouldHidePanel = set;
    }

    private void UpdateCarouselScrollWheel()
    {
        float scrollValue = Input.mouseScrollDelta.y;
        if (Mathf.Abs(scrollValue) > SCROLL_SENSITIVITY)
        {
            // Example: a delta of -1 selects the next world, +1 the previous, and 0.3 nothing.
            if (scrollValue < 0.0f)
            {
                m_Panel.SelectNextWorld(false);
            }
            else
            {
                m_Panel.SelectPrevWorld(false);
            }
        }
    }
    
    private void HandleLevelRequested(LevelData data)
    {
        OnLevelRequested.Invoke(data);
    }

    private void HandleInputSourceChanged(Controller controller)
    {
        if (controller != null)
        {
            // Joystick and keyboard restore panel navigation, any other device type clears it, and
            // a null controller changes nothing.
            if (controller.type == ControllerType.Joystick || controller.type == ControllerType.Keyboard)
            {
                if (m_Panel != null)
                {
                    m_Panel.ResetNavigation();
                }
            }
            else
            {
                if (m_Panel != null)
                {
                    m_Panel.ClearNavigation();
                }
            }
        }
    }
}
