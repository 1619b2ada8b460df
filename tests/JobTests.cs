/*
 * Plays the program end to end through Harness.Play, using scripted input commands. Each test then
 * inspects the printed "[scene]", "[sfx]", "[achievement]" and dump lines, as well as the
 * GolfManager state that is still live after the run. Each Play starts a fresh engine but keeps
 * the test's save folder, so several Play calls in one test stand for successive launches of the
 * game. The static accessors read that leftover state, which stays valid until the next Play or
 * Dispose resets the engine. The solve strings chain together so that a whole world can be played
 * in a single launch.
 */
using System.IO;
using System.Linq;
using LSTools;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// One test a job, played through the start as a player types it (solutions from README).
/// </summary>
public class JobTests : Harness
{
    /// <summary>1-1: card 0,1 to SE.</summary>
    const string Shot = "wait 1; press act_Down; press act_A; wait 2";
    /// <summary>
    /// Finishes level 1-1 by adding one more shot to Shot; the victory test checks that this leads
    /// on to Meadow2.
    /// </summary>
    const string Solve11 = Shot + "; press act_Down; press act_A; wait 4";
    /// <summary>
    /// Like Solve13, this string has no leading wait, so it only works after a solve that ends by
    /// waiting for the next level to load.
    /// </summary>
    const string Solve12 = "press act_RB; press act_Down; press act_A; wait 3; press act_Right; press act_A; wait 4";
    const string Solve13 = "press act_Down; press act_A; wait 2; press act_Down; press act_A; wait 5";
    /// <summary>
    /// Joined with "; ", which Play turns into new lines, so the whole world is played in one
    /// launch.
    /// </summary>
    const string SolveWorld1 = Solve11 + "; " + Solve12 + "; " + Solve13;

    static GolfManager Golf => GolfManager.Instance;
    static LevelManager LevelMgr => Golf.Game.LevelMgr;
    /// <summary>
    /// The cards are sorted so the assertions do not depend on hand order, for example "0,1 0,3".
    /// </summary>
    static string Cards => string.Join(" ", LevelMgr.CurrentCards.Select(card => card.ToString()).OrderBy(card => card));
    static string LevelName => LevelMgr.CurrentLevel.Data.name;
    static ABlock BallBlock => LevelMgr.CurrentLevel.Ball.CurrentLogicBlock;
    /// <summary>
    /// Casts the game flow's current state to AState to reach its nested machine, whose id is the
    /// play sub-state.
    /// </summary>
    static int PlayState => ((AState)Golf.Game.Flow.FSM.GetCurrentState()).FSM.CurrentStateId;
    static int MenuState => Golf.Menu.Flow.FSM.CurrentStateId;
    /// <summary>
    /// Keeps only lines that start with "[scene] " and strips that 8-character prefix; for example,
    /// "[scene] init" becomes "init".
    /// </summary>
    static string Scenes(string output) =>
        string.Join(" ", output.Split('\n').Where(line => line.StartsWith("[scene] ")).Select(line => line.Substring(8)));
    /// <summary>
    /// Reads the raw save file from this test's folder.
    /// </summary>
    string SaveText => File.ReadAllText(Path.Combine(Save, SaveManager.SAVE_FILE_NAME));

    [Fact]
    public void FirstRunOpensTheStartupLevelAndTheSecondTheLevelSelect()
    {
        // The first launch has an empty save folder.
        string first = Play("wait 1; dump TutorialPanel");
        Assert.Equal("init game", Scenes(first));
        Assert.Contains("TutorialWindow(Clone)", first);
        Assert.Equal(Data.Startup, LevelMgr.CurrentLevel.Data);

        // The second launch reuses the same save folder as the first.
        string second = Play("wait 2");
        Assert.Equal("init menu", Scenes(second));
        Assert.Equal((int)EGameStateID.MenuLevelSelect, MenuState);
    }

