using UnityEngine;

/// <summary>
/// Haptic feedback: each call is mapped to its HapticTypes and sent to the device.
/// </summary>
public class VibrationsManager
{
    private bool m_IsInitialized = false;

    public void Initialize()
    {
        m_IsInitialized = true;
    }

    public void Selection()
    {
        Haptic(HapticTypes.Selection);
    }

    public void MediumImpact()
    {
        Haptic(HapticTypes.MediumImpact);
    }

    public void HeavyImpact()
    {
        Haptic(HapticTypes.HeavyImpact);
    }

    /// <summary>
    /// The device only offers a single vibration, so every haptic type plays the same one.
    /// </summary>
    private void Haptic(HapticTypes type)
    {
        if (m_IsInitialized)
        {
            Handheld.Vibrate();
        }
    }
}
