// Stand-in for TextMesh Pro (namespace TMPro): UI text components that hold their string and colour.
// Written for this project from the calls its scripts make; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? string.Empty;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
