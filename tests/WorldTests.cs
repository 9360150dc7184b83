/*
 * Plays scripted levels through the shared test harness and checks enemy behaviour, the
 * end-of-world story, troll level unlocking and saving, the social, link and ad log lines, and how
 * long effects last. Each test drives the game with Run command strings, then reads state back
 * from named scene texts, the first line of Show() and the Engine.Output log. Near and Until step
 * the game in 0.017-second waits, about one frame at 60 per second, so positions can be checked
 * while things move. Environment variables are set before Build, because the tests that use them
 * set them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Returns null when no such object exists, which lets tests wait for an object to appear.
    /// </summary>
    static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// First throws when no text has this name, so a missing text fails the test.
    /// </summary>
    static string Txt(string name) => SceneBuilder.Texts.First(t => t.name == name).text;
    /// <summary>
    /// Only the first line of Show() is used, and its space-separated words are the names checked
    /// for open pages.
    /// </summary>
    static string[] Pages => Show().Split('\n')[0].Split(' ');
    static float X(Component c) => c.transform.position.x;
    static float Y(Component c) => c.transform.position.y;
    /// <summary>
    /// Counts only lines that are exactly equal to the argument, not lines that start with it.
    /// </summary>
    static int Count(string line) => Engine.Output.Count(l => l == line);

    // Walks right (or waits) until the target is less than d ahead of the player.
    static void Near(Component c, float d, bool walk = true)
    {
        // Stops once the gap is d or less, or after 300 steps (about 5 seconds); a target already
        // within d, or behind the player, gets no steps. With walk false the key command is an
        // empty string, so the player only waits. Example: a target 5 ahead with d 3 is walked
        // toward until the gap is 3 or less.
        for (int i = 0; i < 300 && X(c) - X(Player) > d; i++)
            Run(walk ? "key RightArrow 0.017" : "", "wait 0.017");
    }

    // Plays frames until the condition holds (at most the given seconds).
    static void Until(Func<bool> done, float seconds)
    {
        // Runs seconds * 60 steps at most, so 2 seconds gives 120 steps of 0.017 (about 2.04 s);
        // it ends early once done() is true.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Run("wait 0.017");
    }

    [Theory]
    [InlineData("42")] [InlineData("13")] [InlineData("31")] [InlineData("22")] [InlineData("43")] [InlineData("41")]
    [InlineData("23")] [InlineData("51")] [InlineData("24")] [InlineData("32")] [InlineData("21")] [InlineData("33")]
    public void EnemiesBehave(string level)
    {
        StartLevel(level);
        switch (level)
        {
            // The walker starts left of -0.5 and is right of it half a second later, which shows
            // that it turned.
            case "42": // the walker woke in view and walked left, turns at the limit; a stomp kills it (+100) and bounces the player
                var w = One<Monster1>();
                Assert.True(X(w) < -0.5f);
                Run("wait 0.5");
                Assert.True(X(w) > -0.5f);
                Near(w, 3);
                Run("key Space 0.2", "key RightArrow 0.35");
                // Once the score rises, the player's height must grow within 0.05 s, which is the
                // bounce.
                Until(() => Gc.Score > 0, 2);
                float y = Y(Player);
                Run("wait 0.05");
                Assert.True(Y(Player) > y);
                Assert.Equal(100, Gc.Score);
                Run("wait 0.6");
                Assert.False(w.gameObject.activeSelf);
                break;
            case "13": // a stomp makes a shell, a second stomp kicks it away and it kills the walker coming (+100)
                var shell = One<Monster3>();
                var m2 = One<Monster2>();
                Near(shell, 2, false);
                // Two jumps 0.8 s apart: the first makes the shell and the second kicks it.
                Run("key Space 0.2", "wait 0.8", "key Space 0.2", "wait 0.8");
                float sx = X(shell);
                Run("wait 0.25");
                // More than 0.8 units in 0.25 s separates a kicked shell from one lying still.
                Assert.True(X(shell) > sx + 0.8f);
                Assert.False(m2.IsLife);
                Assert.Equal(100, Gc.Score);
                Assert.Equal(3, Gc.Life);
                break;
            case "31": // the piranha stays hidden while the player stands on its pipe, then pops up and hides
                var keo = One<Monster4>().Render;
                Run("key RightArrow 0.8", "wait 0.3", "key Space 0.3", "wait 1");
                // The player stands on the pipe top, checked to two decimals.
                Assert.Equal(-1.24f, Y(Player), 2);
                // Ten checks over 5 s: while the player stands on the pipe, the plant must stay
                // hidden at every check.
                for (int i = 0; i < 10; i++) { Run("wait 0.5"); Assert.False(keo.enabled); }
                Run("key RightArrow 0.5");
                // The set ends with two values only if the plant was both shown and hidden during
                // these checks.
                var shown = new HashSet<bool>();
                for (int i = 0; i < 10; i++) { Run("wait 0.5"); shown.Add(keo.enabled); }
                Assert.Equal(2, shown.Count);
                Assert.Equal(3, Gc.Life);
                break;
            case "22": // the bird wakes in view and flies at the player
                var bird = One<Bird>();
                float bx = X(bird);
                Run("wait 0.5");
                Assert.True(X(bird) < bx - 0.5f);
                break;
            case "43": // Bird2 flies up and down about its start; a stomp kills it (+200)
                var b2 = One<Bird2>();
                // lo and up start at sentinels past any reachable height.
                float lo = 9, up = -9;
                for (int i = 0; i < 240; i++)
                {
                    Run("wait 0.017");
                    lo = Math.Min(lo, Y(b2));
                    // Whenever the current height equals the lowest seen, up resets to it, so up
                    // only counts heights reached after the lowest point. Example: heights -1, -3,
                    // -1.2 give lo -3 and up -1.2.
                    up = Y(b2) == lo ? lo : Math.Max(up, Y(b2));
                }
                // 240 steps are about 4 seconds; the bird must go below -2 and then rise more than
                // 1.5 above that point.
                Assert.True(lo < -2f && up > lo + 1.5f);
                Near(b2, 2);
                Run("key Space 0.2", "key RightArrow 0.3", "wait 1");
                Assert.False(b2.IsLife);
                Assert.Equal(200, Gc.Score);
                Assert.Equal(3, Gc.Life);
                break;
            case "41": // the fish spawner throws a fish
                Until(() => One<Fish>() != null, 11);
                // Until can end on time-out, so the fish is checked again here.
                Assert.NotNull(One<Fish>());
                break;
            case "23": // the gun shoots bullets that fly left
                Run("wait 1");
                var gb = One<EnemyBullet>();
                Assert.True(X(gb) < X(One<Gun>()) - 0.5f);
                break;
            case "51": // the flying bullet moves once in view
                var fb = One<EnemyBullet2>();
                float fx = X(fb);
                Run("wait 0.5");
                Assert.True(X(fb) < fx - 0.5f);
                break;
            case "24": // the boss throws bullets
                Run("wait 1");
                Assert.True(X(One<BossBullet>()) < X(One<Boss>()) - 0.5f);
                break;
            case "32": // the cloud throws monsters, marked and kept in MonsterMay
                Run("wait 3.5");
                Assert.NotEmpty(Data.MonsterMay);
                Assert.All(Data.MonsterMay, m => Assert.True(m.GetComponent<Monster>().isMay));
                break;
            case "21": // the spring bounces the player up
                // top starts below any height reached, then keeps the highest player height over
                // 60 frames.
                float top = -9;
                Run("key RightArrow 1");
                for (int i = 0; i < 60; i++) { Run("wait 0.017"); top = Math.Max(top, Y(Player)); }
                Assert.True(top > -2.2f);
                break;
            case "33": // fire kills the small player
                Run("key RightArrow 2", "wait 2");
                // The lives text drops to 2 after the fire.
                Assert.Equal("2", Txt("LiveView"));
                break;
        }
    }

    [Theory]
    [InlineData("14")]
    [InlineData("84")]
    public void KeyEndsTheWorldWithTheStory(string level)
    {
        // After the walk and wait, the story page is open and its text is typed out over time: it
        // starts with the greeting and is longer half a second later.
        StartLevel(level);
        Run("key RightArrow 1", "wait 4.5");
        var typed = Txt("Story");
        Assert.Contains("Story", Pages);
        Assert.StartsWith("Congratulation", typed);
        Run("wait 0.5");
        Assert.True(Txt("Story").Length > typed.Length);
        // The princess is a child of Data.Key; world 1-4 ends with her hidden and play moves on to
        // 2-1, while 8-4 shows her and goes back home.
        var princess = Data.Key.Find("CongChua").gameObject;
        if (level == "14")
        {
            Run("wait 8");
            Assert.EndsWith("Right EGG.", Txt("Story"));
            Assert.False(princess.activeSelf);
            Run("wait 3");
            Assert.Equal("2-1", Txt("MapView"));
            Assert.DoesNotContain("Story", Pages);
        }
        else
        {
            Run("wait 2");
            Assert.EndsWith("saved the Princess!", Txt("Story"));
            Assert.True(princess.activeSelf);
            Run("wait 3");
            Assert.True(Infor.Instance.Home.activeInHierarchy);
            Run("click NewGame", "wait 0.5");
            Assert.Equal("1-1", Txt("MapView"));
            Assert.DoesNotContain("Story", Pages);
        }
    }

    [Fact]
    public void TrollLevelsOpenOneByOne()
    {
        Build();
        Run("click Start", "click Troll");
        Assert.Contains("TrollLevels", Pages);
        // Opening the troll list writes TrollMap.sk to the save folder; only the first icon is on.
        Assert.True(File.Exists(Path.Combine(SaveDir, "TrollMap.sk")));
        Assert.Equal("TrollOn TrollOff TrollOff TrollOff TrollOff", Icons());
        Run("click Troll2");
        // Clicking the second entry, which is still off, leaves the level list open.
        Assert.Contains("TrollLevels", Pages);
        Run("click Troll1", "wait 0.5");
        Assert.Equal("T-1", Txt("MapView"));
        Run("key RightArrow 1", "wait 4");
        // Dying once on T-1 leaves the saved lives at 2, which the next play shows.
        Assert.Equal(2, PlayerPrefs.GetInt("TrollLive1"));
        Run("click Play", "wait 0.5");
        Assert.Equal(("T-1", "2"), (Txt("MapView"), Txt("LiveView")));
        Run("key RightArrow 2.5", "wait 0.25", "key Space 0.4", "wait 9");
        Assert.Contains("Complete", Pages);
        // Finishing T-1 turns on the second entry in the saved list.
        Assert.Equal(new List<int> { 1, 1, 0, 0, 0 }, ReadWriteFile.Read<List<int>>("TrollMap"));
        Run("click Play", "wait 0.5");
        Assert.Equal("T-2", Txt("MapView"));
        // Going home and back rebuilds the icons from the saved list.
        Run("key Escape", "wait 0.1", "click PauseHome", "click Start", "click Troll");
        Assert.Equal("TrollOn TrollOn TrollOff TrollOff TrollOff", Icons());
        Run("click TrollBack");
        Assert.Contains("SelectState", Pages);
        Assert.DoesNotContain("TrollLevels", Pages);
    }

    /// <summary>
    /// Icon names follow the order of Gc.TrolsItem, one per entry.
    /// </summary>
    static string Icons() => string.Join(" ", Gc.TrolsItem.Select(t => t.GetComponent<Image>().sprite.name));

    [Fact]
    public void TrollRules_UnlockOnlyTheNextAndWrap()
    {
        Build();
        Run("click Start", "click Troll", "click Troll1", "wait 0.5");
        Gc.CheckSaveTrollMap();
        Gc.CurLevel = 5;
        Gc.CheckSaveTrollMap();
        // Saving at level 1 and then at level 5 leaves only the first two entries on, so saving at
        // the last level turns on nothing past it.
        Assert.Equal(new List<int> { 1, 1, 0, 0, 0 }, ReadWriteFile.Read<List<int>>("TrollMap"));
        Gc.SetNextTroll();
        // From level 5 the next troll level wraps to 1, while from 4 it is 5.
        Assert.Equal(1, Gc.CurLevel);
        Gc.CurLevel = 4;
        Gc.SetNextTroll();
        Assert.Equal(5, Gc.CurLevel);
    }

    [Fact]
    public void FacebookSignsInSharesAndInvites()
    {
        // These must be set before Build to reach the built game.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "Lan,Minh");
        Build();
        Assert.True(Logged("[facebook] app link"));
        Run("click Facebook");
        Assert.True(Logged("[facebook] login local-user with public_profile, email, user_friends"));
        Assert.True(Logged("[facebook] share link https://play.google.com/store/apps/details?id="));
        Run("click Invite");
        Assert.True(Logged("[facebook] API GET /me?fields=id,first_name,friends"));
        Assert.True(Logged("[facebook] app invite https://fb.me/"));
        // One grid child per name in FACEBOOK_FRIENDS, shown in the listing by name.
        Assert.Equal(2, GameObject.Find("Grid").transform.childCount);
        Assert.Contains("New Game Object: Lan\nNew Game Object: Minh\n", Show());
    }

    [Fact]
    public void MoreGamesAsksTheApiOnceThenOpensTheKeptLink()
    {
        const string url = "[url] https://store.example/more-games";
        int port = StudioApiServer.Start();
        // Points the API host at the local test server's port.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "api.studio.example=127.0.0.1:" + port);
        try
        {
            Build();
            Run("click MoreGames");
            Run("wait 0.1");
            Assert.Equal(1, Count(url));
            Assert.Equal("https://store.example/more-games", PlayerPrefs.GetString("link_store"));
            // With the server stopped, the second click can only use the kept link, which makes
            // the count 2.
            StudioApiServer.Stop();
            Run("click MoreGames");
            Assert.Equal(2, Count(url));

            // An answer whose link_store is no web address: nothing is kept or opened.
            Environment.SetEnvironmentVariable("UNITY_HOSTS", "api.studio.example=127.0.0.1:" + AnswerOnce("<response><status>ok</status><more_games><link_store></link_store></more_games></response>"));
            // The kept link is cleared first, so a stale value cannot be the one opened.
            PlayerPrefs.SetString("link_store", string.Empty);
            Run("click MoreGames", "wait 0.1");
            // Count matches exact lines, so this checks that no line is "[url] " with an empty
            // address.
            Assert.Equal(0, Count("[url] "));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("link_store"));
        }
        finally
        {
            // Stops the server and clears the host mapping even when an assertion fails, so later
            // tests do not use them.
            StudioApiServer.Stop();
            Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
        }
    }

    // A loopback server that answers one GET with the given body.
    static int AnswerOnce(string body)
    {
        // Port 0 lets the system pick a free port, read back on return.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The listener is already started, so the port can be returned before the client connects.
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream);
                // Reads request lines until the blank line after the headers, or until the stream
                // ends and ReadLine returns null.
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                byte[] data = Encoding.UTF8.GetBytes(body);
                // Content-Length is the UTF-8 byte count of the body, not its character count.
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(data);
            }
            // The listener stops after one answer, so a second request cannot connect.
            listener.Stop();
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public void AboutAndSettingsLinkOpenAndTheBoardCloses()
    {
        Build();
        Run("click About", "click Settings", "click SettingsLink", "click SettingsClose", "wait 0.5");
        Assert.True(Logged("[url] https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID"));
        Assert.True(Logged("[url] https://play.google.com/store/apps/dev?id=0000000000000000000"));
        // The settings board is still listed right after the close click and is gone 0.6 s later.
        Assert.Contains("Settings", Pages);
        Run("wait 0.6");
        Assert.DoesNotContain("Settings", Pages);
    }

    [Fact]
    public void AdsAtPauseLevelEndAndEveryThirdTrollGameOver()
    {
        const string ad = "[ads] interstitial";
        StartLevel("53");
        Assert.True(Logged("[ads] banner hidden"));
        Run("key Escape", "wait 0.1");
        // Pausing shows the first interstitial and the level end shows the second.
        Assert.Equal(1, Count(ad));
        Run("click Continue", "wait 0.6", "key RightArrow 1", "wait 9");
        Assert.Equal(2, Count(ad));
        Run("click Back", "click Start", "click Troll", "click Troll1", "wait 0.5");
        var adAt = new List<int>();
        for (int i = 1; i <= 7; i++)
        {
            int before = Count(ad);
            Run("key RightArrow 1", "wait 4");
            if (Count(ad) > before)
                adAt.Add(i);
            Run("click Play", "wait 0.5");
        }
        Assert.Equal(2, adAt.Count);
        // Over seven troll deaths, exactly two show an ad, three deaths apart (for example the 3rd
        // and the 6th).
        Assert.Equal(3, adAt[1] - adAt[0]);
    }

    [Fact]
    public void EffectsEndByThemselves()
    {
        StartLevel("11");
        Assert.Equal("Background", Data.bg2.sortingLayerName);
        var pipeNumber = Data.OnVaos.First(o => o.Map.Contains("_")).transform.GetChild(0).GetComponent<MeshRenderer>();
        Assert.Equal("Front", pipeNumber.sortingLayerName);
        Run("key RightArrow 0.6");
        Until(() => Gc.Score > 0, 1);
        var pop = One<ScoreUp>();
        Assert.Equal("Front", pop.GetComponent<MeshRenderer>().sortingLayerName);
        Run("wait 0.7");
        Assert.False(pop.gameObject.activeSelf);
        // The player is made big before hitting the brick.
        Player.SetBig();
        Near(Data.transform.Cast<Transform>().First(t => t.name == "Brick"), 0.1f);
        Run("key Space 0.2", "wait 0.5");
        var debris = One<StoneBreak>();
        Run("wait 4");
        // The debris is still active after 4 s and gone by 5 s.
        Assert.True(debris.gameObject.activeSelf);
        Run("wait 1");
        Assert.False(debris.gameObject.activeSelf);
        Near(Data.transform.Cast<Transform>().First(t => t.name == "CoinSecret"), 0.1f);
        Run("key Space 0.2", "wait 0.3");
        var coin = One<CoinUp>();
        Run("wait 0.5");
        Assert.False(coin.gameObject.activeSelf);
        // Goes home and starts level 53 through the level input, then walks to its end.
        Run("key Escape", "wait 0.1", "click PauseHome", "click Level", "type LevelInput 53", "click Go", "key RightArrow 1", "wait 6");
        var fw = One<DestroyParticle>();
        Assert.Equal("Effect", fw.GetComponent<MeshRenderer>().sortingLayerName);
        Run("wait 3");
        // Null means no DestroyParticle object is found once the firework ends.
        Assert.Null(One<DestroyParticle>());
    }
}
