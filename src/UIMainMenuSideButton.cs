/*
 * Main menu side button filled from a UIMainMenuSideButtonData: tint, icon, gamepad and keyboard
 * prompt sprites, and an optional label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuSideButton : UIMainMenuButton
{
	[SerializeField] private Image m_TintOverlay;
    [SerializeField] private Image m_GamepadIcon;
    [SerializeField] private Image m_KeyboardIcon;
    [SerializeField] private Image m_Highlight;

    protected override void Awake()
    {
        base.Awake();

        // Starts unhighlighted.
        SetHighlight(false);
    }

    public void SetData(UIMainMenuSideButtonData data)
    {
        if (m_TintOverlay != null) m_TintOverlay.color = data.Tint;
        // SetIcon also activates the icon, even for a null sprite.
        SetIcon(data.Icon);
        SetGamepad(data.Gamepad);
        SetKeyboard(data.Keyboard);

        // A null or empty label key hides the label instead of showing an empty one.
        if (!string.IsNullOrEmpty(data.LabelKey))
        {
            SetLabelText(data.LabelKey, true);
            SetLabelActive(true);
        }else
        {
            SetLabelActive(false);
        }
    }

    public void SetHighlight(bool set)
    {
        m_Highlight?.gameObject.SetActive(set);
    }

    public void SetGamepad(Sprite gamepadIcon)
    {
        if (m_GamepadIcon != null)
        {
            m_GamepadIcon.sprite = gamepadIcon;
        }
    }

    public void SetKeyboard(Sprite keyboardIcon)
    {
        if (m_KeyboardIcon != null)
        {
            m_KeyboardIcon.sprite = keyboardIcon;
        }
    }
}
