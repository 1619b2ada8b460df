/*
 * Defines a level grid cell: BlockData holds its parsed coordinates, type, elevation, direction
 * and extra value, and ABlock is the scene component built from it. Initialize stores the data and
 * level, picks a palette, places and rotates the block and spawns its optional mesh.
 * SecondInitialization then starts renderers, which may read neighbor blocks. During play, Enter
 * and Exit queue move actions on the Ball and apply slope rules, and subclasses add behavior
 * through the Handle hooks. The remaining methods turn elevation and slope into world positions
 * for the ball and decide which elevation steps can be crossed.
 */
using System.Collections.Generic;

using UnityEngine;

#pragma warning disable 0649

public struct BlockData
{
    private const int ELEVATION_DEFAULT = 0;
    private const int ADDITIONAL_DEFAULT = 0;

    public BlockData(int x, int y, int type, int elevation, EDirection direction, int additional = ADDITIONAL_DEFAULT)
    {
        X = x;
        Y = y;
        Type = type;
        Elevation = elevation;
        Direction = direction;
        Additional = additional;
    }

    /// <summary>
    /// Builds block data from split text fields in the order type, elevation, direction,
    /// additional. Missing trailing fields fall back to type -1, the default elevation and
    /// additional values, and NW. For example {"3","2","SE"} gives Type 3, Elevation 2, Direction
    /// SE and Additional 0. A malformed number or an unknown direction name makes the parse calls
    /// throw.
    /// </summary>
    public BlockData(int x, int y, string[] data)
    {
        X = x;
        Y = y;
        Type = data.Length > 0 ? int.Parse(data[0]) : -1;
        Elevation = data.Length > 1 ? int.Parse(data[1]) : ELEVATION_DEFAULT;
        Direction = data.Length > 2 ? (EDirection)System.Enum.Parse(typeof(EDirection), data[2]) : EDirection.NW;
        Additional = data.Length > 3 ? int.Parse(data[3]) : ADDITIONAL_DEFAULT;
    }

    public int X;
    public int Y;

    // This will remain as an integer as legacy blocks will use this.
    public int Type;
    public int Elevation;
    public EDirection Direction;

    // This will be used to store more complex data within a block.
    public int Additional;
}

public abstract class ABlock : LSTools.CachedMonoBehaviour
{
    public const float BLOCK_SIZE = 1.0f;
    public const float BLOCK_ELEVATION = 0.5f;
    public const float BLOCK_HALF_SIZE = ABlock.BLOCK_SIZE * 0.5f;
    public const float BLOCK_ELEVATION_SORTING_MOD = 2f;

    public const float BALL_BASE_OFFSET = 0.1f;
    public const float BALL_ROLL_POS = 0.0f;
    public const float BALL_AIR_POS = ABlock.BALL_ELEVATION_UNIT;
    public const int BALL_AIR_EXTRA_ELEVATION = 3;

    private const float BALL_ELEVATION_UNIT = ABlock.BLOCK_ELEVATION;

    /// <summary>
    /// Optional prefab. When set, Initialize spawns one instance under the block and
    /// SecondInitialization initializes its renderers.
    /// </summary>
    [SerializeField] private BlockMesh m_BlockMeshPrefab = null;

    [SerializeField] private List<ABlockRenderer> m_Renderers = new List<ABlockRenderer>();
    /// <summary>
    /// Added to Data.Elevation only for drawing and ball placement; CheckElevationDifference still
    /// compares the raw Data.Elevation.
    /// </summary>
    [SerializeField] private int m_VisualElevationOffset = 0;
    [SerializeField] private bool m_IsSloped = false;

    [SerializeField] private EBlockTerrainType m_TerrainType = EBlockTerrainType.Grass;
    [SerializeField] private TerrainTypePaletteData m_DefaultPaletteData = null;
    /// <summary>
    /// Filled from the level's world palette in Initialize. PaletteData prefers it whenever it is
    /// non-null, so when the palette yields null for this terrain type the default is used.
    /// </summary>
    [System.NonSerialized] private TerrainTypePaletteData m_OverridePaletteData = null;

    [Header("Editor")]
    [SerializeField] private Sprite m_EditorSprite = null;

    public bool IsSloped
    {
        get { return m_IsSloped; }
    }

    public BlockData Data { get; private set; }
    public int X { get { return Data.X; } }
    public int Y { get { return Data.Y; } }

    public EBlockTerrainType TerrainType { get { return m_TerrainType; } }

    public TerrainTypePaletteData PaletteData
    {
        get { return m_OverridePaletteData != null ? m_OverridePaletteData : m_DefaultPaletteData; }
    }

    public Sprite EditorSprite { get { return m_EditorSprite; } }

