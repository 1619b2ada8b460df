using TMPro;
using UnityEngine;
using LSTools;

/// <summary>
/// Tutorial hint window a level can show while it is played; its text comes from a localization key
/// </summary>
public class UITutorialWindow : AUIBehaviour
{
    // References
    [SerializeField] private TMP_Text m_Text;
    [SerializeField] private string m_TextKey = string.Empty;

    //--------------------------------------------------------
    //						Unity Editor
    //--------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // An empty key keeps the text the window was made with
        if (!string.IsNullOrEmpty(m_TextKey))
        {
            m_Text.text = LocalizationManager.GetText(m_TextKey);
        }
    }
}
