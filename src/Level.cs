/*
 * Runtime grid of blocks indexed as [x, y], along with the level's start block, end block and
 * ball. SetBlock fills cells and records the first start and end blocks it sees, so blocks must be
 * placed before SetBall, which needs a start block. Neighbour lookups turn a diagonal direction
 * into a one-cell step on a single axis and clamp it to the grid.
 */
using LSTools;
using UnityEngine;

public class Level
{
    /// <summary>
    /// Must be allocated before SetBlock or the size properties are used. Null cells are allowed
    /// and are skipped by Reset.
    /// </summary>
    public ABlock[,] Blocks;
    public StartBlock Start;
    public EndBlock End;
    public Ball Ball;
    
    /// <summary>
    /// Dimension 0 is x and dimension 1 is y, matching the Blocks[x, y] indexing.
    /// </summary>
    public int XSize => Blocks.GetLength(0);
    public int YSize => Blocks.GetLength(1);
    
    public LevelData Data { get; private set; }
    public bool IsCompleted { get; private set; }

    #region Methods
    
    public void Initialize(LevelData data)
    {
        Data = data;
    }

    public void Reset()
    {
        for (int y = 0; y < YSize; y++)
        {
            for (int x = 0; x < XSize; x++)
            {
                ABlock block = Blocks[x, y];
                if (block != null)
                {
                    block.Reset();
                }
            }
        }
    }

    public void SetCompleted(bool set)
    {
        IsCompleted = set;
    }

    public void SetBlock(ABlock block, int x, int y)
    {
        Blocks[x, y] = block;
        // The first StartBlock and EndBlock placed are kept. Later ones are stored in the grid but
        // never replace these references.
        if (Start == null)
        {
            StartBlock start = block as StartBlock;
            if (start != null)
            {
                Start = start;
            }
        }
        if (End == null)
        {
            EndBlock end = block as EndBlock;
            if (end != null)
            {
                End = end;
            }
        }
    }

    public void SetBall(Ball ball)
    {
        // Without a start block the ball is neither stored nor initialized.
        if (Start != null)
        {
            Ball = ball;
            Ball.Initialize(Start);
        }
    }

    public bool ValidateBlockCoords(int x, int y)
    {
        return x >= 0 && y >= 0 && x < XSize && y < YSize;
    }

    public static APair<int, int> GetOffsetInDirection(ABlock current, EDirection dir)
    {
        int x = 0;
        int y = 0;
        
        // NW steps -1 in x, NE steps -1 in y, SE steps +1 in x and SW steps +1 in y. Any other
        // value gives (0, 0).
        switch (dir)
        {
            case EDirection.NW:
            {
                x = -1;
                break;
            }
            case EDirection.NE:
            {
                y = -1;
                break;
            }
            case EDirection.SE:
            {
                x = 1;
                break;
            }
            case EDirection.SW:
            {
                y = 1;
                break;
            }
        }

        return new APair<int, int>(x, y);
    }

    public ABlock GetBlockInDirection(ABlock current, EDirection dir)
    {
        APair<int, int> offset = GetOffsetInDirection(current, dir);

        // Clamping keeps the index inside the grid. A block at X=0 asked for NW gets its own cell
        // back instead of an out-of-range index, and the cell may be null.
        int x = Mathf.Clamp(current.X + offset.First, 0, Blocks.GetLength(0) - 1);
        int y = Mathf.Clamp(current.Y + offset.Second, 0, Blocks.GetLength(1) - 1);

        return Blocks[x, y];
    }

    #endregion Methods
}