    [System.NonSerialized] private BlockMesh m_BlockMesh;

    public Level Level { get; private set; }

    /// <summary>
    /// Per-block behavior flags with default answers that subclasses override; BrokenIceBlock, for
    /// example, sets AvoidBounceWhenLanding.
    /// </summary>
    public virtual bool CanBeSafe { get { return true; } }
    public virtual bool IsHole { get { return false; } }
    public virtual bool AvoidBounceWhenLanding { get { return false; } }

    /// <summary>
    /// Must run before other members are used, since position, palette and neighbor queries all
    /// read Data and Level.
    /// </summary>
    public void Initialize(BlockData data, Level level)
    {
        Data = data;
        Level = level;

        WorldPaletteData palette = Level.Data.GetPalette();
        if (palette != null)
            m_OverridePaletteData = palette.GetTerrainPalette(m_TerrainType);

        // Centers the grid on the parent. With XSize 5 the offset is -2, so X 0..4 maps to x
        // -2..2. Y grows toward negative z, so with YSize 5, Y 0 sits at z 2 and Y 4 at z -2.
        float xOffset = -(level.XSize - 1.0f) / 2;
        float zOffset = (level.YSize - 1.0f) / 2;

        float xPos = xOffset + X * ABlock.BLOCK_SIZE;
        // Height is the visual elevation times 0.5; for example, Elevation 3 with a visual offset
        // of 1 gives y 2.0.
        float yPos = GetElevationOffset();
        float zPos = zOffset - ABlock.BLOCK_SIZE * Y;

        Transform.localPosition = new Vector3(xPos, yPos, zPos);

        // Each step of the direction enum turns the block another 90 degrees around the vertical
        // axis.
        Transform.localRotation = Quaternion.Euler(0.0f, 90.0f * (int)Data.Direction, 0.0f);

        if (m_BlockMeshPrefab != null)
        {
            m_BlockMesh = Instantiate(m_BlockMeshPrefab, Transform);
            m_BlockMesh.transform.position = Transform.position;
        }

        // The subclass hook runs last, so overrides see Data, Level, the palette, the transform
        // and the mesh already set.
        HandleInitialization();
    }

    protected virtual void HandleInitialization()
    {

    }

    /// <summary>
    /// Renderers start here rather than in Initialize. Outline renderers read their neighbors'
    /// Data, which is only set once those neighbors have run their own Initialize, so calling this
    /// after every block is initialized lets those lookups see complete data.
    /// </summary>
    public void SecondInitialization()
    {
        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            ABlockRenderer renderer = m_Renderers[i];
            if (renderer != null)
                renderer.Initialize(this);
        }

        if (m_BlockMesh != null)
            m_BlockMesh.Initialize(this, Level);

