using TMPro;
using UnityEngine;

/// <summary>
/// Shows the build's commit hash over the menu; builds without one show no watermark.
/// </summary>
public class WatermarkCanvas : MonoBehaviour
{
    [SerializeField] private GitData m_GitData;
    [SerializeField] private TMP_Text m_Text;

    public void Initialize()
    {
        bool hasHash = m_GitData != null && !string.IsNullOrEmpty(m_GitData.CommitHash);
        if (hasHash)
        {
            m_Text.text = m_GitData.CommitHash;
        }
        gameObject.SetActive(hasHash);
    }
}
