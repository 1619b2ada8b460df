/*
 * Checks that the editor's tile columns and their text agree with what the game reads. Grid
 * rebuilds and single-column edits are tested on the editor object, and a scripted session's
 * printed level is loaded back through GameScene.Load and checked block by block.
 */
using System;
using System.Linq;
using GolfEditor;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The level editor as the start's --editor builds it (the game's block list, a tile prefab of a TileElement with its
/// renderer and direction sprite), on a 2x3 grid of four slices a column.
/// </summary>
public class EditorTests : GameScene
{
    readonly GolfEditor.GolfEditor m_Editor;

    /// <summary>
    /// maxDepth -1 and maxHeight 3 give each column slices at levels -1, 0, 1 and 2, which the
    /// assertions below rely on.
    /// </summary>
    public EditorTests()
    {
        Engine.Reset();
        Data.Create();
        m_Editor = Editor.Create();
        m_Editor.gridSize = new Vector2(2, 3);
        m_Editor.maxDepth = -1;
        m_Editor.maxHeight = 3;
    }

    /// <summary>
    /// Slices share their column's TileRoot, so the distinct roots are the columns, in the order
    /// their slices first appear in elements.
    /// </summary>
    TileRoot[] Columns => m_Editor.elements.Select(element => element.root).Distinct().ToArray();

    [Fact]
    public void RebuildGridBuildsAColumnOfSlicesPerCellAtHeightZero()
    {
        m_Editor.RebuildGrid(0);
        m_Editor.RebuildGrid(Data.Blocks[2]);

        // 2 x 3 cells times 4 slices gives 24 elements, each also a child of the editor's
        // transform.
        Assert.Equal(24, m_Editor.elements.Count);
        Assert.Equal(24, m_Editor.transform.childCount);
        Assert.Equal(6, Columns.Length);
        Assert.Equal(6, Columns.Select(root => root.location).Distinct().Count());
        foreach (TileRoot root in Columns)
        {
            Assert.Equal(new[] { -1, 0, 1, 2 }, root.elements.Select(element => element.level));
            Assert.Equal(new[] { true, true, false, false }, root.elements.Select(element => element.gameObject.activeSelf));
            // After the second rebuild every column is type 2, and at height 0 its text is just
            // the type.
            Assert.Equal("2", root.ToString());
        }
        Assert.Equal("[1,2](3)", m_Editor.elements[23].name);
    }

    [Fact]
    public void SetHeightAndSetTypeChangeOneColumnAndItsText()
    {
        m_Editor.RebuildGrid(0);
        TileRoot root = Columns[1];

        root.SetHeight(-1);
        Assert.Equal("0,-1", root.ToString());
        Assert.Equal(new[] { true, false, false, false }, root.elements.Select(element => element.gameObject.activeSelf));
        root.SetHeight(2);
        Assert.Equal("0,2", root.ToString());
        Assert.All(root.elements, element => Assert.True(element.gameObject.activeSelf));
        // A height above the top slice level is clamped: asking for 4 leaves 2.
        root.SetHeight(4);
        Assert.Equal(2, root.currentHeight);

        root.SetType(10, Color.red, Rotation.NE);
        Assert.Equal("10,2,NE", root.ToString());
        Assert.All(root.elements, element => Assert.Equal(270f, element.transform.localEulerAngles.y, 3));
        Assert.All(root.elements, element => Assert.Equal(Color.red, element.material.color));
        // Columns[0] is untouched, and its text drops the zero height.
        Assert.Equal("0", Columns[0].ToString());
    }

    [Fact]
    public void AnEditorSessionWritesTextThatTheGameLoadsAsTheSameLevel()
    {
        string[] output = Play("grid 3 2 3; grid 4 3; tile 0 1 1; tile 3 1 2; tile 1 2 5 2; tile 2 0 14 1 SE; " +
            "tile 4 0 2; tile 0 0 16; card 0 3; card 2 1; level", "--editor").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // Each rejected command prints an error line first, so the level text begins at output[2].
        Assert.StartsWith("error: tile 4 0 2", output[0]);
        Assert.StartsWith("error: tile 0 0 16:", output[1]);
        // Editor y counts up from the last text row: tile 1 2 5 2 lands in text row 0, column 1,
        // as 5,2.
        Assert.Equal(new[] { "0;5,2;0;0", "1;0;0;2", "0;0;14,1,SE;0", "0,3;2,1" }, output.Skip(2));

        Load(string.Join("\n", output.Skip(2).Take(3)), output[5]);
        ABlock[,] blocks = LevelMgr.CurrentLevel.Blocks;
        // The loader's void border turns the 4x3 text grid into 6x5 blocks.
        Assert.Equal((6, 5), (blocks.GetLength(0), blocks.GetLength(1)));
        Assert.IsType<StartBlock>(blocks[1, 2]);
        Assert.IsType<EndBlock>(blocks[4, 2]);
        Assert.IsType<SandBlock>(blocks[2, 1]);
        Assert.Equal(2, blocks[2, 1].Data.Elevation);
        Assert.IsType<RampBlock>(blocks[3, 3]);
        Assert.Equal((1, EDirection.SE), (blocks[3, 3].Data.Elevation, blocks[3, 3].Data.Direction));
        Assert.IsType<GrassBlock>(blocks[1, 1]);
        Assert.Equal(new[] { "0,3", "2,1" }, LevelMgr.CurrentCards.Select(card => card.ToString()));
    }
}
