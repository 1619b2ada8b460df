/*
 * Turns a LevelData into a playable level and tracks the hand of cards and the undo history while
 * it is played. LoadLevel parses the grid text into a column-by-row array padded with a void
 * border, spawns one block per cell with two initialization passes, spawns the ball and starts a
 * fresh undo stack. It then builds the cards from the card text. Card and undo changes raise the
 * matching events so listeners stay in step. UnloadLevel tears down blocks, ball and cards again,
 * and the previous/next lookups pass the current level to the LevelSelectData asset.
 */
using UnityEngine;
using System.Collections.Generic;
using LSTools;
using System.Text;
using System.Linq;

/// <summary>
/// Handles the gameplay level related tasks.
/// </summary>
public class LevelManager : AModule
{
    [SerializeField]
    private LevelList m_LevelList = null;
    [SerializeField]
    private BlockList m_BlockList = null;
    [SerializeField]
    private LevelSelectData m_LevelSelectData = null;

    [Space]
    [SerializeField]
    private Ball m_BallPrefab = null;
    [SerializeField]
    private ABlock m_VoidBlockPrefab = null;

    /// <summary>
    /// Next id given to a card; GenerateCards resets it to 0 and increments it once per card.
    /// </summary>
    public int LastAddedCardID = 0;

    public LevelList LevelList { get { return m_LevelList; } }
    public BlockList BlockList { get { return m_BlockList; } }
    public LevelSelectData LevelSelectData { get { return m_LevelSelectData; } }

    public Level CurrentLevel { get; private set; }
    public Card CurrentExecutedCard { get; private set; }
    public List<Card> CurrentCards { get; private set; }
    /// <summary>
    /// Created per level in GenerateLevel, so AddUndo and UndoLastMove need a loaded level first.
    /// </summary>
    public Stack<UndoData> CurrentUndoStack { get; private set; }

    /// <summary>
    /// Counts every AddUndo call since the level was built; undoing does not lower it.
    /// </summary>
    public int TotalMoveCountInLevel { get; private set; }
    
    public readonly AEvent<Level> OnLevelLoaded = new AEvent<Level>();
    public readonly AEvent OnLevelUnloaded = new AEvent();
    public readonly AEvent<Card> OnCardAdded = new AEvent<Card>();
    public readonly AEvent<Card, bool> OnCardRemoved = new AEvent<Card, bool>();
    public readonly AEvent<Card> OnCurrentExecutedCardSet = new AEvent<Card>();
    public readonly AEvent<UndoData> OnUndoPerformed = new AEvent<UndoData>();
    public readonly AEvent OnUndoStackUpdated = new AEvent();

    private const char NEW_LINE_DELIMITER = '\n';
    private const char COLUMN_DELIMITER = ';';
    private const char ITEM_DELIMITER = ',';

    public const int DEFAULT_CARD_POS = -1;

    protected override void HandleInitialization()
    {
        // ClearCards checks for null, but AddCard and RemoveCard rely on this list existing.
        CurrentCards = new List<Card>();
    }

    protected override void HandleUninitialization()
    {
        UnloadLevel(false);
    }

    public void LoadLevel(LevelData data, bool isReloading)
    {
        if(data != null)
        {
            // generate blocks
            GenerateLevel(data);

            // generate cards
            GenerateCards(data.Cards);
        }
        
        // Fires even when data is null, carrying whatever CurrentLevel already holds.
        OnLevelLoaded.Invoke(CurrentLevel);
    }

    public void UnloadLevel(bool isReloading, bool forceUnload = false)
    {
        // forceUnload selects immediate destruction of blocks and ball instead of end-of-frame
        // destruction.
        ClearLevel(forceUnload);
        ClearCards(true);

        OnLevelUnloaded.Invoke();
    }

    public void SetCurrentLevelCompleted()
    {
        if(CurrentLevel != null)
        {
            CurrentLevel.SetCompleted(true);
        }
    }

    #region Cards

    public void AddCard(Card card)
    {
        if(!CurrentCards.Contains(card))
        {
            CurrentCards.Add(card);
            OnCardAdded.Invoke(card);
        }
    }

    /// <summary>
    /// The executed card is cleared first so listeners see it unset before the removal event.
    /// OnCardRemoved fires only when the card was actually in the list.
    /// </summary>
    public void RemoveCard(Card card, bool force)
    {
        if(CurrentExecutedCard == card)
        {
            CurrentExecutedCard = null;
            OnCurrentExecutedCardSet.Invoke(CurrentExecutedCard);
        }

        if(CurrentCards.Remove(card))
        {
            OnCardRemoved.Invoke(card, force);
        }
    }

