using UnityEngine;
using LSTools;

/// <summary>
/// Class that handles the undo, restart and back buttons shown at the top during the game
/// </summary>
public class UITopPanel : AUIPanel
{
    // Event Fields
    public readonly AEvent OnUndoClicked = new AEvent();
    public readonly AEvent OnRestartClicked = new AEvent();
    public readonly AEvent OnBackClicked = new AEvent();

    // UI References
    [SerializeField] private UIGameInputView m_UndoView;
    [SerializeField] private UIGameInputView m_RestartView;
    [SerializeField] private UIGameInputView m_BackView;

    // Internal Values
    private LevelManager m_LevelMgr;
    private readonly AEventBinder m_Binder = new AEventBinder();

    //------------------------------------------
    //			AUIPanel Functions
    //------------------------------------------
    public override void Initialize()
    {
        base.Initialize();

        m_LevelMgr = GolfManager.Instance.Game.LevelMgr;

        // Buttons
        m_Binder.Bind(m_UndoView.Button.OnClicked, HandleUndoClicked);
        m_Binder.Bind(m_RestartView.Button.OnClicked, HandleRestartClicked);
        m_Binder.Bind(m_BackView.Button.OnClicked, HandleBackClicked);

        // Level
        m_Binder.Bind<Level>(m_LevelMgr.OnLevelLoaded, HandleLevelLoaded);
        m_Binder.Bind(m_LevelMgr.OnUndoStackUpdated, RefreshUndoInteractable);
        RefreshUndoInteractable();
    }

    public override void Uninitialize()
    {
        m_Binder.Unbind();

        base.Uninitialize();
    }

    //------------------------------------------
    //		UITopPanel Functions
    //------------------------------------------
    //--------------------------
    //		Event Handling
    //--------------------------
    private void HandleLevelLoaded(Level level)
    {
        if (level != null && level.Data != null)
        {
            WorldPaletteData palette = level.Data.GetPalette();
            // The views colour their gamepad icons without a null check, so a level without a
            // palette keeps the current colours
            if (palette != null)
            {
                m_UndoView.SetPalette(palette);
                m_RestartView.SetPalette(palette);
                m_BackView.SetPalette(palette);
            }
        }

        RefreshUndoInteractable();
    }

    private void RefreshUndoInteractable()
    {
        // Undo is only offered while there is a move to take back
        bool canUndo = m_LevelMgr.CurrentUndoStack != null && m_LevelMgr.CurrentUndoStack.Count > 0;
        m_UndoView.SetInteractable(canUndo);
    }

    private void HandleUndoClicked()
    {
        OnUndoClicked.Invoke();
    }

    private void HandleRestartClicked()
    {
        OnRestartClicked.Invoke();
    }

    private void HandleBackClicked()
    {
        OnBackClicked.Invoke();
    }
}
