using TMPro;
using UnityEngine;

/// <summary>
/// Text whose content is read from LocalizationManager by key. A key set in the scene is applied
/// when the text wakes; SetKey and SetText change it later.
/// </summary>
public class LocalizedTMP_Text : TextMeshProUGUI
{
    [SerializeField] private string m_Key;

    private void Awake()
    {
        if (!string.IsNullOrEmpty(m_Key))
        {
            SetKey(m_Key);
        }
    }

    public void SetKey(string key)
    {
        m_Key = key;
        text = LocalizationManager.GetText(key);
    }

    /// <summary>
    /// With isKey true the text is a localization key; otherwise it is shown as is.
    /// </summary>
    public void SetText(string text, bool isKey)
    {
        if (isKey)
        {
            SetKey(text);
        }
        else
        {
            m_Key = null;
            this.text = text;
        }
    }
}
