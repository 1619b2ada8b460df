using LSTools;

/// <summary>
/// The game's button: a UIButton that the menu, credits and level buttons build on. Its listeners
/// play the click and select sounds, so the button itself stays silent.
/// </summary>
public class UIGolfButton : UIButton
{
}
