/*
 * Drives the menus through the Game harness. Each test builds a Game, sometimes seeding
 * PlayerPrefs or the cloud save before start. It then sends commands such as "click X", "wait N",
 * "tap" and "back" through Do. Checks read the returned screen text, Game.Manager and UIManager
 * state, PlayerPrefs and the captured Output. Game.Window and Game.Manager are read statically, so
 * each test holds its Game in a using block. Restart reloads from the stored prefs, which is how
 * persistence is checked.
 */
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 to 24: the shop, the widgets and windows, the settings, ads and saves.</summary>
public class MenuTests
{
    /// <summary>
    /// Reads the material of the current ball's MeshRenderer on each access, so it reflects the
    /// latest skin change.
    /// </summary>
    static Material BallSkin
    {
        get { return Game.Manager.CurrentBall.GetComponent<MeshRenderer>().material; }
    }

    [Fact]
    public void Shop_CountsBuysRefusesSelectsAndRandomises_ChoiceKept()
    {
        // With 150 coins Item2 is refused and leaves coins at 150 and its SkinBall 2State at 0.
        // Item1 costs 100 and leaves 50, raising the opened count from 1/7 to 2/7.
        using (var game = new Game(prefs: () => { Game.NotFirstLaunch(); PlayerPrefs.SetInt("CoinsCount", 150); }))
        {
            Assert.Contains("OpenedCount: 1/7", game.Do("click ShopButton"));
            game.Do("click Item2");
            Assert.Equal(150, Game.Manager.CoinsCount);
            Assert.Equal(0, PlayerPrefs.GetInt("SkinBall 2State"));

            game.Do("click Item1");
            Assert.Equal(50, Game.Manager.CoinsCount);
            Assert.Same(Resources.Load<Material>("Ball/BallMat 1"), BallSkin);
            Assert.Contains("OpenedCount: 2/7", game.Do("click NewSkinOkButton"));
            // RandomButton stores -1 as SelectedSkin and darkens its top image. Clicking the owned
            // Item1 then selects it again, and Restart shows the choice survives a reload from
            // PlayerPrefs.
            game.Do("click RandomButton");
            Assert.Equal(-1, PlayerPrefs.GetInt("SelectedSkin"));
            Assert.Equal(UIColorSelecter.Instance.dark, GameObject.Find("RandomButtonTop").GetComponent<Image>().color);
            game.Do("click Item1");
            game.Restart();
            Assert.Equal(1, PlayerPrefs.GetInt("SelectedSkin"));
            Assert.Same(Resources.Load<Material>("Ball/BallMat 1"), BallSkin);
        }
    }

    [Fact]
    public void NewSkin_RevealedAfterPurchase_TapSkips_OkReturns()
    {
        // 100 coins buys Item1, which opens NEW_SKIN with its text still at zero scale.
        using (var game = new Game(prefs: () => { Game.NotFirstLaunch(); PlayerPrefs.SetInt("CoinsCount", 100); }))
        {
            game.Do("click ShopButton", "click Item1");
            Assert.Equal(MenuState.NEW_SKIN, Game.Window);
            Assert.Equal(Vector3.zero, GameObject.Find("NewSkinText").transform.localScale);
            // A tap and release skips the reveal: the text jumps to full scale and the box clears.
            // OK then returns to the shop rather than the menu.
            game.Do("tap", "release");
            Assert.Equal(Vector3.one, GameObject.Find("NewSkinText").transform.localScale);
            Assert.Equal(Color.clear, GameObject.Find("NewSkinBox").GetComponent<Image>().color);
            game.Do("click NewSkinOkButton");
            Assert.Equal(MenuState.SHOP, Game.Window);
        }
    }

    [Fact]
    public void Gift_ClaimedForABonus_ThenCountsDown()
    {
        using (var game = new Game())
        {
            // Lose reaches the game over screen, where the gift is offered.
            game.Lose();
            game.Do("click GiftButton");
            Assert.Equal(MenuState.OPEN_BONUS, Game.Window);
            // Five seconds lets the bonus finish paying before OK. The award is a multiple of 10
            // between 50 and 150. The gift timer restarts near giftDelay, allowing ten seconds for
            // the waits.
            game.Do("wait 5", "click BonusOkButton");
            Assert.InRange(Game.Manager.CoinsCount, 50, 150);
            Assert.Equal(0, Game.Manager.CoinsCount % 10);
            Assert.InRange(Game.Manager.CurrentGiftTimer, Game.Manager.settings.giftDelay - 10, Game.Manager.settings.giftDelay);
            var screen = game.Do("wait 2");
            // Only the prefix up to the tens of seconds is matched, so the exact second after
            // "wait 2" does not matter. While counting down, the gift button is not shown.
            Assert.Contains("GiftTimerText: 03:59:5", screen);
            Assert.DoesNotContain("GiftButton", screen);
        }
    }