    [Fact]
    public void LevelSelectShowsProgressRefusesALockedLevelAndOpensAnOpenOne()
    {
        // Completes 1-1 so that the later launches see progress in the save.
        Play(Solve11);
        // With the keys, a world with too few levels for the selected slot keeps the selection.
        Play("wait 2; select 1-4; press act_RB; wait 1");
        Assert.Equal("MeadowBonus", Golf.Menu.UI.LevelSelectPanel.SelectedLevelButton.Level.name);
        // Scrolls to the next world to dump its name, scrolls back, then clicks a locked level
        // (which should play ButtonInvalid) and an open one (which should load Meadow2).
        string output = Play("wait 2; dump LevelSelectPanel; scroll -1; wait 1; dump WorldName; scroll 1; wait 1; " +
            "click 1-3; wait 2; click 1-2; wait 3");
        Assert.Contains("Text \"1/6\"", output);
        Assert.Contains("Label \"1-1 (completed)\"", output);
        Assert.Contains("Label \"1-2 (open)\"", output);
        Assert.Contains("Label \"1-3 (locked)\"", output);
        Assert.Contains("WorldName \"Hills\"", output);
        Assert.Contains("[sfx] ButtonInvalid", output);
        Assert.Equal("init menu game", Scenes(output));
        Assert.Equal("Meadow2", LevelName);
    }

    [Fact]
    public void AShotLaunchesTheChosenCardInTheAimedDirectionAndSpendsIt()
    {
        // Adding act_RB before the shot changes which card is played: the ball ends three blocks
        // east of the start, and only "0,1" is left in the hand.
        string output = Play("wait 1; press act_RB; press act_Down; press act_A; wait 2");
        Assert.Contains("[sfx] CardClick\n[sfx] BallRollHit\n[sfx] CardRemove", output);
        Assert.Equal("0,1", Cards);
        Assert.Equal(LevelMgr.CurrentLevel.Start.X + 3, BallBlock.X);
        Assert.Equal(LevelMgr.CurrentLevel.Start.Y, BallBlock.Y);
        // One shot pushes exactly one undo entry.
        Assert.Single(LevelMgr.CurrentUndoStack);
    }

    [Fact]
    public void UndoPutsTheBallAndTheCardBack()
    {
        string output = Play(Shot + "; press act_B; wait 2");
        Assert.Contains("[sfx] Undo", output);
        Assert.Equal("0,1 0,3", Cards);
        Assert.Same(LevelMgr.CurrentLevel.Start, BallBlock);
        Assert.Empty(LevelMgr.CurrentUndoStack);
    }

    [Fact]
    public void RestartReloadsTheLevel()
    {
        string output = Play(Shot + "; press act_Y; wait 3");
        Assert.Contains("[sfx] Restart", output);
        Assert.Equal("0,1 0,3", Cards);
        Assert.Same(LevelMgr.CurrentLevel.Start, BallBlock);
        Assert.Equal((int)EGameStateID.PlaySelect, PlayState);
    }

    [Fact]
    public void AFallForcesAnUndoBeforeTheNextShot()
    {
        // After the fall, the RB+A shot is refused (only one CardClick is printed) until act_B
        // undoes the fall.
        string output = Play("wait 1; press act_Up; press act_A; wait 3; dump UndoHint; press act_RB; press act_A; wait 2; press act_B; wait 2");
        Assert.Contains("[sfx] BallFallAbyss", output);
        Assert.Contains("UndoHint \"Undo to try again\"", output);
        Assert.Single(output.Split('\n'), line => line == "[sfx] CardClick");
        Assert.Contains("[sfx] Undo", output);
        Assert.Equal((int)EGameStateID.PlaySelect, PlayState);
        Assert.Equal("0,1 0,3", Cards);
        Assert.Same(LevelMgr.CurrentLevel.Start, BallBlock);
    }