        HandleSecondInitialization();
    }

    protected virtual void HandleSecondInitialization()
    {
    }

    public void Uninitialize()
    {
        if (m_BlockMesh != null)
        {
            UninitializeVisuals();

            Destroy(m_BlockMesh);
        }
    }

    private void UninitializeVisuals()
    {
        if (m_BlockMesh != null)
            m_BlockMesh.Uninitialize();

        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            ABlockRenderer renderer = m_Renderers[i];
            if (renderer != null)
                renderer.Uninitialize();
        }
    }

    /// <summary>
    /// Makes this block the ball's logic block and spends one move before the subclass-specific
    /// entry handling, so HandleEnter overrides see the updated ball state.
    /// </summary>
    public void Enter(Ball ball)
    {
        ball.CurrentLogicBlock = this;
        ball.ConsumeMove();

        HandleEnter(ball);
    }

    protected virtual void HandleEnter(Ball ball)
    {
        ball.AddAction(new EnterMoveAction(this, ball));

        if (m_IsSloped)
        {
            // If not rolling or in the air start rolling and change the direction
            // But when landing always change the direction.
            if (ball.Air <= 0 && (ball.Roll <= 0 || ball.Direction != Data.Direction) || ball.IsLanding)
            {
                // Because && binds tighter than ||, landing alone triggers this turn; otherwise
                // the ball must be grounded and either still or heading in a direction other than
                // the slope's. Example: a grounded ball with Roll 0 entering a slope whose
                // Direction is NE is turned to the reverse of NE and given Roll 1.
                ball.Direction = Data.Direction.GetReverseDirection();
                // A ball that is already rolling keeps its Roll count; only a non-rolling ball
                // gains one roll step.
                if (ball.Roll <= 0)
                    ball.Roll++;
            }
        }
    }

    public void Exit(Ball ball)
    {
        HandleExit(ball);
    }

    protected virtual void HandleExit(Ball ball)
    {
        ball.AddAction(new ExitMoveAction(this, ball));
    }

    public void Reset()
    {
        HandleReset();
    }

    protected virtual void HandleReset()
    {
    }

    /// <summary>
    /// Example: Elevation 3 plus a visual offset of 1 gives 4, which becomes a height of 2.0 and a
    /// sorting offset of 4.0 in the two methods below.
    /// </summary>
    public int GetVisualElevation()
    {
        return Data.Elevation + m_VisualElevationOffset;
    }

    public float GetElevationOffset()
    {
        return GetVisualElevation() * ABlock.BLOCK_ELEVATION;
    }

    public float GetElevationSortingOffset()
    {
        return GetElevationOffset() * ABlock.BLOCK_ELEVATION_SORTING_MOD;
    }

    /// <summary>
    /// Gets the position the ball is at it's root for when it's at the mid position of the block.
    /// (This will store the position the ball is at when it's in the middle.)
    /// </summary>
    public Vector3 GetBallRootMidPosition()
    {
        // The ball rests 0.1 above the block's world origin. A sloped block lowers it by another
        // 0.25, leaving it 0.15 below the origin.
        Vector3 ret = Transform.position;
        ret.y += ABlock.BALL_BASE_OFFSET;

        // For some reason need to drop the position in game in order to not lose the ball.
        if (m_IsSloped)
        {
            ret.y -= ABlock.BALL_ELEVATION_UNIT / 2;
        }

        return ret;
    }

    public Vector3 GetBallRootCornerPosition(EDirection dir)
    {
        Vector3 ret = Transform.position;

        // Offsets
        Vector3 offset = Vector3.zero;
        // Edge offsets follow world axes and are not rotated with the block: NW is -x, NE is +z,
        // SE is +x and SW is -z, each scaled to half a block (0.5).
        switch (dir)
        {
            case EDirection.NW: offset = new Vector3(-1.0f, 0.0f, 0.0f); break;
            case EDirection.NE: offset = new Vector3(0.0f, 0.0f, 1.0f); break;
            case EDirection.SE: offset = new Vector3(1.0f, 0.0f, 0.0f); break;
            case EDirection.SW: offset = new Vector3(0.0f, 0.0f, -1.0f); break;
        }
        offset *= ABlock.BLOCK_HALF_SIZE;
        ret += offset;
        ret.y += ABlock.BALL_BASE_OFFSET;

        // On a slope, the edge opposite the slope's Direction drops a full elevation step (0.5),
        // the two side edges drop half a step (0.25), and the edge in the slope's Direction stays
        // level. Example: with slope Direction NE, corner SW gives y = 0.1 - 0.5 = -0.4 relative
        // to the origin.
        if (m_IsSloped)
        {
            if (dir.GetReverseDirection() == Data.Direction)
                ret.y -= ABlock.BLOCK_ELEVATION;
            else if (dir != Data.Direction)
                ret.y -= ABlock.BALL_ELEVATION_UNIT / 2;
        }

        return ret;
    }

    /// <summary>
    /// Returns a height relative to this block. It is 0 when rolling. In the air it is 0.5 plus the
    /// height of the ball's current visual block minus this block's height. Example: a visual block
    /// at visual elevation 4 (2.0) over this block at 2 (1.0) gives 0.5 + 2.0 - 1.0 = 1.5. Reads
    /// Level.Ball, so Level must be set.
    /// </summary>
    public float GetBallVisualElevation(bool isAir = false)
    {
        float elevation = isAir ? ABlock.BALL_AIR_POS : ABlock.BALL_ROLL_POS;

        if (isAir)
        {
            elevation += this.Level.Ball.CurrentVisualBlock.GetVisualElevation() * ABlock.BLOCK_ELEVATION;
            elevation -= GetElevationOffset();
        }

        return elevation;
    }

    public ABlock GetNeighborBlock(EDirection dir)
    {
        return Level.GetBlockInDirection(this, dir);
    }

    /// <summary>
    /// Returns true whenever the other block is at equal or higher Data.Elevation. When it is
    /// lower, this returns true only for a slope exactly one step above whose Direction matches the
    /// given direction. Example: a slope at 3 facing SE passes to a block at 2 toward SE, but fails
    /// to a block at 1.
    /// </summary>
    public virtual bool CheckElevationDifference(ABlock block, EDirection direction)
    {
        if (Data.Elevation > block.Data.Elevation)
        {
            // Handle special case for sloped blocks at the higher elevation.
            if (m_IsSloped)
            {
                if (Data.Elevation - block.Data.Elevation == 1 && Data.Direction == direction)
                    return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Data.Additional selects the color from this block's active palette.
    /// </summary>
    public Color GetAdditionalColor() { return PaletteData.GetAdditionalColor(Data.Additional); }
}

#pragma warning restore 0649