    public void ClearCards(bool force)
    {
        if(CurrentCards != null)
        {
            // Works on a copy since RemoveCard shrinks CurrentCards; walking the live list by
            // index would skip every other card.
            Card[] allCards = new Card[CurrentCards.Count];
            CurrentCards.CopyTo(allCards);

            for(int i = 0; i < allCards.Length; ++i)
            {
                Card card = allCards[i];
                RemoveCard(card, force);
            }
        }

        // Set without raising OnCurrentExecutedCardSet, because RemoveCard already raised it if
        // the executed card was in the list.
        CurrentExecutedCard = null;
    }

    public void SetCurrentExecutedCard(Card card)
    {
        CurrentExecutedCard = card;
        OnCurrentExecutedCardSet.Invoke(CurrentExecutedCard);
    }

    #endregion

    public void AddUndo(UndoData undo)
    {
        ++TotalMoveCountInLevel;

        CurrentUndoStack.Push(undo);
        OnUndoStackUpdated.Invoke();
    }

    /// <summary>
    /// Reverts the latest move: restores the ball's previous position, clears its out-of-bounds
    /// state and trails, resets the level and returns the played card to the hand. AddCard ignores
    /// the card if it is already there. An empty stack only plays the invalid-button sound.
    /// </summary>
    public void UndoLastMove()
    {
        if(CurrentUndoStack.Count > 0)
        {
            // undo data
            Ball ball = CurrentLevel.Ball;
            UndoData data = CurrentUndoStack.Pop();
            ball.ForcePosition(data.PrevPosition, true);
            ball.SetOutOfBounds(false);
            ball.ClearActiveTrails();
            CurrentLevel.Reset();
            AddCard(data.Card);

            OnUndoStackUpdated.Invoke();
            OnUndoPerformed.Invoke(data);

            GolfManager.PlaySFX(ESFXType.Undo);
        }
        else
        {
            GolfManager.PlaySFX(ESFXType.ButtonInvalid);
        }
    }

    /// <summary>
    /// These lookups read CurrentLevel.Data whenever a LevelSelectData is assigned, so a level must
    /// be loaded; without the asset they return null.
    /// </summary>
    public LevelData GetPrevLevel()
    {
        LevelData prev = null;
        if(m_LevelSelectData != null)
        {
            prev = m_LevelSelectData.GetPrevLevel(CurrentLevel.Data);
        }

        return prev;
    }

    public LevelData GetNextLevel()
    {
        LevelData next = null;
        if(m_LevelSelectData != null)
        {
            next = m_LevelSelectData.GetNextLevel(CurrentLevel.Data);
        }

        return next;
    }

    public LevelData GetNextBaseLevel()
    {
        LevelData next = null;
        if(m_LevelSelectData != null)
        {
            next = m_LevelSelectData.GetNextBaseLevel(CurrentLevel.Data);
        }

        return next;
    }

    /// <summary>
    /// A null data means the world holding the current level. The result is the world after it in
    /// LevelSelectData.Worlds, or null for the last one.
    /// </summary>
    public WorldData GetNextWorld(WorldData data)
    {
        WorldData next = null;
        if(m_LevelSelectData != null)
        {
            if(data == null)
            {
                data = m_LevelSelectData.GetWorld(CurrentLevel.Data);
            }
            
            next = m_LevelSelectData.GetNextWorld(data);
        }

        return next;
    }

    /// <summary>
    /// Fills the grid in two passes. First, every cell gets a block from the BlockList entry for
    /// its type and is stored in the level. Then SecondInitialization runs on all blocks, so a
    /// block that looks at others during it finds the grid complete. The ball is spawned after the
    /// blocks, and the undo stack and move count start fresh.
    /// </summary>
    private void GenerateLevel(LevelData levelData)
    {
        // parse block data
        BlockData[,] blocksData = ParseLevelData(levelData.Level);
        CurrentLevel = new Level();
        CurrentLevel.Blocks = new ABlock[blocksData.GetLength(0), blocksData.GetLength(1)];
        CurrentLevel.Initialize(levelData);

        for (int r = 0; r < CurrentLevel.YSize; ++r)
        {
            for(int c = 0; c < CurrentLevel.XSize; ++c)
            {
                BlockData data = blocksData[c, r];

                ABlock block = Instantiate(m_BlockList[data.Type], Transform); //spawn block on grid
                block.Initialize(data, CurrentLevel);
                CurrentLevel.SetBlock(block, c, r);
            }
        }

        for (int r = 0; r < CurrentLevel.YSize; ++r)
        {
            for (int c = 0; c < CurrentLevel.XSize; ++c)
            {
                CurrentLevel.Blocks[c, r].SecondInitialization();
            }
        }

        Ball ball = Instantiate(m_BallPrefab, Transform);
        CurrentLevel.SetBall(ball);

        CurrentUndoStack = new Stack<UndoData>();
        TotalMoveCountInLevel = 0;
    }