    [Fact]
    public void Word_FinishedWordClaimed_NextWordAndItsCountdown()
    {
        // Word 2 at progress 4 counts as finished here. Losing shows a +80 award and the cross
        // mark, and claiming pays 80 coins and moves to the word COMBO.
        using (var game = new Game(prefs: () => { PlayerPrefs.SetInt("CurrentWord", 2); PlayerPrefs.SetInt("CurrentWordProgress", 4); }))
        {
            var screen = game.Lose();
            Assert.Contains("WordAward: +80", screen);
            Assert.True(GameObject.Find("WordCross").activeInHierarchy);
            game.Do("click WordButton", "wait 5", "click BonusOkButton");
            Assert.Equal(80, Game.Manager.CoinsCount);
            Assert.Equal("COMBO", Game.Manager.CurrentWord);
            // The new word starts hidden, each letter shown as "?", under its cooldown.
            screen = game.Do("wait 1");
            Assert.Contains("WordLetter0: ?", screen);
            Assert.Contains("WordTimerText: 00:04:5", screen);

            // The countdown ends; the next word's cooldown shows its timer again.
            Game.Manager.CurrentWordTimer = (int)TimerManager.Instance.UpTime - 1;
            // A timer one second in the past reads 0, as RuleTests shows, so the long wait lets
            // the screen drop the countdown.
            game.Do("wait 300");
            // Progress 5 completes COMBO, so the next loss offers it again. Claiming it must
            // restart the cooldown and show the timer once more.
            Game.Manager.CurrentWordProgress = 5;
            game.Do("click GameOverBackButton", "wait 1");
            game.Lose();
            game.Do("click WordButton", "wait 5", "click BonusOkButton");
            Assert.Contains("WordTimerText: 00:04:5", game.Do("wait 1"));
        }
    }

    [Fact]
    public void Bonus_BoxOpens_PaysInTicks_VideoForASecondBonus_TapSkips()
    {
        using (var game = new Game())
        {
            game.Lose();
            // Going online before opening the gift makes the video offer available in the bonus
            // window.
            game.Online = true;
            game.Do("click GiftButton", "wait 2.7");
            // At 2.7 seconds the box has faded to alpha 0 and the award text is readable. By 5
            // seconds in total all of it has been paid in.
            Assert.Equal(0f, GameObject.Find("BonusBox").GetComponent<Image>().color.a);
            int bonus = int.Parse(GameObject.Find("BonusAward").GetComponent<Text>().text);
            game.Do("wait 2.3");
            Assert.Equal(bonus, Game.Manager.CoinsCount);
            // The video adds a second bonus of 20 to 100 coins, and the tap and release skip its
            // count-up. Afterwards the video button is gone, and OK returns to GAME_OVER, where
            // the gift was opened.
            game.Do("click BonusVideoButton", "wait 3", "tap", "release");
            Assert.InRange(Game.Manager.CoinsCount - bonus, 20, 100);
            Assert.DoesNotContain("BonusVideoButton", game.Do("wait 3"));
            game.Do("click BonusOkButton");
            Assert.Equal(MenuState.GAME_OVER, Game.Window);
        }
    }

    [Fact]
    public void Video_WatchedFor50Coins()
    {
        // With seed 1 and a connection, the game over screen offers the video, as ConnectionCheck
        // also shows.
        using (var game = new Game(online: true, seed: 1))
        {
            game.Lose();
            // One rewarded video pays 50 coins, is logged to Output, and its button is gone within
            // half a second.
            game.Do("click VideoButton");
            Assert.Equal(50, Game.Manager.CoinsCount);
            Assert.Contains("Ad shown: rewardedVideo", game.Output.ToString());
            Assert.DoesNotContain("VideoButton", game.Do("wait 0.5"));
        }
    }

    [Fact]
    public void LikeUs_OpensTheStorePageOnce()
    {
        // Seed 5 with a connection offers the rate button. Clicking it logs the store URL and
        // disables the widget so it is not offered again.
        using (var game = new Game(online: true, seed: 5))
        {
            game.Lose();
            game.Do("click RateButton");
            Assert.Contains("OpenURL: market://details?id=com.example.game", game.Output.ToString());
            Assert.False(GameObject.Find("LikeUsWidget").GetComponent<LikeUsWidget>().IsEnabled);
        }
    }

    [Fact]
    public void Info_CoinsTowardsANewBall_LeadsToTheShop()
    {
        using (var game = new Game())
        {
            // NewBallCount counts coins towards 200. At 200 the panel switches to NEW BALL! after
            // a short wait, and its button opens the shop.
            Assert.Contains("NewBallCount: 0/200", game.Lose());
            Game.Manager.CoinsCount = 200;
            Assert.Contains("NewBallReady: NEW BALL!", game.Do("wait 0.1"));
            game.Do("click NewBallButton");
            Assert.Equal(MenuState.SHOP, Game.Window);
        }
    }

