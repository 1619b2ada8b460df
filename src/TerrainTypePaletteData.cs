/*
 * Two color assets. A terrain palette holds the top, side and extra colors for one terrain type. A
 * world palette holds the background and UI colors and a list of terrain palettes that can be
 * looked up by type. CameraController reads BackgroundColor from the world palette.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewPalette", menuName = "GolfPeaks/New Palette", order = 3)]
public class TerrainTypePaletteData : ScriptableObject
{
    public EBlockTerrainType TerrainType;
    public Color TopColorLow = new Color(0.2f, 0.8f, 0.2f, 1f);
    public Color TopColorHigh = new Color(0.3f, 0.9f, 0.3f, 1f);
    public Color SideColor = new Color(0.1f, 0.4f, 0.1f, 1f);
    public List<Color> AdditionalColors = new List<Color> { Color.white };

    /// <summary>
    /// Any index out of range, negatives included, returns white instead of throwing.
    /// </summary>
    public Color GetAdditionalColor(int i)
    {
        if(i >= 0 && i < this.AdditionalColors.Count)
        {
            return this.AdditionalColors[i];
        }

        return Color.white;
    }
}

[CreateAssetMenu(fileName = "NewWorldPalette", menuName = "GolfPeaks/New World Palette", order = 4)]
public class WorldPaletteData : ScriptableObject
{
	[Header("Environment")]
	public Color BackgroundColor = Color.white;

	/// <summary>
	/// Entries may be null; the lookup skips them.
	/// </summary>
	public List<TerrainTypePaletteData> TerrainPalettes = new List<TerrainTypePaletteData>();

	[Header("UI")]
	public Color CardColor = Color.green;
	public Color CardFrameColor = Color.green;
	public Color CardInvalidColor = Color.cyan;

	[Space]

	public Color ButtonBackColor = Color.cyan;
	public Color ButtonFrontColor = Color.cyan;
	public Color ButtonIconColor = Color.cyan;
	public Color GamepadIconColor = Color.cyan;

	public Color LevelTextColor = Color.cyan;

	/// <summary>
	/// A linear search that returns the first non-null entry with the given type, or null if none
	/// matches. Later duplicates of a type are never returned.
	/// </summary>
	public TerrainTypePaletteData GetTerrainPalette(EBlockTerrainType type)
    {
		for(int i = 0; i < this.TerrainPalettes.Count; ++i)
        {
			var data = this.TerrainPalettes[i];

			if (data != null && data.TerrainType == type)
				return data;
        }

		return null;
    }
}
