/*
 * Static wrapper around Rewired player 0. It holds the action name constants, a rate-limited
 * left/right UI query, and a mapping from the left stick to one of the four diagonal directions.
 */
using Rewired;
using UnityEngine;

public static class InputManager
{
    #region Actions
    /// <summary>
    /// Actions are looked up in Rewired by these strings, so each one must match an action name in
    /// the input configuration.
    /// </summary>
    public const string ACT_LSTICK_HOR = "act_LStickHor";
    public const string ACT_LSTICK_VER = "act_LStickVer";
    public const string ACT_A          = "act_A";
    public const string ACT_B          = "act_B";
    public const string ACT_X          = "act_X";
    public const string ACT_Y          = "act_Y";
    public const string ACT_LB         = "act_LB";
    public const string ACT_RB         = "act_RB";
    public const string ACT_START      = "act_Start";
    public const string ACT_SELECT     = "act_Select";
    public const string ACT_SETTINGS   = "act_Settings";
    public const string ACT_LEFT       = "act_Left";
    public const string ACT_RIGHT      = "act_Right";
    public const string ACT_UP         = "act_Up";
    public const string ACT_DOWN       = "act_Down";
    public const string ACT_UI_HOR     = "act_UIHor";
    public const string ACT_UI_LEFT    = "act_UILeft";
    public const string ACT_UI_RIGHT   = "act_UIRight";
    public const string ACT_UI_VER     = "act_UIVer";
    public const string ACT_UI_UP      = "act_UIUp";
    public const string ACT_UI_DOWN    = "act_UIDown";
    public const string ACT_UNDO        = "act_Undo";
    public const string ACT_RESTART    = "act_Restart";

    public const string KEY_1 = "key_1";
    public const string KEY_2 = "key_2";
    public const string KEY_3 = "key_3";
    public const string KEY_4 = "key_4";
    
    public const string MOUSE_SCROLL = "mouse_Scroll";
    public const float MOUSE_SCROLL_SPEED = 50f;
    
    /// <summary>
    /// Axis magnitude at or below this value is ignored by both stick queries.
    /// </summary>
    public const float STICK_DEADZONE = 0.1f;
    #endregion Actions
    #region Input utils

    /// <summary>
    /// Always player index 0, so only one player's input is read.
    /// </summary>
    public static Player GetRewiredPlayer()
    {
        return ReInput.players.GetPlayer(0);
    }

    public static ControllerType GetLastActiveControllerType()
    {
        return ReInput.controllers.GetLastActiveControllerType();
    }

    public static int GetTouchCount()
    {
        return ReInput.touch.touchCount;
    }
    #endregion
    #region Methods

    /// <summary>
    /// State shared by the left and right queries: when the last input was accepted and its sign.
    /// The starting time of -1 keeps the first call from being held back.
    /// </summary>
    private const float INPUT_REPEAT_DELAY = 0.2f;
    private static float m_InputTime = -1;
    private static float m_LastDir = 0f;
    
    public static bool GetUILeftDirInput()
    {
        return GetUIDirInput(InputManager.ACT_LEFT, -1f);
    }
    
    public static bool GetUIRightDirInput()
    {
        return GetUIDirInput(InputManager.ACT_RIGHT, 1f);
    }

    /// <summary>
    /// A button repeat from the given action is accepted at once and stamps the time. Otherwise the
    /// UI horizontal axis is accepted only if it passes the deadzone, has the wanted sign, and the
    /// same direction was not accepted within the last 0.2 s. Example: a stick held right and
    /// polled each frame returns true at t=1.00, false until t=1.20, then true again.
    /// </summary>
    private static bool GetUIDirInput(string kbmAction, float dir)
    {
        Player player = GetRewiredPlayer();
        
        if (player.GetButtonRepeating(kbmAction))
        {
            m_InputTime = Time.time;
            m_LastDir = dir;
            return true;
        }
        else
        {
            // Only a repeat in the same direction is held back. Pushing the other way is accepted
            // at once.
            if (m_LastDir == dir && (Time.time - m_InputTime) < INPUT_REPEAT_DELAY)
            {
                return false;
            }
            
            float axis = player.GetAxisRaw(InputManager.ACT_UI_HOR);
            // Mathf.Sign returns 1 for zero, but the deadzone check has already excluded zero.
            if (Mathf.Abs(axis) > STICK_DEADZONE && Mathf.Sign(axis) == dir)
            {
                m_InputTime = Time.time;
                m_LastDir = dir;
                return true;
            }
        }
        
        return false;
    }

    public static EDirection GetLStickDirection()
    {
        Player player = GetRewiredPlayer();
        if (player != null)
        {
            float hor = player.GetAxis(ACT_LSTICK_HOR);
            float ver = player.GetAxis(ACT_LSTICK_VER);

            float horAbs = Mathf.Abs(hor);
            float verAbs = Mathf.Abs(ver);

            // Only one axis needs to pass the deadzone. The signs of both raw axes then pick the
            // quadrant, so (0.05, -0.5) gives SE.
            if (horAbs > STICK_DEADZONE || verAbs > STICK_DEADZONE)
            {
                if (hor > 0f)
                {
                    // Vertical zero counts as north here, while GetDirectionFromVector counts it
                    // as south.
                    return ver >= 0f ? EDirection.NE : EDirection.SE;
                }

                return ver >= 0f ? EDirection.NW : EDirection.SW;
            }
        }

        // Returned when there is no player or both axes are inside the deadzone.
        return EDirection.None;
    }
    #endregion Methods
}
