/*
 * Plays the example's scenes from end to end. Each test loads a scene and drives it with text
 * commands such as click, press, release and wait through Commands.Do, then reads the live
 * objects, their components and PlayerPrefs. Every command has to answer with an empty string, so
 * any other answer fails the test. The engine's state is static, so the constructor resets prefs,
 * keys, time scale, the quit flag and the random seed before each test, and the tests run one at a
 * time. Find sees only alive objects, which is how shown and hidden panels are told apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through its commands; the engine's state is static.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before each one. Seed 7 makes
    /// UnityEngine.Random give the same sequence on every run.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        foreach (var key in Enum.GetValues<KeyCode>()) Input.Hold(key, false);
        (Time.timeScale, Host.Quit) = (1, false);
        UnityEngine.Random.InitState(7);
        Commands.Start();
    }

    static void Do(params string[] lines) => Assert.All(lines, line => Assert.Equal("", Commands.Do(line)));

    /// <summary>
    /// LoadScene only records the name. Host.Frame builds the scene at the end of a frame and
    /// starts its components on the next, which the two waits leave room for.
    /// </summary>
    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Do("wait 2");
    }

    /// <summary>
    /// play n is 1 for each seat past count: Players(2) sets play1 and play2 to 0 and play3 and
    /// play4 to 1, the same values that clicking Plays2 must save.
    /// </summary>
    static void Players(int count)
    {
        for (int n = 1; n <= 4; n++) PlayerPrefs.SetInt("play" + n, n > count ? 1 : 0);
        PlayerPrefs.SetInt("UIcardAmount", count);
    }

    /// <summary>
    /// Searches only alive objects, so an inactive or destroyed object gives null.
    /// </summary>
    static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
    static string SpriteOf(string name) => Find(name).GetComponent<Image>().sprite.name;
    static string Look(string name) => Find(name).GetComponent<Animator>().runtimeAnimatorController.name;
    static PlataformSpawner Spawner() => Find("PlataformSpawner").GetComponent<PlataformSpawner>();
    /// <summary>
    /// Puts the player inside the Kill trigger, which Scenes builds at y -8.
    /// </summary>
    static void Kill(string player) => Find(player).transform.position = new Vector2(0, -8);

    [Fact]
    public void MenuOpensEachSceneAndEscapeComesBack()
    {
        // Achievements shares the Store builder, but Host.Scene still reports the name that was
        // asked for.
        foreach (var (button, scene) in new[] { ("PlayScene", "Play"), ("OptionsScene", "Options"), ("StoreScene", "Store"), ("AchievementsScene", "Achievements") })
        {
            Do($"click ButtonFunc {button}", "wait 1");
            Assert.Equal(scene, Host.Scene);
            // Hold adds the key to pressed only once and Frame clears pressed after Update, so
            // each press is a single key-down.
            Do("press escape", "wait 1", "release escape", "wait 1");
            Assert.Equal("Menu", Host.Scene);
        }
        // The first Quit click shows the inactive ExitPanel and the second hides it again;
        // ExitGame then sets Host.Quit.
        Do("click ButtonFunc Quit");
        Assert.NotNull(Find("ExitPanel"));
        Do("click ButtonFunc Quit");
        Assert.Null(Find("ExitPanel"));
        Do("click ExitGame");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void EscapeInTheGameOpensTheExitPanel()
    {
        Open("Game");
        Do("press escape", "wait 1", "release escape", "wait 1");
        Assert.Equal("Game", Host.Scene);
        Assert.NotNull(Find("ExitPanel"));
        Do("press escape", "wait 2", "release escape", "wait 1");
        Assert.Null(Find("ExitPanel"));
    }

    [Fact]
    public void PlayerCountSetsWhoPlaysAndOpensItsSelection()
    {
        // Each pass reopens Play and checks the prefs its count writes; for example, count 3
        // leaves play4 as the only 1.
        for (int count = 1; count <= 4; count++)
        {
            Open("Play");
            Do($"click Plays{count}", "wait 1");
            Assert.Equal("Players" + count, Host.Scene);
            Assert.Equal(count, PlayerPrefs.GetInt("UIcardAmount"));
            Assert.Equal(Enumerable.Range(1, 4).Select(n => n > count ? 1 : 0), Enumerable.Range(1, 4).Select(n => PlayerPrefs.GetInt("play" + n)));
        }
        // After the loop the last selection scene, Players4, is open.
        Do("click EnterGame", "wait 1");
        Assert.Equal("Game", Host.Scene);
        // DeadScene is opened directly, so its restart button is checked without playing a match.
        Open("DeadScene");
        Do("click restartButton", "wait 1");
        Assert.Equal("Game", Host.Scene);
    }

    [Fact]
    public void ClearPrefsDeletesTheSettingsAndGoesToTheMenu()
    {
        Open("Options");
        Do("click HardFunction", "click ToggleFX", "click ClearPrefs", "wait 1");
        Assert.Equal("Menu", Host.Scene);
        // Both read 0 because GetInt gives 0 for a deleted key, which undoes the 10 saved by Hard
        // and the toggle.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Difficult"), PlayerPrefs.GetInt("PostProcessingTrigger")));
    }

    [Fact]
    public void PostProcessingIsToggledSavedAndApplied()
    {
        // Prefs carry over between the passes, so the first ToggleFX turns post-processing on and
        // the second turns it off. Each state is checked on the button, after reopening Options,
        // and by whether Game keeps an alive PostProcess object.
        foreach (var (state, on) in new[] { ("On", true), ("Off", false) })
        {
            Open("Options");
            Do("click ToggleFX");
            Assert.Equal("PostProcess" + state, SpriteOf("PostProcessButton"));
            Open("Options");
            Assert.Equal("PostProcess" + state, SpriteOf("PostProcessButton"));
            Open("Game");
            Assert.Equal(on, Find("PostProcess") != null);
        }
    }

    [Fact]
    public void DifficultyIsSavedAndLightsItsOwnButtonOnly()
    {
        // Expected saved values are Hard 10, Medium 25 and Easy 50. For Hard the buttons must read
        // EasyOff, MediumOff and HardOn, both right after the click and after reopening.
        foreach (var (level, value) in new[] { ("Hard", 10), ("Medium", 25), ("Easy", 50) })
        {
            var expected = new[] { "Easy", "Medium", "Hard" }.Select(b => b + (b == level ? "On" : "Off"));
            Open("Options");
            Do($"click {level}Function");
            Assert.Equal(value, PlayerPrefs.GetInt("Difficult"));
            Assert.Equal(expected, new[] { "Easy", "Medium", "Hard" }.Select(b => SpriteOf(b + "Button")));
            Open("Options");
            Assert.Equal(expected, new[] { "Easy", "Medium", "Hard" }.Select(b => SpriteOf(b + "Button")));
        }
    }

    [Fact]
    public void SelectionArrowsWrapRoundAndSaveIsReopened()
    {
        // Both players start on index 0. For the second player (index 1), stepping back from Red
        // wraps to the last colour, Pink, and from Minotro to the last of three characters,
        // Wizard; stepping forward wraps back to Red and Minotro.
        Open("Players2");
        Do("click NegativeColor 1", "click NegativeAnim 1");
        Assert.Equal(("Pink", "WizardPink"), (SpriteOf("Color2"), Look("Preview2")));
        Do("click PlusColor 1", "click PlusAnim 1");
        Assert.Equal(("Red", "MinotroRed"), (SpriteOf("Color2"), Look("Preview2")));
        // The first player steps colour twice (Red to Yellow to Blue, index 2) and character once
        // (Knight, index 1), saved under color1 and animation1.
        Do("click PlusColor 0", "click PlusColor 0", "click PlusAnim 0", "click Save");
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("color1"), PlayerPrefs.GetInt("animation1")));
        Open("Players2");
        Assert.Equal(("Blue", "KnightBlue"), (SpriteOf("Color1"), Look("Preview1")));
        Assert.True(Find("Preview1").GetComponent<Animator>().GetBool("Walking"));
    }

    [Fact]
    public void PlayersMoveJumpFromTheGroundAndWearTheirSavedLook()
    {
        // With three players play4 is 1, so Player4 must be gone after 20 frames. Player 2's
        // colour 1 and animation 2 should give WizardYellow and the YellowOutline material.
        Players(3);
        PlayerPrefs.SetInt("color2", 1);
        PlayerPrefs.SetInt("animation2", 2);
        Open("Game");
        Do("wait 20");
        Assert.Null(Find("Player4"));
        var player = Find("Player2");
        var (animator, body) = (player.GetComponent<Animator>(), player.GetComponent<Rigidbody2D>());
        Assert.Equal(("WizardYellow", "YellowOutline"), (animator.runtimeAnimatorController.name, player.GetComponent<Renderer>().material.name));

        // LeftArrow and RightArrow make up Horizontal2 in Scenes.Register, the pair the test uses
        // for Player2. Holding left must lower x, flip the sprite and set Walking.
        float x = player.transform.position.x;
        Do("press LeftArrow", "wait 10");
        Assert.True(player.transform.position.x < x && player.GetComponent<SpriteRenderer>().flipX && animator.GetBool("Walking"));
        Do("release LeftArrow", "press RightArrow", "wait 10");
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Do("release RightArrow", "wait 3");
        Assert.False(animator.GetBool("Walking") || animator.GetBool("Jump"));

        // A jump from the ground gives upward speed. Once the player is falling, a second press is
        // expected not to lift it, since Scenes sets doubleJumps to 0 for every player.
        Do("press UpArrow", "wait 3", "release UpArrow", "wait 3");
        Assert.True(body.velocity.y > 0 && animator.GetBool("Jump"));
        while (body.velocity.y >= 0) Do("wait 1");
        Do("press UpArrow", "wait 2", "release UpArrow");
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void WavesSpawnPlatformsApartThatFallAndAreRemoved()
    {
        Open("Game");
        // With Kill gone, clones fall until they are removed another way, so the lowest height
        // reached, about -6, shows where that happens.
        UnityEngine.Object.Destroy(Find("Kill"));
        // Records each clone's first frame and position; later frames track only platforms, for
        // their lowest y.
        var seen = new Dictionary<GameObject, (int frame, Vector2 at)>();
        float lowest = 7;
        for (int frame = 0; frame < 700; frame++)
        {
            Do("wait 1");
            foreach (var obj in Host.Objects.Where(o => o.name.EndsWith("(Clone)")))
            {
                if (seen.TryAdd(obj, (frame, obj.transform.position)) || !obj.name.Contains("Platform")) continue;
                lowest = Math.Min(lowest, obj.transform.position.y);
                // 60 frames at time scale 1 make one second, so a platform that appeared at y 7
                // should have dropped 0.03 * 50 = 1.5, within 2%.
                if (frame - seen[obj].frame == 60) Assert.InRange(7 - obj.transform.position.y, 0.03 * 49, 0.03 * 51);
            }
        }
        var platforms = seen.Where(s => s.Key.name.Contains("Platform")).Select(s => s.Value.at).ToList();
        // At least 8 platforms appear in 700 frames, all at y 7; taken in pairs by order of first
        // sighting, the two of a pair stand at least 5.5 apart.
        Assert.True(platforms.Count >= 8 && platforms.All(at => at.y == 7));
        for (int i = 0; i < platforms.Count; i += 2) Assert.True(Math.Abs(platforms[i].x - platforms[i + 1].x) >= 5.5f);
        var powerUps = seen.Where(s => !s.Key.name.Contains("Platform")).Select(s => s.Value.at).ToList();
        Assert.NotEmpty(powerUps);
        // Each power-up appears one unit above a platform at the same x.
        Assert.All(powerUps, at => Assert.Contains(platforms, p => p.x == at.x && at.y == 8));
        Assert.InRange(lowest, -6, -5.95);
        // The first clone seen must be removed by the end.
        Assert.DoesNotContain(seen.Keys.First(), Host.Objects);

        // At three times the speed both clones fall faster, yet the power-up must stay one unit
        // above the platform.
        Time.timeScale = 3; // as the score speeds the game up
        var platform = UnityEngine.Object.Instantiate(Spawner().Plataforms[0], new Vector2(10, 7), default);
        var powerUp = UnityEngine.Object.Instantiate(Spawner().PowerUps[0], new Vector2(10, 8), default);
        Do("wait 30");
        Assert.Equal(1, powerUp.transform.position.y - platform.transform.position.y, 3);
    }

    [Fact]
    public void MovingPlatformPushesItsPlayerTowardItsTag()
    {
        // One player is set over a clone of the moving platform (index 1) and given 30 frames to
        // land. The platform's tag then sets which way the player drifts and the Animator bool
        // right.
        Players(1);
        Open("Game");
        var player = Find("Player1");
        player.transform.position = new Vector2(-3, 6);
        var platform = UnityEngine.Object.Instantiate(Spawner().Plataforms[1], new Vector2(-3, 5), default);
        Do("wait 30");
        foreach (var (tag, sign) in new[] { ("Right", 1), ("Left", -1) })
        {
            platform.tag = tag;
            float x = player.transform.position.x;
            Do("wait 20");
            Assert.Equal(sign, Math.Sign(player.transform.position.x - x));
            Assert.Equal(tag == "Right", platform.GetComponent<Animator>().GetBool("right"));
        }
    }

    [Fact]
    public void PowerUpsAddJumpsLivesAndCoinsAndVanish()
    {
        Players(1);
        Open("Game");
        Do("wait 20");
        var player = Find("Player1");
        // All six power-ups are placed on the player at once: coins 1 + 5 + 10 + 15 make the 31,
        // the heart lights the second heart, and each must leave the scene.
        var touched = Spawner().PowerUps.Select(p => UnityEngine.Object.Instantiate(p, player.transform.position, default)).ToList();
        Do("wait 2");
        Assert.Equal("31", Find("Coins1").GetComponent<Text>().text);
        Assert.Equal("HeartOn", Find("SecondHeart1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.All(touched, p => Assert.DoesNotContain(p, Host.Objects));

        var body = player.GetComponent<Rigidbody2D>();
        // W is pressed for Player1's jump. With the jump power-up, a second press while falling
        // must send it upward again, unlike in the movement test.
        Do("press W", "wait 3", "release W");
        while (body.velocity.y >= 0) Do("wait 1");
        Do("press W", "wait 2", "release W");
        Assert.True(body.velocity.y > 0);

        // The first fall spends the second heart and respawns the player at
        // PlataformSpawner.PlatformPosicion, between 7.5 and 8.5 high; the second fall removes it.
        Kill("Player1");
        Do("wait 2");
        Assert.Equal(PlataformSpawner.PlatformPosicion.x, player.transform.position.x, 3);
        Assert.InRange(player.transform.position.y, 7.5, 8.5);
        Assert.Equal("HeartOff", Find("SecondHeart1").GetComponent<SpriteRenderer>().sprite.name);
        Kill("Player1");
        Do("wait 2");
        Assert.Null(Find("Player1"));
    }

    [Fact]
    public void FallenPlayersTakeTheirPlacesAndDeadSceneShowsThem()
    {
        // Colours 0 to 3 make players 1 to 4 Red, Yellow, Blue and Pink, all with animation 0,
        // Minotro.
        for (int n = 1; n <= 4; n++) PlayerPrefs.SetInt("color" + n, n - 1);
        Open("Game");
        foreach (var player in new[] { "Player3", "Player1", "Player4", "Player2" })
        {
            Assert.Equal("Game", Host.Scene);
            Kill(player);
            Do("wait 2");
            Assert.Null(Find(player));
        }
        Do("wait 1");
        Assert.Equal("DeadScene", Host.Scene);
        // position n holds the 0-based number of the player in place n, the first to fall taking
        // place 1: Player3 fell first, so position1 is 2 and Place1 shows MinotroBlue.
        Assert.Equal(new[] { 2, 0, 3, 1 }, Enumerable.Range(1, 4).Select(n => PlayerPrefs.GetInt("position" + n)));
        Assert.Equal(new[] { "MinotroBlue", "MinotroRed", "MinotroPink", "MinotroYellow" }, Enumerable.Range(1, 4).Select(n => Look("Place" + n)));
    }

    [Fact]
    public void ScoreCountsSecondsAndSpeedsTheGameUp()
    {
        // The score must be 6 or 7 after 420 frames, and the time scale must equal 1 + sqrt(score)
        // / 10, about 1.2646 for a score of 7.
        PlayerPrefs.SetInt("Difficult", 10);
        Open("Game");
        UnityEngine.Object.Destroy(Find("Kill"));
        Do("wait 420");
        var text = Find("Score").GetComponent<TMPro.TextMeshProUGUI>().text;
        Assert.InRange(int.Parse(text), 6, 7);
        Assert.Equal(1 + Math.Sqrt(int.Parse(text)) / 10, Time.timeScale, 5);
    }

    [Fact]
    public void CardsBeyondThePlayerCountAreRemovedAndShowTheSavedLook()
    {
        // With two players only Card1 and Card2 remain, and player 2's colour 3 and animation 2
        // show as WizardPink.
        Players(2);
        PlayerPrefs.SetInt("color2", 3);
        PlayerPrefs.SetInt("animation2", 2);
        Open("Game");
        Assert.Equal(new[] { "Card1", "Card2" }, Host.Objects.Select(o => o.name).Where(n => n.StartsWith("Card")));
        Assert.Equal("WizardPink", Look("Card2"));
    }

    [Fact]
    public void BackgroundLayersMoveAtTheirSpeedAndWrapToTheTop()
    {
        Open("Game");
        Do("wait 60");
        // After 60 frames Background1 should be near -0.05, and layers 1 to 5 should be lower by
        // 1, 2, 5, 10 and 15 times that amount.
        var heights = Enumerable.Range(1, 5).Select(n => Find("Background" + n).transform.position.y).ToList();
        Assert.InRange(-heights[0], 0.001 * 49, 0.001 * 51);
        Assert.Equal(new double[] { 1, 2, 5, 10, 15 }, heights.Select(y => Math.Round(y / heights[0])));
        // Placed just above the bottom margin of -10, the layer should be back near the top margin
        // of 10 within two frames.
        Find("Background5").transform.position = new Vector2(0, -9.99f);
        Do("wait 2");
        Assert.True(Find("Background5").transform.position.y > 9.9f);
    }

    // The end of a match of fewer than four players.
    [Fact]
    public void TwoPlayerMatchOpensDeadSceneOnceBothFall()
    {
        Open("Play");
        // Through the menu, Plays2 saves play3 and play4 as 1, so the match ends once both real
        // players fall rather than all four.
        Do("click Plays2", "wait 1", "click EnterGame", "wait 2");
        Kill("Player2");
        Do("wait 2");
        Assert.Equal("Game", Host.Scene);
        Kill("Player1");
        Do("wait 3");
        Assert.Equal("DeadScene", Host.Scene);
    }

    [Fact]
    public void CardsMarkTheirPlayerFromItsFallAndARestartClearsThem()
    {
        Players(2);
        Open("Game");
        // The DeadMark objects start inactive, so Find gives null until their player falls.
        Assert.Null(Find("DeadMark1") ?? Find("DeadMark2"));
        Kill("Player1");
        Do("wait 2");
        Assert.Equal((true, false), (Find("DeadMark1") != null, Find("DeadMark2") != null));
        Kill("Player2");
        // The restart builds a fresh Game scene whose marks are inactive again.
        Do("wait 3", "click restartButton", "wait 2");
        Assert.Equal("Game", Host.Scene);
        Assert.Null(Find("DeadMark1") ?? Find("DeadMark2"));
    }
}