    [Fact]
    public void VictoryWritesTheSaveAndLoadsTheNextLevel()
    {
        string output = Play(Solve11);
        Assert.Contains("[sfx] EndEnter", output);
        // Checks the text of the save file directly, not only the in-memory save.
        Assert.Contains("\"level_Meadow1\":2", SaveText);
        Assert.True(Golf.Save.IsLevelCompleted(Data.Startup));
        Assert.Equal("Meadow2", LevelName);
    }

    [Theory]
    [InlineData("1-4", "MeadowBonus")]
    [InlineData("NextWorldButton", "Hills1")]
    public void TheVictoryPanelOpensTheBonusLevelOrTheNextWorld(string button, string level)
    {
        // Runs once for each victory-panel button after world 1 is finished; the dump proves that
        // NextWorldButton is shown.
        string output = Play(SolveWorld1 + "; dump VictoryPanel; click " + button + "; wait 4");
        Assert.Contains("[achievement] ACHIEVEMENT_ID_W1END", output);
        Assert.Contains("NextWorldButton [button]", output);
        Assert.Equal(level, LevelName);
    }

    [Fact]
    public void TheVictoryPanelReturnsToLevelSelect()
    {
        string output = Play(SolveWorld1 + "; click LevelSelectButton; wait 4");
        Assert.Equal("init game menu", Scenes(output));
        Assert.Equal((int)EGameStateID.MenuLevelSelect, MenuState);
        // After finishing 1-3, the level select targets Meadow3.
        Assert.Equal("Meadow3", Golf.Menu.Flow.TargetLevel.name);
    }

    [Fact]
    public void AFinishedWorldsAchievementIsListedInTheMenu()
    {
        string output = Play(SolveWorld1 + "; click LevelSelectButton; wait 4; press act_Select; wait 1");
        Assert.Contains("[achievement] ACHIEVEMENT_ID_W1END", output);
        // Splitting on the menu scene line checks that the achievement is listed after the menu
        // loads, and not only in the unlock line printed during play.
        Assert.Contains("[achievements] ACHIEVEMENT_ID_W1END", output.Split("[scene] menu")[1]);
    }

    [Fact]
    public void TheLastWorldsVictoryPanelOpensTheCredits()
    {
        string output = Play(SolveWorld1 + "; click NextWorldButton; wait 3; " +
            "press act_RB; press act_Down; press act_A; wait 5; press act_RB; press act_Down; press act_A; wait 6; " +
            "dump VictoryPanel; click CreditsButton; wait 3");
        Assert.Contains("[achievement] ACHIEVEMENT_ID_W2END", output);
        // Only the text after the W2END unlock is searched, so the victory panel that follows must
        // have no NextWorldButton.
        Assert.DoesNotContain("NextWorldButton", output.Split("ACHIEVEMENT_ID_W2END")[1]);
        Assert.Equal("init game credits", Scenes(output));
    }

    [Fact]
    public void BackLeavesTheLevelForTheLevelSelect()
    {
        string output = Play("wait 1; click BackViewButton; wait 4");
        Assert.Equal("init game menu", Scenes(output));
        Assert.Equal((int)EGameStateID.MenuLevelSelect, MenuState);
        // Going back from the startup level leaves the level select targeting that level.
        Assert.Equal(Data.Startup, Golf.Menu.Flow.TargetLevel);
    }

    [Fact]
    public void OptionsAreKeptAfterARestart()
    {
        // The first launch only gets past the startup level, so that later launches open the menu.
        Play("wait 1");
        // The options are changed in one launch and checked in the next, which shows they were
        // persisted.
        Play("wait 2; click Options; wait 1; click MusicButton; click SFXButton; click ReduceMotionButton; click PullControlsButton; wait 1");
        string output = Play("wait 2; click Options; wait 1; dump OptionsPanel");
        Assert.Contains("MusicValue \"60\"", output);
        Assert.Contains("SFXValue \"60\"", output);
        Assert.Contains("ReduceMotionValue \"On\"", output);
        Assert.Contains("PullControlsValue \"On\"", output);
        Assert.True(Golf.Options.PullControls);
    }

