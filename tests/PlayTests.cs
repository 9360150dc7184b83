/*
 * Plays levels through key, touch and wait commands and checks movement, the camera, blocks,
 * power-ups, enemies, scoring, deaths, pipes and the flag. Small helpers place the player at fixed
 * world coordinates and chain commands into moves reused across tests: bumping a block from below,
 * growing big on 1-1, going down a pipe, taking the fire flower. The coordinates are block, pipe
 * and pole columns of the loaded levels, so moving a block in a level breaks the tests that aim at
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static string Pages => Show().Split('\n')[0];
    static string Text(string name) => SceneBuilder.Texts.First(t => t.gameObject.name == name).text;
    static string[] Pops => Object.FindObjectsOfType<ScoreUp>().Select(s => s.GetComponent<TextMesh>().text).ToArray();
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    static void At(float x, float y = -2.36f) => Player.transform.position = new Vector3(x, y);

    static void HitFromBelow(float x, float wait = 0.9f)
    {
        At(x);
        // A 0.1 s wait, a 0.3 s jump, then the given wait, 0.9 s by default; callers pass 0.3
        // where they go on sooner.
        Run("wait 0.1", "key Space 0.3", "wait " + wait);
    }

    static void Frames(int max, System.Func<bool> until)
    {
        // Waits of 0.0167 s, about one frame at 60 Hz, run until until() is true or max steps
        // pass. Reaching max does not fail, so the caller's assertion decides.
        for (int i = 0; i < max && !until(); i++)
            Run("wait 0.0167");
    }

    // Small in 1-1: bumps the mushroom box and waits beyond it for the mushroom (the walker comes soon after).
    static void Big()
    {
        HitFromBelow(4.67f, 0.3f);
        At(6.3f);
        Frames(120, () => !Player.IsChild);
    }

    static void PipeDown(float x)
    {
        At(x, -1f);
        Run("wait 0.3", "touch Down", "wait 1.5");
    }

    // Big in 1-1, through the pipe to 1-2, bumps the mushroom brick and drops onto the flower.
    static void Fire()
    {
        StartLevel("11");
        Big();
        PipeDown(16.15f);
        HitFromBelow(2.43f);
        At(2.43f, 0.8f);
        Run("wait 0.5");
    }

    static float Peak(params string[] commands)
    {
        Run(commands);
        float top = Player.transform.position.y;
        Frames(90, () => { top = Mathf.Max(top, Player.transform.position.y); return false; });
        return top;
    }

    static void Classic(int lives, int state = 1, int level = 1)
    {
        PlayerPrefs.SetInt("CLife", lives);
        PlayerPrefs.SetInt("CState", state);
        PlayerPrefs.SetInt("CLevel", level);
        Build();
        Run("click Start", "click Classic", "click Play", "wait 0.5");
    }

    // Walks right into 2-2's pit.
    static void Fall() => Run("key RightArrow 1", "wait 4");

    [Fact]
    public void WalkJumpCameraAndTouch()
    {
        StartLevel("11");
        var cam = Camera.main.transform;
        // A 0.05 s tap must peak more than 0.5 units lower than a 0.5 s hold, and lower by the
        // same margin than two taps 0.1 s apart.
        float tap = Peak("key Space 0.05"), held = Peak("key Space 0.5"), twice = Peak("key Space 0.05", "wait 0.1", "key Space 0.05");
        Assert.True(held > tap + 0.5f && twice > tap + 0.5f, tap + " " + held + " " + twice);

        Run("key RightArrow 1", "wait 1.5");
        float x = Player.transform.position.x, camX = cam.position.x;
        Assert.True(x > 0 && Mathf.Abs(camX - x) < 0.1f, x + " " + camX);
        Assert.True(Data.bg1.material.mainTextureOffset.x > 0);
        // Walking left for 3 s leaves the camera where it was, to 2 decimals. The player stays
        // right of camX - 3.2 * 16 / 9, about camX - 5.69.
        Run("key LeftArrow 3", "wait 3");
        Assert.Equal(camX, cam.position.x, 2);
        Assert.True(Player.transform.position.x > camX - 3.2f * 16 / 9, Player.transform.position.x + "");

        x = Player.transform.position.x;
        Run("touch Right 0.5", "wait 1");
        Assert.True(Player.transform.position.x > x + 1);
        x = Player.transform.position.x;
        Run("touch Left 0.5", "wait 1");
        Assert.True(Player.transform.position.x < x - 1);
    }

    [Fact]
    public void CoinGivesCoinAndScore()
    {
        StartLevel("11");
        Run("key RightArrow 0.6", "wait 1");
        Assert.Equal(("1", "100"), (Text("CoinView"), Text("ScoreView")));
    }

    [Fact]
    public void BricksAndBoxesHitFromBelow()
    {
        StartLevel("11");
        HitFromBelow(1.31f);
        Assert.Equal(("1", "100"), (Text("CoinView"), Text("ScoreView")));
        Assert.Single(All<Stone>());
        var walker = All<Monster1>().Single();
        // The walker is put above the box at 2.99, so the bump kills it: a 200 pop, plus 100 for
        // the box's coin, makes 400.
        walker.transform.position = new Vector3(3.6f, -0.1f);
        HitFromBelow(2.99f, 0.3f);
        Assert.Contains("200", Pops);
        Assert.False(walker.IsLife);
        Assert.Equal(("2", "400"), (Text("CoinView"), Text("ScoreView")));
        Big();
        // Once big, bumping the Stone at 1.31 breaks it for 50: 400 + 1000 for the mushroom + 50 =
        // 1450, with no Stone and one StoneBreak left.
        HitFromBelow(1.31f, 0.3f);
        Assert.Contains("50", Pops);
        Assert.Equal("1450", Text("ScoreView"));
        Assert.Empty(All<Stone>());
        Assert.Single(All<StoneBreak>());
    }

    [Fact]
    public void HiddenBoxMushroomBrickAndMultiCoinBrick()
    {
        StartLevel("12");
        var hidden = All<HiddenBox>().First(h => h.Type == 2);
        // Once bumped, the type 2 hidden box shows Stone3Sprite and stops being a trigger, so it
        // is solid. It also releases a CoinUp.
        HitFromBelow(-2.05f, 0.3f);
        Assert.Same(Data.Stone3Sprite, hidden.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.False(hidden.GetComponent<BoxCollider2D>().isTrigger);
        Assert.NotEmpty(All<CoinUp>());

        // Three bumps of the brick at 3.55 bring the counters to 3 coins and 600. After 2.5 s
        // more, two further bumps add just one coin and 200.
        for (int i = 0; i < 3; i++)
            HitFromBelow(3.55f);
        Assert.Equal(("3", "600"), (Text("CoinView"), Text("ScoreView")));
        Run("wait 2.5");
        HitFromBelow(3.55f);
        HitFromBelow(3.55f);
        Assert.Equal(("4", "800"), (Text("CoinView"), Text("ScoreView")));

        HitFromBelow(2.43f, 0.3f);
        Assert.Contains(All<Mushroom>(), m => m.Type == 1);
    }

    [Fact]
    public void MushroomFireOneUpAndStar()
    {
        StartLevel("11");
        Big();
        Assert.Equal("1000", Text("ScoreView"));
        PipeDown(16.15f);
        Assert.False(Player.IsChild);
        // From 1000 after the mushroom, the flower at 2.43 in 1-2 gives fire (CanAttack) and 1000
        // more, for 2000.
        HitFromBelow(2.43f);
        At(2.43f, 0.8f);
        Run("wait 0.5");
        Assert.True(Player.CanAttack);
        Assert.Equal("2000", Text("ScoreView"));

        HitFromBelow(1.31f);
        At(3.2f);
        Run("wait 1.5");
        Assert.Equal("4", Text("LiveView"));

        // The block at 0.19 gives the star (BatTu) and 1000 points, for 3000. The star still holds
        // 8.5 s later and is gone 2 s after that.
        HitFromBelow(0.19f);
        Run("key RightArrow 0.3", "wait 0.5");
        Assert.True(Player.BatTu);
        Assert.Equal("3000", Text("ScoreView"));
        Run("wait 8.5");
        Assert.True(Player.BatTu);
        Run("wait 2");
        Assert.False(Player.BatTu);
        // N reloads 1-2 (reached by the pipe) and the power-ups are gone.
        Run("key N", "wait 0.3");
        Assert.True(Player.IsChild && !Player.CanAttack);
    }

    [Fact]
    public void FireThrowsTwoBulletsAtMostAndKillsAWalker()
    {
        Fire();
        At(5.3f);
        Run("key RightArrow 1", "wait 8", "click Play", "wait 0.5");
        Assert.Equal("1-3", Text("MapView"));
        var walker = All<Monster2>().Single();
        // Three throws 0.1 s apart, by key, touch and key, leave only two bullets. Within 2 s the
        // walker is dead.
        Run("key LeftControl 0.05", "wait 0.1", "touch Fire 0.05", "wait 0.1", "key LeftControl 0.05", "wait 0.1");
        Assert.Equal(2, All<PlayerBullet>().Length);
        Run("wait 2");
        Assert.False(walker.IsLife);
    }

    [Fact]
    public void HurtShrinksWithProtectionThenKills()
    {
        StartLevel("11");
        Big();
        Run("wait 0.3");
        Assert.True(Player.IsChild && Player.isProtected);
        Assert.Equal("3", Text("LiveView"));
        // Protection still holds after 1.8 s and has ended by 2.3 s. Then the walker one unit to
        // the right costs a life, 3 to 2.
        Run("wait 1.5");
        Assert.True(Player.isProtected);
        Run("wait 0.5");
        Assert.False(Player.isProtected);
        At(All<Monster1>().Single().transform.position.x - 1);
        Run("wait 1");
        Assert.Equal("2", Text("LiveView"));
    }

    [Fact]
    public void DeathShowsBoardOrGameOver()
    {
        Classic(2, 2, 2);
        // With 2 lives, falling into 2-2's pit shows the board with X1 and one life, and Play
        // restarts 2-2 at the start x.
        Fall();
        Assert.Equal("pages: HUD Board Complete", Pages);
        Assert.Equal(("WORLD 2-2", "X1", "1"), (Text("CompleteWorld"), Text("BoardLives"), Text("LiveView")));
        Run("click Play", "wait 0.5");
        Assert.Equal(("pages: HUD", "2-2"), (Pages, Text("MapView")));
        Assert.Equal(-4.29f, Player.transform.position.x, 0.05f);

        // Falling with the last life shows Gameover and resets the save to 1-1 with 3 lives. 3 s
        // later, 1-1 is playing again.
        Fall();
        Assert.Equal("pages: HUD Board Gameover", Pages);
        Assert.Equal((1, 1, 3), (PlayerPrefs.GetInt("CState"), PlayerPrefs.GetInt("CLevel"), PlayerPrefs.GetInt("CLife")));
        Run("wait 3");
        Assert.Equal(("pages: HUD", "1-1", "3"), (Pages, Text("MapView"), Text("LiveView")));

        Engine.Reset();
        Classic(1, 2, 2);
        Fall();
        Run("click Home", "wait 3");
        Assert.Equal("pages: Home", Pages);
    }

    [Fact]
    public void TimerRunsOutCostsALife()
    {
        StartLevel("11");
        Run("wait 1.6");
        Assert.Equal("03:59", Text("TimeView"));
        Big();
        At(17.5f);
        // With GameTime at 1, 2.1 s runs the clock to 00:00 and costs a life, 3 to 2. The big
        // player is small again 2 s later, and the board opens 1 s after that.
        TimeCountDown.Instance.GameTime = 1;
        Run("wait 2.1");
        Assert.Equal(("00:00", "2"), (Text("TimeView"), Text("LiveView")));
        Assert.False(Player.IsChild);
        Run("wait 2");
        Assert.True(Player.IsChild);
        Run("wait 1");
        Assert.Equal("pages: HUD Board Complete", Pages);
    }

    [Fact]
    public void PipesLoadSubMapAndNextLevel()
    {
        StartLevel("11");
        PipeDown(13.35f);
        // The pipe at 13.35 leads to a sub-map: the player ends at x -4.01, and four colliders
        // carry the tag C.
        Assert.Equal(-4.01f, Player.transform.position.x, 2);
        Assert.Equal(4, All<Collider2D>().Count(c => c.tag == "C"));

        Engine.Reset();
        StartLevel("11");
        Assert.Contains("\nNumber at x=16.15 y=-1.08: 1\n", Show());
        PipeDown(16.15f);
        Assert.Equal("1-2", Text("MapView"));
    }

    [Fact]
    public void FlagScoresSlidesAndCompletes()
    {
        StartLevel("11");
        At(18.8f);
        Run("key RightArrow 0.3", "wait 0.3");
        // From ground height at 18.8 the touch scores 340. After 6 s, fireworks have sounded, the
        // player is near 25.73 (19.23 + 6.5) and the save points at 1-2.
        Assert.Equal("340", Text("ScoreView"));
        Run("wait 6");
        Assert.True(Logged("[sound] Firework"));
        Assert.Equal(19.23f + 6.5f, Player.transform.position.x, 1);
        Assert.Equal(("pages: HUD Board Complete", "WORLD 1-2"), (Pages, Text("CompleteWorld")));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("CState"), PlayerPrefs.GetInt("CLevel")));
        Run("click Play", "wait 0.5");
        Assert.Equal("1-2", Text("MapView"));
    }

    // The flag's score by the height of the touch: the pole is cut in seven bands.
    [Theory]
    [InlineData(-1.68f, "200")]
    [InlineData(-0.39f, "600")]
    public void FlagScoreGrowsWithHeight(float y, string score)
    {
        StartLevel("11");
        At(18.8f, y);
        // From y -1.68 the pop reads 200; from -0.39 it reads 600.
        Run("key RightArrow 0.3", "wait 0.15");
        Assert.Contains(score, Pops);
    }

    // 6-1's steps: from the top one a running jump touches the pole in its top band.
    [Fact]
    public void FlagTopBandIsReachedFromTheSteps()
    {
        StartLevel("61");
        Run("key RightArrow 1", "wait 0.3", "key Space 0.4", "wait 1");
        Run("key RightArrow 0.45", "key Space 0.4", "wait 1", "key RightArrow 0.6", "key Space 0.4", "wait 1");
        Assert.Contains("5000", Pops);
    }
}
