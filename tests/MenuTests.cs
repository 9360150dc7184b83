/*
 * Drives the menus as a player would, with clicks, key presses and waits, and checks the open
 * pages, the HUD texts, the saved PlayerPrefs and the engine log. Saved progress is written to
 * PlayerPrefs before Build, so a test can start from a chosen world, level, life count or sound
 * setting. Log checks can be limited to lines written after a mark taken before the action under
 * test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string Pages => Show().Split('\n')[0];

    /// <summary>
    /// First throws when no text has that name, so a missing object fails the test instead of
    /// passing.
    /// </summary>
    static string Text(string name) => SceneBuilder.Texts.First(t => t.gameObject.name == name).text;

    /// <summary>
    /// mark is Engine.Output.Count taken before an action, and Skip(mark) searches only the lines
    /// logged after it, so sounds or ads from earlier steps do not count.
    /// </summary>
    static bool LoggedSince(int mark, string text) => Engine.Output.Skip(mark).Any(l => l.Contains(text));

    static void Prefs(params (string key, int value)[] prefs)
    {
        foreach (var p in prefs)
            PlayerPrefs.SetInt(p.key, p.value);
    }

    [Fact]
    public void StartShowsMenuAndPlaysMusicUnlessOff()
    {
        Build();
        Assert.Equal("pages: Home", Pages);
        Assert.True(SoundController.Instance.BackgroundSound.isPlaying);
        Assert.True(Logged("[sound] BackgroundMusic"));

        // Reset starts a new engine. Music set to 1 before the second Build is the off setting, so
        // the music neither plays nor is logged.
        Engine.Reset();
        Prefs(("Music", 1));
        Build();
        Assert.Equal("pages: Home", Pages);
        Assert.False(SoundController.Instance.BackgroundSound.isPlaying);
        Assert.False(Logged("[sound] BackgroundMusic"));
    }

    [Fact]
    public void ModePageOpensAndCloses()
    {
        Build();
        Run("click Start");
        Assert.Equal("pages: Home SelectState", Pages);
        Run("click Back");
        Assert.Equal("pages: Home", Pages);
        Run("click Start", "click Close");
        Assert.Equal("pages: Home", Pages);
    }

    [Fact]
    public void ClassicPlaysSavedLevel()
    {
        // Saved world 2 with 4 lives and 700 points but no CLevel: the board shows 2-1, and after
        // Play the HUD shows the saved values and CLevel has been written as 1.
        Prefs(("CState", 2), ("CLife", 4), ("CScore", 700));
        Build();
        Run("click Start", "click Classic");
        Assert.Equal("pages: HUD Board Complete", Pages);
        Assert.Equal("WORLD 2-1", Text("CompleteWorld"));

        Run("click Play", "wait 1.1");
        Assert.Equal("pages: HUD", Pages);
        Assert.Equal("2-1", Text("MapView"));
        Assert.Equal("4", Text("LiveView"));
        Assert.Equal("700", Text("ScoreView"));
        Assert.Equal("04:00", Text("TimeView"));
        Assert.True(Data.transform.childCount > 0);
        Assert.Equal(-4.29f, Player.transform.position.x, 0.05f);
        Assert.Equal(2, PlayerPrefs.GetInt("CState"));
        Assert.Equal(1, PlayerPrefs.GetInt("CLevel", 0));
    }

    // The code is two digits, the world then the level.
    [Fact]
    public void LevelByCode()
    {
        StartLevel("12");
        Assert.Equal("pages: HUD", Pages);
        Assert.Equal("1-2", Text("MapView"));
        Assert.Equal((1, 2), (Gc.CurState, Gc.CurLevel));
    }

    [Fact]
    public void PauseFreezesContinueResumesHomeLeaves()
    {
        StartLevel("11");
        Run("wait 1");
        int mark = Engine.Output.Count;
        // Three seconds pass while paused: timeScale is 0 and the timer still reads 04:00, yet
        // after Continue and 1.1 s it reads 03:59.
        Run("key Escape", "wait 3");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("pages: HUD Pause", Pages);
        Assert.Equal("04:00", Text("TimeView"));
        Assert.True(LoggedSince(mark, "[ads] interstitial"));

        mark = Engine.Output.Count;
        Run("click Continue", "wait 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("pages: HUD", Pages);
        Assert.Equal("03:59", Text("TimeView"));
        Assert.True(LoggedSince(mark, "[ads] banner hidden"));

        Run("click Pause", "click PauseHome", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("pages: Home", Pages);
        Assert.False(Player.gameObject.activeSelf);
    }

    // 6-3 is a short strip with the flag at column 6: once it is touched, Escape does not pause.
    [Fact]
    public void NoPauseAfterWin()
    {
        StartLevel("63");
        Run("key RightArrow 1", "wait 1");
        Assert.True(Player.isWin);
        // After the win, Escape changes nothing: timeScale stays 1, no Pause page opens and no
        // Pause sound is logged.
        Run("key Escape", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Pause", Pages);
        Assert.False(Logged("[sound] Pause"));
    }

    [Fact]
    public void BoardBackReturnsToMenu()
    {
        Build();
        Run("click Start", "click Classic", "click Back");
        Assert.Equal("pages: Home", Pages);
        Assert.False(Player.gameObject.activeSelf);
    }

    [Fact]
    public void ResetAsksThenResetsAndPlays()
    {
        Prefs(("CState", 3), ("CLevel", 2), ("CLife", 1), ("CScore", 900), ("CCoin", 40));
        Build();
        Run("click Reset");
        Assert.Equal("pages: Home PopupReset", Pages);
        Run("click No");
        Assert.Equal("pages: Home", Pages);
        Assert.Equal(3, PlayerPrefs.GetInt("CState"));

        // Yes starts 1-1 with 3 lives, no score and no coins. GetInt's default of -1 shows that
        // each of the five keys was written, not just missing.
        Run("click Reset", "click Yes", "wait 0.5");
        Assert.Equal("pages: HUD", Pages);
        Assert.Equal(("1-1", "3", "0", "0"), (Text("MapView"), Text("LiveView"), Text("ScoreView"), Text("CoinView")));
        Assert.Equal(new[] { 1, 1, 3, 0, 0 }, new[] { "CState", "CLevel", "CLife", "CScore", "CCoin" }.Select(k => PlayerPrefs.GetInt(k, -1)));
    }

    [Fact]
    public void MusicButtonTurnsSoundOffAndOn()
    {
        Build();
        var icon = GameObject.Find("Music").GetComponent<Image>();
        Assert.Equal("MusicOn", icon.sprite.name);

        // One click writes 1, the off setting, to both Music and Sound, stops the music and swaps
        // the icon. After that, the menu clicks following the mark log no sound at all.
        Run("click Music");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Sound")));
        Assert.False(SoundController.Instance.BackgroundSound.isPlaying);
        Assert.Equal("MusicOff", icon.sprite.name);
        int mark = Engine.Output.Count;
        Run("click Start", "click Classic", "click Back");
        Assert.False(LoggedSince(mark, "[sound]"));

        // A second click writes 0 to both keys, restarts the music and brings back the Click
        // sound.
        Run("click Music");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Sound")));
        Assert.True(SoundController.Instance.BackgroundSound.isPlaying);
        Assert.Equal("MusicOn", icon.sprite.name);
        mark = Engine.Output.Count;
        Run("click Start", "click Classic");
        Assert.True(LoggedSince(mark, "[sound] Click"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Build();
        Assert.False(Engine.QuitRequested);
        Run("click Quit");
        Assert.True(Engine.QuitRequested);
        Assert.True(Logged("[quit]"));
    }

    [Fact]
    public void KeyNReloadsTheLevel()
    {
        StartLevel("11");
        // 0.8 s of walking takes the player past x -3.5. N then puts it back at the start x -4.29,
        // within 0.05, still on 1-1.
        Run("key RightArrow 0.8", "wait 1");
        Assert.True(Player.transform.position.x > -3.5f);
        Run("key N", "wait 0.3");
        Assert.Equal(-4.29f, Player.transform.position.x, 0.05f);
        Assert.Equal("1-1", Text("MapView"));
    }

    // The complete board after a flag goes on by SetNext: x-4 to the next world, 2-2 and 7-2 skipped, 8-4 back to 1-1.
    [Theory]
    [InlineData(1, 1, "1-2")]
    [InlineData(3, 4, "4-1")]
    [InlineData(2, 1, "2-3")]
    [InlineData(7, 1, "7-3")]
    [InlineData(8, 4, "1-1")]
    public void FlagBoardPlaysTheNextLevel(int state, int level, string next)
    {
        Prefs(("CState", state), ("CLevel", level));
        Build();
        Run("click Start", "click Classic");
        // SetComplete(true) opens the board as after a flag, and the board must already show the
        // next code before Play is clicked.
        Gc.GameBoard.SetComplete(true);
        Assert.Equal("WORLD " + next, Text("CompleteWorld"));
        Run("click Play", "wait 0.2");
        Assert.Equal(next, Text("MapView"));
        Assert.Equal(next, PlayerPrefs.GetInt("CState") + "-" + PlayerPrefs.GetInt("CLevel"));
    }

    // The 1-1 coin on the way: +1 coin and +100 score; the 100th coin and 15000 points each give a life.
    [Fact]
    public void CoinAndScoreThresholdsGiveLives()
    {
        Build();
        Run("click Start", "click Classic", "click Play", "wait 0.5");
        // 99 coins and 14900 points: the coin on the way brings 100 coins and 15000 points, each
        // giving a life, and both counters then read 0. Lives go from 3 to 5 and are saved.
        Gc.Coin = 99;
        Gc.Score = 14900;
        Run("key RightArrow 0.8", "wait 1");
        Assert.Equal(("0", "0", "5"), (Text("CoinView"), Text("ScoreView"), Text("LiveView")));
        Assert.Equal(5, PlayerPrefs.GetInt("CLife"));
    }
}
