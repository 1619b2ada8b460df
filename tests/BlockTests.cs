using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Boots the example's game scene with a level made in the test (no border: the level manager adds the void one, so
/// text cell (c, r) is block (c + 1, r + 1)) and plays shots with the keys a player uses.
/// </summary>
public abstract class GameScene : Harness
{
    protected static LevelManager LevelMgr => GolfManager.Instance.Game.LevelMgr;

    /// <summary>A fresh engine with the game scene loaded (a new save folder per test).</summary>
    protected void Boot()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Save;
        Data.Create();
        Engine.RegisterScene("game", Scenes.Game);
        SceneManager.LoadScene("game");
        Engine.Frame();
    }

    /// <summary>Loads the level through the game flow, as a level button does.</summary>
    protected void Load(string level, string cards)
    {
        Boot();
        LevelData data = ScriptableObject.CreateInstance<LevelData>();
        data.name = "TestLevel";
        data.Level = level;
        data.Cards = cards;
        GolfManager.Instance.Game.Flow.LoadLevel(data, false, false);
        Engine.Run(0.5f);
    }

    /// <summary>Each aim (NW, NE, SE, SW) is one shot of the first sorted card, played until the ball rests.</summary>
    protected Level Play(string level, string cards, string aims)
    {
        Load(level, cards);
        foreach (string aim in aims.Split(' '))
        {
            Engine.PressButton(aim == "NW" ? "act_Up" : aim == "NE" ? "act_Right" : aim == "SE" ? "act_Down" : "act_Left");
            Engine.Frame();
            Engine.PressButton("act_A");
            Engine.Frame();
            Engine.Run(3f);
        }
        return LevelMgr.CurrentLevel;
    }
}

public class BlockTests : GameScene
{
    void AssertBall(Level level, int x, int y, bool outOfBounds)
    {
        Assert.Equal((x, y), (level.Ball.CurrentLogicBlock.X, level.Ball.CurrentLogicBlock.Y));
        Assert.Equal(outOfBounds, level.Ball.IsOutOfBounds);
    }

