/// <summary>
/// Three quality tiers, ordered from Low (0) to High (2).
/// </summary>
public enum EQuality
{
    Low = 0,
    Medium = 1,
    High = 2
}
