using UnityEngine;

/// <summary>
/// Mapping of all available haptic supports for iOS devices
/// </summary>
public enum HapticTypes
{
	/// <summary>
	/// Haptic kinds in order: selection, the three notification results, then three impact
	/// strengths.
	/// </summary>
	Selection,
    Success,
    Warning,
    Failure,
    LightImpact,
    MediumImpact,
    HeavyImpact
}