    [Theory]
    [InlineData("1;0;0,1;0", "0,3", 1)]   // a higher block is a wall: the ball bounces back
    [InlineData("1,1;0;0;0", "0,3", 4)]   // rolling down to a lower block goes on
    [InlineData("1;0,2;0", "2,0", 3)]     // a flying ball passes over a higher block
    public void ElevationDifferencesMakeWalls(string map, string cards, int x)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("1;0;14,1,SE;4;0;0", "0,4", 5)] // two or more roll onto the ramp: thrown over the water
    [InlineData("1;14,1,SE;0,1", "0,1", 1)]     // stopping on the slope rolls back down
    [InlineData("1;14,1,SE;0,1", "1,1", 1)]     // landing on the slope always turns downhill
    public void RampsThrowAndSlopesRollDown(string map, string cards, int x)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("1;7;0;0;0", "0,1", 3)]   // stopping on ice slides one more tile
    [InlineData("1;0;7;0;0", "2,0", 4)]   // landing on it too
    [InlineData("1;7;0;0;0", "0,3", 4)]   // a ball still rolling gets no extra tile
    [InlineData("1;7;0,1", "0,2", 2)]     // nor one just bounced off a wall
    public void IceSlidesAStoppingBallOneTile(string map, string cards, int x)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("1;0;8;0", "2,0", 3, true)]   // landing breaks it: the ball is lost there
    [InlineData("1;8;0;0", "0,1", 3, false)]  // rolling onto it, it is ice
    public void BrokenIceBreaksUnderALandingBall(string map, string cards, int x, bool lost)
    {
        Level level = Play(map, cards, "SE");
        AssertBall(level, x, 1, lost);
        Assert.Equal(lost, ((BrokenIceBlock)level.Blocks[lost ? x : 2, 1]).IsBroken);
    }

    [Theory]
    [InlineData("1;0;5;0;0", "0,4", "SE", 3)]      // rolling onto sand stops the roll
    [InlineData("1;0;5;0;0", "2,2", "SE", 3)]      // landing on it with roll left too
    [InlineData("1;5;0;0;0", "0,1;2,0", "SE SE", 4)] // an air card leaves it
    public void SandStopsAllRoll(string map, string cards, string aims, int x)
    {
        AssertBall(Play(map, cards, aims), x, 1, false);
    }

    [Theory]
    [InlineData("1;6;0", "0,2", 3, false)] // a rolling ball passes
    [InlineData("1;6;0", "0,1", 2, true)]  // one stopping on it is swallowed
    public void QuicksandSwallowsAStoppedBall(string map, string cards, int x, bool lost)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, lost);
    }

    [Theory]
    [InlineData("1;4;0", "2,0", 3)]     // a flying ball passes
    [InlineData("1;0;4;0", "0,2", 2)]   // a rolling one goes back to the last safe tile
    [InlineData("1;0;4;0", "2,0", 1)]   // a landing one too: the tile it flew from
    public void WaterSendsTheBallBackToTheLastSafeTile(string map, string cards, int x)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("1;0", "0,3")]    // rolling off the level into its void border
    [InlineData("1;3,2", "0,1")]  // a raised void is no wall
    public void VoidLosesTheMoveAndTheCard(string map, string cards)
    {
        Level level = Play(map, cards + ";9,9", "SE");
        AssertBall(level, 1, 1, true);
        Assert.Single(LevelMgr.CurrentCards);
    }

    [Theory]
    [InlineData("1;12;0", "2,0", 3, false)]   // a flying ball passes
    [InlineData("1;0;12;0", "0,3", 1, true)]  // a rolling one falls: back to the move's start
    [InlineData("1;0;12;0", "2,0", 1, true)]  // a landing one too
    [InlineData("1;12,1", "0,1", 1, true)]    // a raised hole is no wall
    public void HolesSwallowGroundedBalls(string map, string cards, int x, bool lost)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, lost);
    }

    [Theory]
    [InlineData("0,3", 4)]  // rolling across portals
    [InlineData("1,0", 6)]  // landing: out of the portal with the same additional value
    [InlineData("1,1", 7)]  // then the roll left goes on from there
    public void PortalsTeleportALandingOrStoppingBall(string cards, int x)
    {
        AssertBall(Play("1;13,0,NW,1;13,0,NW,2;0;13,0,NW,2;13,0,NW,1;0", cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("1;15;4;0;0", "0,3", 4)]   // rolling onto it: launched, over the water
    [InlineData("1;15;0", "0,1", 2)]       // stopping on it: a bounce in place
    [InlineData("1;15;0;4;0", "0,3", 2)]   // launched into water: back on the spring
    [InlineData("1;15;4;0", "2,1", 1)]     // flying onto it: no launch
    public void SpringsTurnRollIntoAir(string map, string cards, int x)
    {
        AssertBall(Play(map, cards, "SE"), x, 1, false);
    }

    [Theory]
    [InlineData("0,1", 2, 1)]  // a stopped ball is carried one tile in the belt's direction
    [InlineData("0,2", 3, 2)]  // a rolling one crosses
    public void ConveyorsCarryAStoppedBall(string cards, int x, int y)
    {
        AssertBall(Play("0;0;0\n1;9,0,NE;0\n0;0;0", cards, "SE"), x, y, false);
    }

    [Theory]
    [InlineData("1;10,0,NE;0", "0,2", 2, 3)]   // a rolling ball is turned when leaving the tile
    [InlineData("0;1;10,0,NW", "0,2", 1, 2)]   // the wall's back side bounces it
    [InlineData("1;10,0,NE;0", "2,0", 3, 2)]   // a flying ball passes
    [InlineData("1;11,0,NE;0", "0,1", 2, 3)]   // diagonal ice: a stopping ball slides and is turned
    public void DiagonalsTurnRollingBalls(string middle, string cards, int x, int y)
    {
        AssertBall(Play("0;0;0\n" + middle + "\n0;0;0\n0;0;0", cards, "SE"), x, y, false);
    }

    [Theory]
    [InlineData("1;0;2", "0,2", 3, true)]   // stopping on the cup sinks the ball
    [InlineData("1;0;2;0;0", "2,2", 3, true)] // landing on it too, even with roll left
    [InlineData("1;2;0", "0,2", 3, false)]  // a rolling ball rolls over it
    [InlineData("1;2;0", "2,0", 3, false)]  // a flying one passes
    [InlineData("1;2;4", "0,2", 1, false)]  // the cup is never the safe tile a ball goes back to
    public void TheEndBlockCompletesTheLevel(string map, string cards, int x, bool completed)
    {
        Level level = Play(map, cards + ";9,9", "SE");
        AssertBall(level, x, 1, completed);
        Assert.Equal(completed, level.IsCompleted);
        Assert.Equal(completed ? 0 : 1, LevelMgr.CurrentCards.Count);
    }
}
