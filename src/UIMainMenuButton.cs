/*
 * Menu button with an optional label, icon and selection background; each setter does nothing when
 * its reference is unassigned.
 */
using LSTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMainMenuButton : UIGolfButton
{
    [SerializeField] private LocalizedTMP_Text m_Label;
    [SerializeField] private Image m_Icon;
    [SerializeField] private Image m_SelectionBG;

    /// <summary>
    /// Setting a sprite also reactivates the icon, undoing an earlier SetIconActive(false).
    /// </summary>
    public virtual void SetIcon(Sprite icon)
    {
        if (m_Icon != null)
        {
            m_Icon.gameObject.SetActive(true);
            m_Icon.sprite = icon;
        }
    }

    /// <summary>
    /// isKey is passed on to the label's SetText, and the label is reactivated as well.
    /// </summary>
    public virtual void SetLabelText(string text, bool isKey = true)
    {
        if (m_Label != null)
        {
            m_Label.gameObject.SetActive(true);
            m_Label.SetText(text, isKey);
        }
    }

    public void SetSelection(bool set)
    {
        if (m_SelectionBG != null)
        {
            m_SelectionBG.gameObject.SetActive(set);
        }
    }

    public void SetIconActive(bool set)
    {
        if (m_Icon != null)
        {
            m_Icon.gameObject.SetActive(set);
        }
    }

    public void SetLabelActive(bool set)
    {
        if (m_Label != null)
        {
            m_Label.gameObject.SetActive(set);
        }
    }
}