    /// <summary>
    /// Each semicolon entry becomes a card with the next id, and a missing x or y stays 0: "3,1;2"
    /// gives id 0 at (3,1) and id 1 at (2,0). Every entry must parse as an integer, so an empty
    /// entry throws. The list is replaced, not cleared, so earlier cards raise no removal events.
    /// </summary>
    private void GenerateCards(string cardData)
    {
        LastAddedCardID = 0;
        CurrentCards = new List<Card>();

        // add new ones
        var cards = cardData.Split(COLUMN_DELIMITER);
        for (int i = 0; i < cards.Length; ++i)
        {
            int x = 0;
            int y = 0;

            var cardItem = cards[i].Split(ITEM_DELIMITER);
            if (cardItem.Length > 0)
                x = int.Parse(cardItem[0]);
            if (cardItem.Length > 1)
                y = int.Parse(cardItem[1]);

            Card card = new Card(LastAddedCardID++, x, y);
            AddCard(card);
        }
    }

    //parse block data in level data string
    private BlockData[,] ParseLevelData(string levelData)
    {
        // Blank lines are dropped, so the text needs at least one non-empty line; that first line
        // fixes the column count.
        List<string> rows = levelData.Split(NEW_LINE_DELIMITER)
            .Where(s => !string.IsNullOrEmpty(s)).ToList();

        // Two extra columns hold the void cell added on each side, so a first line of "1;2;3"
        // gives 5 columns.
        int columns = rows[0].Split(COLUMN_DELIMITER).Length + 2; //header and tailer added next to each line

        // The void prefab's position in the block list is the type value written for void cells.
        // Full void cells also carry the Void special-tile value.
        string voidBlockString = m_BlockList.Blocks.IndexOf(m_VoidBlockPrefab).ToString();
        StringBuilder sb = new StringBuilder();
        sb.Append(voidBlockString).Append(ITEM_DELIMITER).Append((int)ESpecialTileType.Void).Append(COLUMN_DELIMITER);
        string rowVoidItem = sb.ToString();
        sb.Remove(0, sb.Length);
        // Builds a full row of void cells, added above and below, so the grid has a void border on
        // all four sides and a 3x2 text grid becomes 5x4.
        for(int c = 0; c < columns; ++c)
        {
            sb.Append(rowVoidItem);
        }
        string rowVoids = sb.ToString();
        rows.Insert(0, rowVoids); // add on top
        rows.Add(rowVoids); // add below

        int rowCount = rows.Count;
        BlockData[,] blocksData = new BlockData[columns, rowCount];

        for (int y = 0; y < rowCount; ++y)
        {
            // Each row gets a left and right void entry holding only the type value.
            List<string> textBlocks = rows[y].Split(COLUMN_DELIMITER).ToList();
            textBlocks.Insert(0, voidBlockString); //add header on left
            textBlocks.Add(voidBlockString); //add tailer on right
            int cols = textBlocks.Count;
            // Entries past the column count are ignored, including the empty one after the void
            // rows' trailing semicolon, so longer rows are cut to the first line's width.
            int max = (cols < columns ? cols : columns);

            for (int x = 0; x < max; ++x)
            {
                var blockText = textBlocks[x];
                var blockData = blockText.Split(ITEM_DELIMITER);
                var data = new BlockData(x, y, blockData);
                blocksData[x, y] = data;
            }
        }

        return blocksData;
    }

    /// <summary>
    /// Uninitializes each block and the ball before destroying them. forceClear uses
    /// DestroyImmediate, so the objects are gone at once rather than at the end of the frame. The
    /// undo stack is emptied but kept.
    /// </summary>
    private void ClearLevel(bool forceClear = false) 
    {
        if(CurrentLevel != null)
        {
            // destroy block
            for (int r = 0; r < CurrentLevel.YSize; ++r)
            {
                for (int c = 0; c < CurrentLevel.XSize; ++c)
                {
                    ABlock block = CurrentLevel.Blocks[c, r];
                    if(block != null)
                    {
                        block.Uninitialize();
                        if (!forceClear)
                        {
                            Destroy(block.gameObject);
                        }
                        else
                        {
                            DestroyImmediate(block.gameObject);
                        }
                    }
                }
            }

            Ball ball = CurrentLevel.Ball;
            if(ball != null)
            {
                ball.Uninitialize();
                if (!forceClear)
                {
                    Destroy(ball.gameObject);
                }
                else
                {
                    DestroyImmediate(ball.gameObject);
                }
            }
        }
        
        CurrentLevel = null;

        if(CurrentUndoStack != null)
        {
            CurrentUndoStack.Clear();
        }
    }
}
