/// <summary>
/// Tiles the level manager adds itself; the value is written as the tile's elevation, so the void
/// border sits at ground level.
/// </summary>
public enum ESpecialTileType
{
    Void = 0
}
