/// <summary>
/// Licence service of the GolfManager; only its constructor is used.
/// </summary>
public class LicenseManager
{
    public LicenseManager(SaveManager save)
    {
    }
}
