using LSTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button for one level: shows its display name and whether it is locked, open or completed, in
/// its world's colours. Clicking an unlocked level requests it; a locked one plays the invalid sound.
/// </summary>
public class UILevelButton : UIGolfButton
{
    [SerializeField] private TMP_Text m_Label;
    [SerializeField] private Image m_Background;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();

    public LevelData Level { get; private set; }
    public RectTransform RectTransform { get { return Transform as RectTransform; } }

    private const string LOCKED_KEY = "level_locked";
    private const string OPEN_KEY = "level_open";
    private const string COMPLETED_KEY = "level_completed";

    public void Initialize()
    {
        OnClicked.Bind(HandleClicked);
    }

    /// <summary>
    /// The button's object takes the level's display name, so it can be found by it.
    /// </summary>
    public void SetLevel(LevelData level)
    {
        Level = level;
        string displayName = level.GetDisplayName();
        gameObject.name = displayName;

        string stateKey = level.IsCompleted() ? COMPLETED_KEY : (level.IsUnlocked() ? OPEN_KEY : LOCKED_KEY);
        m_Label.text = displayName + " " + LocalizationManager.GetText(stateKey);

        WorldPaletteData palette = level.GetPalette();
        if (palette != null)
        {
            m_Label.color = palette.LevelTextColor;
            m_Background.color = palette.ButtonBackColor;
        }
    }

    private void HandleClicked()
    {
        if (Level.IsUnlocked())
        {
            OnLevelRequested.Invoke(Level);
        }
        else
        {
            GolfManager.PlaySFX(ESFXType.ButtonInvalid);
        }
    }
}