    [Fact]
    public void Settings_MusicSoundResetAccount_Back()
    {
        // Best score and coins start at 9, so the reset can be seen zeroing both.
        using (var game = new Game(prefs: () => { Game.NotFirstLaunch(); PlayerPrefs.SetInt("BestScore", 9); PlayerPrefs.SetInt("CoinsCount", 9); }))
        {
            Assert.Contains("MusicButtonLabel: MUSIC: ON", game.Do("click SettingsButton"));
            // Music and sound are stored as volume 0. The GetFloat default of 1 makes an unset key
            // fail the check. The first sign-in click signs out, so the label offers SIGN IN; a
            // second click signs in and flips it back.
            var screen = game.Do("click MusicButton", "click SoundButton", "click ResetButton", "click SignInButton");
            Assert.Contains("MusicButtonLabel: MUSIC: OFF", screen);
            Assert.Contains("SoundButtonLabel: SOUND: OFF", screen);
            Assert.Contains("SignInButtonLabel: SIGN IN", screen);
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 1f));
            Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume", 1f));
            Assert.Equal(0, Game.Manager.BestScore + Game.Manager.CoinsCount);
            Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
            Assert.Contains("SignInButtonLabel: SIGN OUT", game.Do("click SignInButton"));
            // Back from settings shows the reset best on the main menu.
            Assert.Contains("MainBest: BEST: 0", game.Do("click SettingsBackButton"));
        }
    }

    [Fact]
    public void BackKey_ClosesTheTopWindow_OnTheMenuFadesAndQuits()
    {
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            // Back closes only Settings, the top window.
            game.Do("click SettingsButton", "back");
            Assert.Equal(MenuState.MAIN, Game.Window);
            // Back on the main menu starts a fade. At 0.3 seconds no quit has been requested; by
            // 0.6 it has, and BlackHover is fully opaque.
            game.Do("back", "wait 0.3");
            Assert.False(Application.isQuitRequested);
            game.Do("wait 0.3");
            Assert.True(Application.isQuitRequested);
            Assert.Equal(1f, GameObject.Find("BlackHover").GetComponent<Image>().color.a);
        }
    }

    [Fact]
    public void Interstitial_OnEveryTenthReturnToTheMenu()
    {
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            // Eight Settings round trips show no interstitial, but the ninth shows the video ad.
            // Afterwards the UI is no longer busy, so input is accepted again.
            for (int i = 0; i < 8; i++)
                game.Do("click SettingsButton", "click SettingsBackButton");
            Assert.DoesNotContain("Ad shown: video", game.Output.ToString());
            game.Do("click SettingsButton", "click SettingsBackButton");
            Assert.Contains("Ad shown: video", game.Output.ToString());
            Assert.False(UIManager.Instance.IsBusy);
        }
    }

    [Fact]
    public void Progress_MergedFromTheCloudOnce_SavedLocallyAndToTheCloud()
    {
        // The cloud save holds best 7, 30 coins and skin 1 owned, against 5 local coins.
        var cloud = Encoding.ASCII.GetBytes("{\"highScore\":7,\"coinCount\":30,\"skins\":[true,false]}");
        using (var game = new Game(prefs: () => PlayerPrefs.SetInt("CoinsCount", 5), beforeStart: () => PlayGamesPlatform.Instance.SavedGames["PlayerProgress"] = cloud))
        {
            // After start the manager holds 30 coins, not 35, and skin 1 is unlocked in
            // PlayerPrefs.
            Assert.Equal(7, Game.Manager.BestScore);
            Assert.Equal(30, Game.Manager.CoinsCount);
            Assert.Equal(1, PlayerPrefs.GetInt("SkinBall 1State"));
            // Losing writes the progress both to the cloud slot and to the PlayerProgress pref.
            game.Lose();
            Assert.Contains("\"highScore\":7,\"coinCount\":30", Encoding.ASCII.GetString(PlayGamesPlatform.Instance.SavedGames["PlayerProgress"]));
            Assert.Contains("\"coinCount\":30", PlayerPrefs.GetString("PlayerProgress"));
            // Restarting with the same cloud data still gives 30 coins, so the cloud coins are not
            // added a second time.
            game.Restart(beforeStart: () => PlayGamesPlatform.Instance.SavedGames["PlayerProgress"] = cloud);
            Assert.Equal(30, Game.Manager.CoinsCount);
            Assert.Equal(30, GooglePlayServicesController.CloudVariables.CurrentProgress.coinCount);

            // The cloud save cannot be opened: the progress is still kept on the device.
            PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build());
            // With a default client configuration the saved game cannot be opened, yet the 45
            // coins still reach the local pref after the next loss.
            Game.Manager.CoinsCount = 45;
            game.Lose();
            Assert.Contains("\"coinCount\":45", PlayerPrefs.GetString("PlayerProgress"));
        }
    }

    [Fact]
    public void ConnectionCheck_DecidesTheLikeUsAndVideoOffers()
    {
        // Offline with seed 1, neither the video nor the rate button appears. Going online and
        // losing another round brings the video back.
        using (var game = new Game(seed: 1))
        {
            var screen = game.Lose();
            Assert.DoesNotContain("VideoButton", screen);
            Assert.DoesNotContain("RateButton", screen);
            game.Online = true;
            game.Do("click GameOverBackButton");
            Assert.Contains("VideoButton", game.Lose());
        }
    }
}
