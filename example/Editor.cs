using System;
using System.Linq;
using GolfEditor;
using UnityEngine;
using static Build;

/// <summary>
/// The level editor's start (--editor): plays the Unity editor's part. Builds the one editor object an editor scene
/// holds (its block list, cards and elements lists are filled as Build fills every serialized field) and runs the
/// editor commands on it through the editor's own members.
/// </summary>
static class Editor
{
    static GolfEditor.GolfEditor s_Editor;

    public static GolfEditor.GolfEditor Create()
    {
        GameObject tile = Go("Tile", Data.Prefabs);
        GameObject direction = Go("Direction", tile.transform);
        direction.AddComponent<SpriteRenderer>();
        Add(tile, typeof(TileElement), "renderer", tile.AddComponent<MeshRenderer>(), "directionObj", direction);
        return s_Editor = Make<GolfEditor.GolfEditor>("GolfEditor", null, "maxHeight", 4, "maxDepth", -2, "tilePrefab", tile);
    }

    /// <summary>Does one editor command; false for a mistyped one, a column outside the grid or no editor. A type id
    /// outside the block list throws before anything changes.</summary>
    public static bool Run(string[] w)
    {
        if (s_Editor == null)
            return false;
        switch (w[0])
        {
            case "grid" when w.Length == 3 || w.Length == 4:
                ABlock fill = s_Editor.blockList[w.Length == 4 ? int.Parse(w[3]) : 0];
                s_Editor.gridSize = new Vector2(int.Parse(w[1]), int.Parse(w[2]));
                s_Editor.RebuildGrid(fill);
                return true;
            case "tile" when w.Length >= 4 && w.Length <= 6:
                TileRoot root = Column(int.Parse(w[1]), int.Parse(w[2]));
                int type = int.Parse(w[3]);
                ABlock block = s_Editor.blockList[type];
                if (root == null)
                    return false;
                root.SetType(type, block.PaletteData.TopColorLow, w.Length == 6 ? Enum.Parse<Rotation>(w[5]) : Rotation.None, block.EditorSprite);
                root.SetHeight(w.Length >= 5 ? int.Parse(w[4]) : 0);
                return true;
            case "card" when w.Length == 3:
                s_Editor.cards.Add(new Card(s_Editor.cards.Count, int.Parse(w[1]), int.Parse(w[2])));
                return true;
            case "level" when w.Length == 1:
                // The game's level text puts later rows toward -z, so the row of the highest z comes first.
                int width = (int)s_Editor.gridSize.x;
                s_Editor.levelString = string.Join("\n", Enumerable.Range(0, (int)s_Editor.gridSize.y).Reverse()
                    .Select(z => string.Join(";", Enumerable.Range(0, width).Select(x => Column(x, z)))));
                s_Editor.cardString = s_Editor.CardsToString;
                Console.WriteLine(s_Editor.levelString);
                Console.WriteLine(s_Editor.cardString);
                return true;
        }
        return false;
    }

    static TileRoot Column(int x, int z)
    {
        return s_Editor.elements.Select(element => element.root).FirstOrDefault(root => root.location == new Vector2(x, z));
    }
}
