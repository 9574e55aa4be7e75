/*
 * Plays the tutorial level with swipe, wait and double-tap commands, checking where the pigeon
 * ends up, the seed count, hints, the spreading hazard and the scenes it leads to. The pigeon
 * starts at (11, 7), swipes are ignored during the opening countdown, and each swipe runs the
 * pigeon until it meets a wall. A collected seed lets a double tap break a wall. The hazard pauses
 * at the double-tap cell and resumes afterwards, and standing still lets it kill the pigeon.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static string Seeds => Play.Find<Text>("Seeds").text;
    static TutorialActorController Actor => Play.One<TutorialActorController>();
    /// <summary>
    /// Name of the animation playing on the pigeon's speech bubble.
    /// </summary>
    static string Bubble => Actor.bubbleAnimation.GetComponent<SkeletonAnimation>().AnimationName;

    [Fact]
    public void ASwipeRunsThePigeonUntilTheWall()
    {
        Play.Fresh("TutorialScene");
        Assert.Contains("# #    @#", Host.View());
        Play.Run("wait 4", "left", "wait 3");
        // A left swipe from (11, 7) stops at the wall two cells over, at (11, 3).
        Assert.Equal((11, 3), Play.Pigeon);
    }

    [Fact]
    public void RunningDownIntoTheMailboxWins()
    {
        Play.Fresh("TutorialScene");
        Play.Run(Play.ToDoubleTapCell);
        Play.Run(Play.ToMailbox);
        Assert.Equal("WinScene", Play.Scene);
        // Winning the tutorial saves level 1, marks the tutorial finished and keeps the collected
        // seed.
        Assert.Equal(1, PlayerPrefs.GetInt("activeLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("isFirstStart"));
        Assert.Equal(1, PlayerPrefs.GetInt("itemCount"));
    }

    [Fact]
    public void TheHazardKillsAPigeonThatStaysInItsWay()
    {
        Play.Fresh("TutorialScene");
        Play.Run("wait 60");
        Assert.Equal("death2", Play.Find<SkeletonAnimation>("Pigeon").AnimationName);
        Assert.Equal("TutorialScene", Play.Scene);
        // The death animation plays in the tutorial scene first. The death screen follows 3.5
        // seconds later, having counted one level played and set the random style.
        Play.Run("wait 3.5");
        Assert.Equal("DeadScene", Play.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("levelsPlayed"));
        Assert.Equal(1, PlayerPrefs.GetInt("isRandomStyle"));
    }

    [Fact]
    public void RestartReloadsTheLevelAndMenuLeavesIt()
    {
        Play.Fresh("TutorialScene");
        Play.Run("wait 4", "left", "wait 3", "click RestartButton", "wait 0.1");
        Assert.Equal("TutorialScene", Play.Scene);
        // Restart puts the pigeon back at its start cell, and the same left swipe works again.
        Assert.Equal((11, 7), Play.Pigeon);
        Play.Run("wait 4", "left", "wait 3");
        Assert.Equal((11, 3), Play.Pigeon);
        Play.Run("click MenuButton");
        Assert.Equal("MainScene", Play.Scene);
    }

    [Fact]
    public void SwipesBeforeTheCountdownEndsOrIntoAWallAreDropped()
    {
        Play.Fresh("TutorialScene");
        // The left swipe at time 0 falls in the countdown and is dropped. After 3 seconds, right
        // and up hit walls and are also dropped; only then does left move the pigeon.
        Play.Run("left", "wait 1");
        Assert.Equal((11, 7), Play.Pigeon);
        Play.Run("wait 2", "right", "wait 1", "up", "wait 1");
        Assert.Equal((11, 7), Play.Pigeon);
        Play.Run("left", "wait 3");
        Assert.Equal((11, 3), Play.Pigeon);
    }

    [Fact]
    public void ASeedIsPickedUpOnce()
    {
        Play.Fresh("TutorialScene");
        Play.Run("wait 4", "left", "wait 3", "down", "wait 2", "right", "wait 3");
        Assert.Equal("1", Seeds);
        // No collider on the item layer remains after pickup, and running back across the same
        // cells leaves the count at 1.
        Assert.DoesNotContain(Object.FindObjectsOfType<Collider2D>(), c => c.gameObject.layer == Scenes.ItemLayer);
        Play.Run("left", "wait 4");
        Assert.Equal((9, 1), Play.Pigeon);
        Assert.Equal("1", Seeds);
    }

    [Fact]
    public void TheHazardSpreadsOnlyThroughOpenWalls()
    {
        foreach (int theme in new[] { 0, 2 })
        {
            Play.Fresh("TutorialScene", d => d.theme = theme);
            // After 14 seconds the hazard holds three cells in both themes. Each tile's x scale
            // equals twice the maze step plus 0.02, to 3 decimal places.
            Play.Run("wait 14");
            // (7, 1) lies next to the first tile too, behind a wall.
            Assert.Equal(new[] { (3, 1), (5, 1), (5, 3) }, Play.Hazard<TutorialDangerController>());
            // Theme 2 turns the idle body off; every tile still spans one cell.
            Assert.All(Object.FindObjectsOfType<TutorialDangerController>(), tile => Assert.Equal(Play.One<TutorialMazeController>().getMazeStep().x * 2 + 0.02f, tile.transform.localScale.x, 3));
        }
    }

    [Fact]
    public void HintsShowTheWay()
    {
        Play.Fresh("TutorialScene");
        TutorialHintController hints = Play.One<TutorialHintController>();
        SkeletonAnimation hint = hints.mainHintObject.GetComponent<SkeletonAnimation>();
        Assert.False(hints.mainHintObject.activeSelf);
        // The hint stays hidden during the countdown, shows Left at 4 seconds, hides after the
        // swipe and returns as Down once the pigeon stops.
        Play.Run("wait 4");
        Assert.True(hints.mainHintObject.activeSelf);
        Assert.Equal("Left", hint.AnimationName);
        Play.Run("left", "wait 2.5");
        Assert.False(hints.mainHintObject.activeSelf);
        Play.Run("wait 2");
        Assert.True(hints.mainHintObject.activeSelf);
        Assert.Equal("Down", hint.AnimationName);
        Play.Run("down", "wait 1");
        Assert.False(hints.mainHintObject.activeSelf);
        // At (7, 7) the double-tap hint shows and the hazard speed is 0.
        Play.Run("wait 1", "right", "wait 3", "down", "wait 3");
        Assert.Equal((7, 7), Play.Pigeon);
        Assert.True(hints.doubleTapHintObject.activeSelf);
        Assert.Equal(0, Play.One<TutorialGameController>().getDangerSpeed());
    }

    [Fact]
    public void ADoubleTapWithASeedBreaksTheWallAndResumesTheHazard()
    {
        Play.Fresh("TutorialScene");
        Play.Run(Play.ToDoubleTapCell);
        TutorialGameController game = Play.One<TutorialGameController>();
        Assert.Equal(0, game.getDangerSpeed());
        // With a seed, the double tap plays the wall animation, spends the seed and sets the
        // hazard speed back to 1/3. The pigeon then moves up past the broken wall to a row below 6
        // and reaches the win screen.
        Play.Run("doubletap", "wait 0.3");
        Assert.True(Actor.wallFrontAnimation.activeSelf);
        Assert.Equal(0, game.getItemCount());
        Assert.Equal(1 / 3f, game.getDangerSpeed(), 4);
        Play.Run("wait 1");
        Assert.True(Play.Pigeon.Item1 < 6);
        Play.Run("wait 5");
        Assert.Equal("WinScene", Play.Scene);
    }

    [Fact]
    public void ABrokenSideWallIsClearedOnTheNextArrival()
    {
        Play.Fresh("TutorialScene");
        Play.Run(Play.ToDoubleTapCell);
        // Breaking a side wall leaves one object tagged IgnoreWall, which is gone once the pigeon
        // has passed into a column below 4.
        Play.Run("left", "wait 2", "doubletap", "wait 0.2");
        Assert.Single(GameObject.FindGameObjectsWithTag("IgnoreWall"));
        Play.Run("wait 1.5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("IgnoreWall"));
        Assert.True(Play.Pigeon.Item2 < 4);
        Assert.Equal("0", Seeds);
    }

    [Fact]
    public void ADoubleTapWithoutASeedLeavesTheWall()
    {
        Play.Fresh("TutorialScene");
        // Without a seed the bubble shows No and the pigeon stays at (11, 3).
        Play.Run("wait 4", "left", "wait 3", "doubletap", "wait 1");
        Assert.Equal("run_buble No", Bubble);
        Assert.Equal((11, 3), Play.Pigeon);
        Assert.Equal("0", Seeds);
    }

    [Fact]
    public void NearTheHazardThePigeonRunsScaredAndCallsForHelp()
    {
        Play.Fresh("TutorialScene");
        // By 42 seconds the hazard is close enough to start the scared run and the Help bubble.
        Play.Run("wait 42", "left", "wait 0.5");
        Assert.Equal("run_pot", Play.Find<SkeletonAnimation>("Pigeon").AnimationName);
        Assert.Equal("run_buble Help", Bubble);
    }
}
