/*
 * Builds and clears an editable level grid in the scene. RebuildGrid removes any previous grid,
 * then creates one TileRoot column for each cell of gridSize. Each column holds one TileElement
 * slab per level, counting up from maxDepth. It then sets each column's type from blockList and
 * its height to 0. DestroyGrid removes the tracked slabs and every remaining child, and
 * CardsToString turns the card list into one string.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace GolfEditor
{
    public class GolfEditor : MonoBehaviour
    {
        public Vector2 gridSize;
        public int maxHeight;
        public int maxDepth;
        public ABlock startingType;
        public string levelString;
        public string cardString;
        public GameObject tilePrefab;
        /// <summary>
        /// Number of slabs per column: maxDepth -2 and maxHeight 2 give 4, and the absolute value
        /// keeps the count non-negative if the two are swapped.
        /// </summary>
        public int height { get { return Mathf.Abs(maxDepth - maxHeight); } }
        public List<TileElement> elements;
        public BlockList blockList;
        public List<Card> cards;

        /// <summary>
        /// Joins each card's text with ';' between entries and none at the end, so three cards give
        /// "a;b;c" and an empty list gives an empty string.
        /// </summary>
        public string CardsToString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < cards.Count; i++)
                {
                    sb.Append(cards[i].ToString());
                    if (i < cards.Count - 1)
                        sb.Append(";");
                }
                return sb.ToString();
            }
        }

        [ExecuteInEditMode]
        public void DestroyGrid()
        {
            // Tracked slabs are destroyed first, and entries that are already destroyed are
            // skipped because Unity's overloaded null check treats them as null.
            for (int i = 0; i < elements.Count; i++)
            {
                TileElement element = elements[i];
                if (element != null)
                    DestroyImmediate(element.gameObject);
            }
            elements.Clear();
            // Children are copied into a list before any are destroyed, so removing them cannot
            // shift the indexes used to read transform's children.
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }
            for (int i = 0; i < children.Count; i++)
            {
                DestroyImmediate(children[i].gameObject);
            }
        }

        /// <summary>
        /// Uses the block's index in blockList as the default type; a block that is not in the list
        /// leaves the grid untouched.
        /// </summary>
        public void RebuildGrid(ABlock block)
        {
            if (blockList.Blocks.Contains(block))
            {
                RebuildGrid(blockList.Blocks.IndexOf(block));
            }
        }
        public void RebuildGrid(int defaultType = 0)
        {
            // Puts the root at the origin so the grid is laid out around the world origin.
            transform.position = Vector3.zero;
            if (elements.Count > 0)
                DestroyGrid();

            for (int x = 0; x < gridSize.x; x++)
            {
                for (int z = 0; z < gridSize.y; z++)
                {
                    TileRoot root = new TileRoot();
                    root.location = new Vector2(x, z);
                    root.elements = new TileElement[height];
                    root.maxDepth = maxDepth;
                    root.maxHeight = maxHeight;

                    // Levels count up from maxDepth, one per slab, so slab y has level maxDepth +
                    // y.
                    int currentLevel = maxDepth;

                    for (int y = 0; y < height; y++)
                    {
                        GameObject obj = Instantiate(tilePrefab);
                        obj.name = string.Format("[{0},{1}]({2})", x, z, y);

                        Transform t = obj.transform;

                        TileElement element = obj.GetComponent<TileElement>();
                        element.root = root;
                        element.level = currentLevel;
                        currentLevel++;
                        root.elements[y] = element;
                        t.parent = transform;
                        // Cells are centred on the root (gridSize.x 4 gives x offsets -2..1), and
                        // each 0.25-tall slab sits at its level times 0.25.
                        t.localPosition = new Vector3(x - gridSize.x / 2, maxDepth*0.25f + y * 0.25f, z - gridSize.y / 2);
                        t.localScale = new Vector3(1, 0.25f, 1);

                        // currentLevel has already been incremented, so here a slab is shown only
                        // when its own level is -1 or lower; with maxDepth -2 and maxHeight 2,
                        // levels -2 and -1 start active.
                        if (currentLevel > 0)
                            obj.SetActive(false);
                        else
                            obj.SetActive(true);

                        elements.Add(element);

                    }
                    // SetHeight(0) then shows slabs from index 1 upward whose level is at most 0,
                    // so in that example levels -2, -1 and 0 end up visible and the column reads
                    // height 0.
                    root.SetType(defaultType, blockList[defaultType].PaletteData.TopColorLow, Rotation.None, blockList[defaultType].EditorSprite);
                    root.SetHeight(0);
                }
            }
        }

        public void OnDrawGizmosSelected()
        {
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
