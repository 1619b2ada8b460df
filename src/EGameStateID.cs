/// <summary>
/// Menu states sit below 100, loading is at 100, play states are 120-125, unloading is 190, and
/// Restart (126) is the id gameplay checks before restarting, which no state holds.
/// </summary>
public enum EGameStateID
{
    MenuLevelSelect = 0,
    MenuOptions = 1,
    MenuClearSave = 2,
    MenuOtherGames = 3,
    MenuQuitConfirm = 4,
    MenuGameTransition = 5,
    Load = 100,
    Gameplay = 120,
    PlaySelect = 121,
    PlayExecute = 122,
    PlayForceUndo = 123,
    PlayVictoryState = 124,
    PlayMenuTransitionState = 125,
    Restart = 126,
    Unload = 190
}
