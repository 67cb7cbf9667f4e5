/*
 * Drives the game's scenes through Play: each test boots a scene, sends it click, tap and wait
 * commands, and then checks the live Unity objects, PlayerPrefs and the printed output. The tests
 * cover which level loads from the stored level and the menu that hides once play starts. They
 * also cover placing cubes on the 7 by 7 grid, both sides' cubes spreading, percentage scoring
 * with its win and fail screens, and the buttons that move between levels. Play.Boot clears
 * PlayerPrefs unless keepPrefs is set, so state carried between scenes is only checked where
 * keepPrefs is passed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level game, through the host's scenes.</summary>
public class GameTests
{
    /// <summary>
    /// Each direct child of the named side's root counts as one cube; if no active object has that
    /// name, GameObject.Find returns null and this throws.
    /// </summary>
    static Transform[] Cubes(string side) => Play.Find(side).transform.Cast<Transform>().ToArray();

    /// <summary>
    /// A stored level above 15 wraps around: 16 loads scene "1", while 3 loads scene "3" unchanged.
    /// </summary>
    [Theory]
    [InlineData(3, "3")]
    [InlineData(16, "1")]
    public void StartScene_LoadsTheStoredLevel_WrappingPast15(int stored, string expected)
    {
        // Prefs are cleared and then the level is set, and the boot passes keepPrefs so that Boot
        // does not wipe the value just stored.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("level", stored);
        Play.Boot("StartScene", keepPrefs: true);
        Assert.Equal(expected, Play.Scene);
    }

    [Fact]
    public void LevelScreen_TapToPlay_HidesTheMenu_AndLaterLoadsSkipIt()
    {
        Play.Boot("1");
        Assert.Equal("关卡 - 1", GameUI.instance.levelNum.text);
        Assert.True(GameUI.instance.menu.activeInHierarchy);

        Play.Run("click TapToPlay");
        Assert.False(GameUI.instance.menu.activeInHierarchy);
        Assert.True(GameUI.instance.ingame.activeInHierarchy);
        Assert.True(GameManager.instance.gameStart);

        // With prefs kept, the next level opens already started and shows no menu.
        Play.Boot("2", keepPrefs: true);
        Assert.False(GameUI.instance.menu.activeInHierarchy);
        Assert.True(GameManager.instance.gameStart);
    }

    [Fact]
    public void Tap_PlacesAGreenCube_OnlyOnAFreeCell_AfterPlay()
    {
        Play.Boot("1");
        // A tap before TapToPlay places nothing.
        Play.Run("tap 1 1");
        Assert.Empty(Cubes("Players"));

        // The second tap on the same cell is refused, so exactly one cube stands at (1, 1, 1): x
        // and z are the tapped cell and y is 1.
        Play.Run("click TapToPlay", "tap 1 1", "tap 1 1");
        Transform cube = Assert.Single(Cubes("Players"));
        Assert.Equal("(1, 1, 1)", cube.position.ToString());
        // Color's == operator compares approximately, so small float differences in the material
        // colour still pass.
        Assert.True(new Color(0.1568f, 1, 0) == cube.GetComponent<MeshRenderer>().material.color);
        Assert.Equal("Player", cube.tag);
    }

    [Fact]
    public void TapBudget_HoldsTheSpreading_UntilTheTapAfterTheLast()
    {
        Play.Boot("1");
        // Two taps stay within the tap budget, so even after a second no Multiplier is enabled and
        // the single enemy cube has not spread.
        Play.Run("click TapToPlay", "tap 0 0", "tap 2 2", "wait 1");
        Assert.All(Cubes("Players"), c => Assert.False(c.GetComponent<Multiplier>().enabled));
        Assert.False(Cubes("Enemy")[0].GetComponent<Multiplier>().enabled);
        Assert.Equal(2, Cubes("Players").Length);

        Assert.Single(Cubes("Enemy"));

        // The third tap disables PlayerCreation and releases the spreading, so half a second later
        // both sides have grown.
        Play.Run("tap 4 0", "wait 0.5");
        Assert.False(PlayerCreation.instance.enabled);
        Assert.True(Cubes("Players").Length > 3);
        Assert.True(Cubes("Enemy").Length > 1);
    }

    [Fact]
    public void Spread_FillsEveryCellOnce_PassingColourAndSide()
    {
        Play.Boot("1");
        Play.Run("click TapToPlay", "tap 1 1", "tap 5 1", "tap 3 5", "wait 4");
        Transform[] players = Cubes("Players"), enemies = Cubes("Enemy");
        // Cells are keyed by rounded x and z; 49 distinct keys across 49 entries means every cell
        // of the grid holds exactly one cube, with no gaps or overlaps.
        var cells = players.Concat(enemies).Select(c => (Mathf.RoundToInt(c.position.x), Mathf.RoundToInt(c.position.z))).ToList();
        Assert.Equal(49, cells.Distinct().Count());
        Assert.Equal(49, cells.Count);
        // Spread cubes take their side's tag and colour: players are tagged "Player" with full
        // green, enemies are tagged "enemy" and red.
        Assert.All(players, c => Assert.True(c.tag == "Player" && c.GetComponent<MeshRenderer>().material.color.g == 1));
        Assert.All(enemies, c => Assert.True(c.tag == "enemy" && c.GetComponent<MeshRenderer>().material.color == Color.red));
    }

    [Fact]
    public void Score_BubblesCountUpToEachShare_AndTheBiggestShareWins()
    {
        Play.Boot("1");
        string output = Play.Run("click TapToPlay", "tap 1 1", "tap 5 1", "tap 3 5", "wait 10");
        MainParent[] sides = GameManager.instance.mainObjects.Select(o => o.GetComponent<MainParent>()).ToArray();
        MainParent player = sides.Single(s => s.name == "Players"), enemy = sides.Single(s => s.name == "Enemy");
        // A share is the side's cube count over the 49 cells, rounded: 10 enemy cubes give 10 *
        // 100 / 49 = 20.4, stored as 20.
        Assert.Equal(Mathf.RoundToInt(Cubes("Enemy").Length * 100f / 49), enemy.thisPlayerPercentage);
        foreach (MainParent side in sides)
        {
            Assert.Equal(side.thisPlayerPercentage + " %", side.fillBubble.GetComponent<FillBubbleTop>().percentageTxt.text);
        }
        Assert.True(player.thisPlayerPercentage > enemy.thisPlayerPercentage);
        Assert.True(player.fillBubble.GetComponent<FillBubbleTop>().crown.enabled);
        Assert.False(enemy.fillBubble.GetComponent<FillBubbleTop>().crown.enabled);
        Assert.True(GameUI.instance.levelcomplete.activeInHierarchy);
        Assert.False(GameUI.instance.levelfail.activeInHierarchy);
        // After the win the camera field of view settles at 70, compared to one decimal place, and
        // every grid cell has lost its collider.
        Assert.Equal(70, Camera.main.fieldOfView, 1);
        Assert.All(Grid.instance.gridObj, cell => Assert.Null(cell.GetComponent<Collider>()));
        Assert.Contains("[activity] showInsert", output);

        // Heights are sampled a quarter second apart; a difference shows the cubes keep moving
        // after the result.
        float[] heights = GameManager.instance.allcubes.Select(c => c.transform.localPosition.y).ToArray();
        Play.Run("wait 0.25");
        Assert.NotEqual(heights, GameManager.instance.allcubes.Select(c => c.transform.localPosition.y));
    }

    [Fact]
    public void Score_TheEnemysBiggerShare_FailsTheLevel()
    {
        Play.Boot("1");
        // Three player cubes packed into one corner let the enemy take the bigger share.
        Play.Run("click TapToPlay", "tap 0 0", "tap 1 0", "tap 0 1", "wait 10");
        Assert.True(GameUI.instance.levelfail.activeInHierarchy);
        Assert.False(GameUI.instance.levelcomplete.activeInHierarchy);
        Assert.Equal("Enemy", GameManager.instance.mainObjects.Last().name);
    }

    [Fact]
    public void ResultScreens_ShowConfettiAndLoopingTweens_AndCompletionStoresTheNextLevel()
    {
        // The level is booted without keepPrefs, so prefs start empty.
        Play.Boot("4");
        Play.Run("click TapToPlay", "tap 1 1", "tap 5 1", "tap 3 5", "wait 10");
        LevelComplete complete = LevelComplete.instance;
        Assert.True(GameManager.instance.confetti.activeInHierarchy);
        Assert.Contains(complete.mytag.sprite, complete.tags);
        Assert.Contains(complete.mysmiley.sprite, complete.smileys);
        // Completion stores the next level, 4 + 1 = 5.
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
        // Positions sampled a quarter second apart differ only while the looping tween runs.
        Vector2 jump = complete.mysmiley.GetComponent<RectTransform>().anchoredPosition;
        Play.Run("wait 0.25");
        Assert.NotEqual(jump, complete.mysmiley.GetComponent<RectTransform>().anchoredPosition);

        Play.Boot("4");
        Play.Run("click TapToPlay", "tap 0 0", "tap 1 0", "tap 0 1", "wait 10");
        Assert.Contains(LevelFail.instance.mysmiley.sprite, LevelFail.instance.smileys);
        // After a fail the level reads 0, which is also GetInt's default after Boot cleared prefs,
        // so a failure stores no next level.
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Vector3 shake = LevelFail.instance.mysmiley.transform.localScale;
        Play.Run("wait 0.25");
        Assert.NotEqual(shake, LevelFail.instance.mysmiley.transform.localScale);
    }

    [Theory]
    [InlineData("1", "2")]
    [InlineData("15", "1")]
    public void Next_GoesThroughTheLoadingScene_ToTheNextLevel(string level, string next)
    {
        Play.Boot(level);
        Play.Run("click Next");
        // Next goes to LoadingScene first, and that scene loads the following level within 0.1
        // seconds; from 15 it wraps to 1.
        Assert.Equal("LoadingScene", Play.Scene);
        Play.Run("wait 0.1");
        Assert.Equal(next, Play.Scene);
    }

    [Fact]
    public void RetryAndRestart_ReloadTheLevel_RestartAsksAnInterstitial()
    {
        Play.Boot("3");
        Grid grid = Grid.instance;
        // Retry reloads without asking for an interstitial, while Restart prints one request.
        Assert.DoesNotContain("showInsert", Play.Run("click Retry"));
        Assert.Equal("3", Play.Scene);
        // Unity objects destroyed by the reload convert to false, so the captured Grid is gone
        // while a new instance exists.
        Assert.False(grid);
        Assert.True(Grid.instance);

        Assert.Contains("[activity] showInsert", Play.Run("click Restart"));
        Assert.Equal("3", Play.Scene);
    }

    [Fact]
    public void PrivacyPolicy_OpensTheUrl()
    {
        Play.Boot("1");
        // The URL open is seen only in the printed output.
        Assert.Contains("OpenURL: https://privacy.example/PrivacyPolicy.txt", Play.Run("click PrivacyPolicy"));
    }
}