    [Fact]
    public void ClearSaveKeepsTheSaveOnNoAndEmptiesAndReloadsOnYes()
    {
        // Ends with "; " so that the follow-up commands can be appended directly.
        const string Ask = "wait 2; click Options; wait 1; click ClearSaveButton; wait 1; ";
        Play(Solve11);
        Play(Ask + "click NoButton; wait 1");
        Assert.True(Golf.Save.IsLevelCompleted(Data.Startup));
        Assert.Equal((int)EGameStateID.MenuOptions, MenuState);

        // act_Settings closes the dialog, so the dump is expected to fail; Yes then empties the
        // save to "{}" and loads the menu scene again.
        string output = Play(Ask + "press act_Settings; wait 1; dump ClearSavePanel; click Options; wait 1; " +
            "click ClearSaveButton; wait 1; click YesButton; wait 3; dump 1-1");
        Assert.Contains("error: dump ClearSavePanel", output);
        Assert.Equal("init menu menu", Scenes(output));
        Assert.Contains("Label \"1-1 (open)\"", output);
        Assert.Equal("{}", SaveText);
        Assert.False(Golf.Save.IsLevelCompleted(Data.Startup));
    }

    [Fact]
    public void OtherGamesOpensAndCloses()
    {
        Play("wait 1");
        string output = Play("wait 2; click Games; wait 1; dump OtherGamesPanel; click CloseButton; wait 1");
        Assert.Contains("CloseButton [button]", output);
        Assert.False(Golf.Menu.UI.CurrentPanel.OtherGamesPanel.IsVisible);
        Assert.Equal((int)EGameStateID.MenuLevelSelect, MenuState);
    }

    [Fact]
    public void QuitReturnsOnNoAndEndsOnYes()
    {
        Play("wait 1");
        string no = Play("wait 2; click Quit; wait 1; click NoButton; wait 1");
        Assert.DoesNotContain("[quit]", no);
        Assert.Equal((int)EGameStateID.MenuLevelSelect, MenuState);

        // The output must end with "[quit]\n", so the trailing dump prints nothing after the quit.
        string yes = Play("wait 2; click Quit; wait 1; click YesButton; wait 1; dump MenuUI");
        Assert.EndsWith("[quit]\n", yes);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void CreditsGoBackToTheMenuAndOpenTheSpecialLevel()
    {
        Play("wait 1");
        // act_Y opens the credits from the menu; the second visit opens the special level from the
        // credits.
        string output = Play("wait 2; press act_Y; wait 3; dump CreditsDir; click BackButton; wait 3; press act_Y; wait 3; " +
            "click Special; wait 4; press act_Down; press act_A; wait 6");
        Assert.Contains("SectionNameTemplate(Clone) \"Music\"", output);
        Assert.Equal("init menu credits menu credits game", Scenes(output));
        Assert.Contains("[sfx] SpringLarge", output);
        Assert.Contains("[achievement] ACHIEVEMENT_ID_CREDITS", output);
        Assert.Equal(Data.Special, LevelMgr.CurrentLevel.Data);
    }

    [Fact]
    public void PortraitUsesTheVerticalMenuAndCredits()
    {
        Play("wait 1");
        // "--portrait" is passed ahead of the "--save" arguments that Harness appends.
        string output = Play("wait 2; dump MenuCanvas; press act_Y; wait 3; dump CreditsCanvas", "--portrait");
        // Checks lines with two-space indentation in the dumps, so only names at that depth count.
        Assert.Contains("\n  VerticalMenu", output);
        Assert.DoesNotContain("HorizontalMenu", output);
        Assert.Contains("\n  Vertical ", output);
        Assert.DoesNotContain("\n  Horizontal ", output);
    }
}
