/*
 * Plays rounds through the Game harness and checks the scene they leave behind. Tap starts a
 * round, Steer plays a number of landings with an optional second argument, and Lose ends it on
 * the game over screen. Checks read the ball, camera, platforms and audio sources together with
 * screen text. They also read the PlayGamesPlatform records of achievements, scores and saved
 * games. Some tests tune Game.Manager.settings before the tap to force colour changes, coins or
 * letters.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 11: the menu, a round and the game over screen, driven by the example's commands.</summary>
public class PlayTests
{
    /// <summary>
    /// Uses the x scale of the platform's BoxCollider transform, found even when inactive, as its
    /// width. Comparisons with 1 tell shrunk platforms from grown ones.
    /// </summary>
    static float Width(Platform platform)
    {
        return platform.GetComponentInChildren<BoxCollider>(true).transform.localScale.x;
    }

    [Fact]
    public void Launch_FirstShowsOnlyTheHint_LaterBestAndCoins()
    {
        // A fresh install shows only the hint and BEST: 0, with no shop button.
        using (var game = new Game())
        {
            var screen = game.Do("wait 0.1");
            Assert.Contains("Hint: TAP TO PLAY", screen);
            Assert.Contains("MainBest: BEST: 0", screen);
            Assert.DoesNotContain("ShopButton", screen);

            // A tap, release and back complete the first launch. The restart with 12 coins then
            // shows the coin count and the three menu buttons adjacent in this order.
            game.Do("tap", "release", "back");
            game.Restart(() => PlayerPrefs.SetInt("CoinsCount", 12));
            screen = game.Do("wait 0.1");
            Assert.DoesNotContain("Hint", screen);
            Assert.Contains("MainCoins: 12", screen);
            Assert.Contains("ShopButton SettingsButton ColorButton", screen);
        }
    }

    [Fact]
    public void TapToPlay_StartsTheBall_PlatformsComeFasterAndShrink()
    {
        using (var game = new Game())
        {
            // The tap sets the ball rising within 0.2 seconds. After 12 landings the speed exceeds
            // minSpeed and at least one platform is narrower than 1.
            game.Do("wait 1", "tap");
            Assert.Equal(MenuState.GAME, Game.Window);
            float ballY = Game.Manager.CurrentBall.transform.localPosition.y;
            game.Do("wait 0.2");
            Assert.True(Game.Manager.CurrentBall.transform.localPosition.y > ballY);
            game.Steer(12, 0.4f);
            Assert.True(Game.Manager.Speed > Game.Manager.settings.minSpeed);
            Assert.Contains(Game.Manager.Platforms, p => Width(p) < 1f);
        }
    }

    [Fact]
    public void Steer_DragMovesTheBall_CameraFollows()
    {
        using (var game = new Game())
        {
            // A drag of 700 moves the ball past x 0.5. The camera follows at cameraMoveRatio times
            // that x, checked to three decimals.
            game.Do("wait 1", "tap", "drag 700", "wait 0.1");
            float x = Game.Manager.CurrentBall.transform.position.x;
            Assert.True(x > 0.5f);
            Assert.Equal(x * Game.Manager.settings.cameraMoveRatio, Camera.main.transform.position.x, 3);
        }
    }

    [Fact]
    public void Land_CentreHitsBuildACombo_BonusGrowsPlatforms_OffCentreEndsIt()
    {
        using (var game = new Game())
        {
            // Seven centre landings give combo 7, and the third AudioSource plays the pitch Notes
            // gives for 6 and 0.
            game.Do("tap");
            game.Steer(7);
            Assert.Equal(7, Game.Manager.ComboCount);
            var notes = AudioManager.Instance.gameObject.GetComponents<AudioSource>();
            Assert.Equal(new Notes().Pitch(6, 0), notes[2].pitch);
            // The platform nearest z 2.4 is taken as the one just landed on. Its sprite and its
            // Center child have grown past their minimum sizes.
            var landed = Game.Manager.Platforms.OrderBy(p => Mathf.Abs(p.transform.localPosition.z - 2.4f)).First();
            Assert.True(landed.GetComponentsInChildren<SpriteRenderer>()[0].size.x > Game.Manager.settings.planeScaleMin);
            Assert.True(landed.transform.Find("Center").localScale.x > 1f);

            // The eighth centre hit scores 8 and pays exactly comboAward coins.
            game.Steer(1);
            Assert.Equal(8, Game.Manager.Score);
            Assert.Equal(Game.Manager.settings.comboAward, Game.Manager.CoinsCount);

            // Landing at 0.45 ends the combo and scores 9, leaving every platform wider than 1.1.
            // Achievement 1 reads 100, while achievement 2 was never reported.
            game.Steer(1, 0.45f);
            Assert.All(Game.Manager.Platforms, p => Assert.True(Width(p) > 1.1f));
            Assert.Equal(9, Game.Manager.Score);
            Assert.Equal(0, Game.Manager.ComboCount);
            Assert.Equal(100, PlayGamesPlatform.Instance.AchievementProgress["YOUR_ACHIEVEMENT_ID_1"]);
            Assert.False(PlayGamesPlatform.Instance.AchievementProgress.ContainsKey("YOUR_ACHIEVEMENT_ID_2"));
        }
    }

    [Fact]
    public void Colours_EveryRatePointsRecolourAndTurn_ThemeButtonIsKept()
    {
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            // With a colour change every 2 points, two landings and 1.1 seconds recolour platform
            // 3 and turn its base to 45 degrees.
            Game.Manager.settings.colorChangeRate = 2;
            var platform = Game.Manager.Platforms[3];
            var colour = platform.transform.Find("Base").GetComponent<MeshRenderer>().material.color;
            game.Do("tap");
            game.Steer(2);
            game.Do("wait 1.1");
            Assert.NotEqual(colour, platform.transform.Find("Base").GetComponent<MeshRenderer>().material.color);
            Assert.Equal(45f, platform.transform.Find("Base").localEulerAngles.y, 3);

            // From the menu, ColorButton switches to MOON, and after the restart the camera
            // background keeps the moon colour.
            game.Do("back", "click ColorButton");
            Assert.Equal(ColorState.MOON, UIColorSelecter.Instance.State);
            game.Restart();
            Assert.Equal(UIColorSelecter.Instance.moonColor, Camera.main.backgroundColor);
        }
    }

    [Fact]
    public void Coins_OnPlatformsAreCollected_CountShowsEverywhere()
    {
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            // Coin spawn rate 1 puts coins on the platforms. After 10 landings at least 3 were
            // taken, and every Coin in the scene belongs to a platform. The total shows on game
            // over and the main menu.
            Game.Manager.settings.coinSpawnRate = 1f;
            game.Do("tap");
            game.Steer(10, 0.4f);
            int coins = Game.Manager.CoinsCount;
            Assert.True(coins >= 3);
            Assert.Equal(Game.Manager.Platforms.Count(p => p.ItemOnPlatform is Coin), Object.FindObjectsOfType<Coin>().Length);
            Assert.Contains("NewBallCount: " + coins + "/200", game.Lose());
            Assert.Contains("MainCoins: " + coins, game.Do("click GameOverBackButton"));
        }
    }

    [Fact]
    public void Letters_AppearWhenTheWordTimerIsFree_AreCollected_PanelShowsProgress()
    {
        using (var game = new Game())
        {
            // With coins off and letters always spawned, 16 landings collect between one and three
            // letters of BALL.
            Game.Manager.settings.coinSpawnRate = 0f;
            Game.Manager.settings.letterRate = 1f;
            game.Do("tap");
            game.Steer(16);
            int progress = Game.Manager.CurrentWordProgress;
            Assert.InRange(progress, 1, 3);
            var letters = GameObject.Find("WordPanel").GetComponentsInChildren<Text>();
            Assert.Equal("BALL", string.Concat(letters.Select(l => l.text)));
            // Collected letters take the sun colour, and the next one waits at alpha 0.85.
            Assert.Equal(UIColorSelecter.Instance.sunColor, letters[progress - 1].color);
            Assert.Equal(0.85f, letters[progress].color.a, 3);

            // A letter left on a later platform moves to the next round's first platform and stays there.
            game.Lose();
            game.Do("click GameOverBackButton", "wait 1", "tap");
            game.Steer(5);
            game.Lose();
            // The menu screen after the second loss lists the carried letter as an item.
            Assert.Contains("item letter", game.Do("click GameOverBackButton"));
        }
    }

    [Fact]
    public void Miss_GameOverWithNewBest_Reports_Saves_ScreenshotAndFall()
    {
        using (var game = new Game())
        {
            // Two points on a fresh install is a new best: shown, stored, reported to the
            // achievement and leaderboard, and written to the cloud save.
            game.Do("tap");
            game.Steer(2);
            var screen = game.Lose();
            Assert.Equal(MenuState.GAME_OVER, Game.Window);
            Assert.Contains("GameOverBest: NEW BEST: 2", screen);
            Assert.Equal(2, Game.Manager.BestScore);
            Assert.Equal(100, PlayGamesPlatform.Instance.AchievementProgress["CgkIkMuz1KMQEAIQAg"]);
            Assert.Equal(2, PlayGamesPlatform.Instance.Scores.Last().Value);
            Assert.Contains("\"highScore\":2", System.Text.Encoding.ASCII.GetString(PlayGamesPlatform.Instance.SavedGames["PlayerProgress"]));
            // A screenshot is kept, and the ball has fallen below -5.
            Assert.NotNull(UIGameOverWindow.ScreenShot);
            Assert.True(Game.Manager.CurrentBall.transform.localPosition.y < -5f);
            // The buttons have slid to y 0 and the best label has reached full height, so both
            // animations have ended.
            Assert.Contains("GiftButton NewBallButton", screen);
            Assert.Equal(0f, GameObject.Find("Buttons").GetComponent<RectTransform>().anchoredPosition.y, 3);
            Assert.Equal(1f, GameObject.Find("GameOverBest").transform.localScale.y, 3);
        }
    }

    [Fact]
    public void Back_FromGameOverOrInAGame_NewRoundAndMainMenu()
    {
        using (var game = new Game())
        {
            game.Do("tap");
            game.Steer(1);
            game.Lose();
            // Back from game over resets the score and puts the first platform at z 2.5 again.
            game.Do("click GameOverBackButton");
            Assert.Equal(MenuState.MAIN, Game.Window);
            Assert.Equal(0, Game.Manager.Score);
            Assert.Equal(2.5f, Game.Manager.Platforms[0].transform.localPosition.z);

            // Back during a round stops it and leaves only the main window on the UIStack.
            game.Do("tap", "wait 0.3", "back");
            Assert.Equal(MenuState.MAIN, Game.Window);
            Assert.False(Game.Manager.IsGameStarted);
            Assert.Single(UIManager.Instance.UIStack);
        }
    }

    [Fact]
    public void Screenshot_ShownWithScore_SavedAsPngOnSecondPress()
    {
        using (var game = new Game())
        {
            game.Do("tap");
            game.Steer(1);
            game.Lose();
            // The first press opens the screenshot view with score 1. The second saves Screen1.png
            // under the data folder, starting with the PNG signature, and returns to GAME_OVER.
            var screen = game.Do("click ScreenshotButton");
            Assert.Equal(MenuState.SCREENSHOOT, Game.Window);
            Assert.Contains("ScreenshotScore: 1", screen);
            game.Do("click ScreenshotButton", "wait 0.5");
            var png = File.ReadAllBytes(Path.Combine(game.Data, "Screens", "Screen1.png"));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            Assert.Equal(MenuState.GAME_OVER, Game.Window);

            // The next game over's screenshot replaces this one, which is released.
            var first = UIGameOverWindow.ScreenShot;
            game.Do("click GameOverBackButton", "wait 1");
            game.Lose();
            // Uses Unity's overloaded == rather than Assert.Null, because a destroyed object
            // compares equal to null while its reference is still set.
            Assert.True(first == null);
            Assert.NotNull(UIGameOverWindow.ScreenShot);
        }
    }

    [Fact]
    public void AchievementsAndLeaderboardButtons_ShowThem()
    {
        using (var game = new Game())
        {
            // Both buttons work from game over and each leaves its line in Output.
            game.Lose();
            game.Do("click AwardsButton", "click LeaderboardButton");
            Assert.Contains("Achievements UI", game.Output.ToString());
            Assert.Contains("Leaderboard UI", game.Output.ToString());
        }
    }
}
