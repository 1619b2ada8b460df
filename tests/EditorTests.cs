using System.Collections.Generic;
using System.Linq;
using GolfEditor;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The level editor, hosted by the test as the Unity editor would: an editor object with the game's block list and a
/// tile prefab (a TileElement with its renderer and direction sprite) under an inactive holder.
/// </summary>
public class EditorTests
{
    readonly GolfEditor.GolfEditor m_Editor;

    public EditorTests()
    {
        Engine.Reset();
        Data.Create();
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var tile = new GameObject("Tile");
        tile.transform.SetParent(holder.transform, false);
        TileElement element = tile.AddComponent<TileElement>();
        element.renderer = tile.AddComponent<MeshRenderer>();
        element.directionObj = new GameObject("Direction");
        element.directionObj.AddComponent<SpriteRenderer>();
        element.directionObj.transform.SetParent(tile.transform, false);

        m_Editor = new GameObject("Editor").AddComponent<GolfEditor.GolfEditor>();
        m_Editor.gridSize = new Vector2(2, 3);
        m_Editor.maxDepth = -1;
        m_Editor.maxHeight = 3;
        m_Editor.tilePrefab = tile;
        m_Editor.blockList = Data.Blocks;
        m_Editor.elements = new List<TileElement>();
    }

    TileRoot[] Columns => m_Editor.elements.Select(element => element.root).Distinct().ToArray();

    [Fact]
    public void RebuildGridBuildsAColumnOfSlicesPerCellAtHeightZero()
    {
        m_Editor.RebuildGrid(0);
        m_Editor.RebuildGrid(Data.Blocks[2]);

        Assert.Equal(24, m_Editor.elements.Count);
        Assert.Equal(24, m_Editor.transform.childCount);
        Assert.Equal(6, Columns.Length);
        Assert.Equal(6, Columns.Select(root => root.location).Distinct().Count());
        foreach (TileRoot root in Columns)
        {
            Assert.Equal(new[] { -1, 0, 1, 2 }, root.elements.Select(element => element.level));
            Assert.Equal(new[] { true, true, false, false }, root.elements.Select(element => element.gameObject.activeSelf));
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
        root.SetHeight(4);
        Assert.Equal(2, root.currentHeight);

        root.SetType(10, Color.red, Rotation.NE);
        Assert.Equal("10,2,NE", root.ToString());
        Assert.All(root.elements, element => Assert.Equal(270f, element.transform.localEulerAngles.y, 3));
        Assert.All(root.elements, element => Assert.Equal(Color.red, element.material.color));
        Assert.Equal("0", Columns[0].ToString());
    }

    [Fact]
    public void CardsToStringJoinsTheCards()
    {
        m_Editor.cards = new List<Card>();
        Assert.Equal(string.Empty, m_Editor.CardsToString);
        m_Editor.cards.Add(new Card(0, 0, 1));
        m_Editor.cards.Add(new Card(1, 2, 2));
        Assert.Equal("0,1;2,2", m_Editor.CardsToString);
    }
}
