/// <summary>
/// Reasons for hiding a tutorial: player aim, card selection, card use, or None.
/// </summary>
public enum ETutorialHideReason
{
    None = 0,
    PlayerAim = 1,
    CardSelection = 2,
    CardUsed = 3
}
