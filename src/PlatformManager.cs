using UnityEngine;

/// <summary>
/// Answers layout questions from the screen's size and shape: landscape or portrait, tablet, and
/// the tall phones that need their own camera framing.
/// </summary>
public class PlatformManager : MonoBehaviour
{
    #region Attributes

    /// <summary>
    /// Long side over short side: 4:3 is 1.33 and 3:2 is 1.5, while 16:10 and 16:9 screens are
    /// wider than this.
    /// </summary>
    private const float TABLET_MAX_ASPECT = 1.5f;

    /// <summary>
    /// 18:9 and taller phones; a 16:9 screen is 1.78.
    /// </summary>
    private const float WIDESCREEN_PHONE_MIN_ASPECT = 1.9f;

    public static bool IsHorizontal { get { return Screen.width >= Screen.height; } }

    public static bool IsTablet { get { return GetAspectRatio() <= TABLET_MAX_ASPECT; } }

    /// <summary>
    /// Only a portrait screen counts as a phone.
    /// </summary>
    public static bool WidescreenPhoneCheck
    {
        get { return !IsHorizontal && GetAspectRatio() >= WIDESCREEN_PHONE_MIN_ASPECT; }
    }

    #endregion Attributes
    #region Public Methods

    public void Initialize()
    {
    }

    #endregion Public Methods
    #region Private Methods

    private static float GetAspectRatio()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return longSide / shortSide;
    }

    #endregion Private Methods
}
