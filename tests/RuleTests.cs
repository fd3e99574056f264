/*
 * Checks the rules beneath the game one at a time: the timer and word properties on Game.Manager,
 * CloudVariables.ResolveWith, the Notes pitch table, UIManager's window stack and the bonus
 * window's payout. Most run inside a Game for its singletons; ResolveWith and Notes need none.
 */
using UnityEngine;
using Xunit;
using CloudVariables = GooglePlayServicesController.CloudVariables;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Timers_FreeRunningPulledIn_WordNumberWraps()
    {
        using (var game = new Game())
        {
            // Timers are set as an absolute time and read as what remains. Now plus 100 reads 99
            // or 100, a past time reads 0, and a far time is capped at giftDelay, with LastGift
            // stored within that span.
            var m = Game.Manager;
            int now = (int)TimerManager.Instance.UpTime;
            Assert.Equal(0, m.CurrentGiftTimer);
            m.CurrentGiftTimer = now + 100;
            Assert.InRange(m.CurrentGiftTimer, 99, 100);
            m.CurrentGiftTimer = now - 5;
            Assert.Equal(0, m.CurrentGiftTimer);
            m.CurrentGiftTimer = now + 99999;
            Assert.InRange(m.CurrentGiftTimer, m.settings.giftDelay - 1, m.settings.giftDelay);
            Assert.InRange(PlayerPrefs.GetInt("LastGift"), now, now + m.settings.giftDelay + 1);

            // The word timer is capped at wordDelay the same way.
            Assert.Equal(0, m.CurrentWordTimer);
            m.CurrentWordTimer = now + 99999;
            Assert.InRange(m.CurrentWordTimer, m.settings.wordDelay - 1, m.settings.wordDelay);

            // Progress 5 is refused after 4 on the current word. Setting the word number resets
            // progress to 0, and stepping past the last word wraps to 0.
            m.CurrentWordProgress = 4;
            m.CurrentWordProgress = 5;
            Assert.Equal(4, m.CurrentWordProgress);
            m.CurrentWordNumber = m.settings.words.Length - 1;
            Assert.Equal(0, m.CurrentWordProgress);
            m.CurrentWordNumber++;
            Assert.Equal(0, m.CurrentWordNumber);
        }
    }

    [Fact]
    public void ResolveWith_HigherScore_SummedCoins_SkinsOfBothLengths()
    {
        // Merging keeps the higher score and sums the coins. Skins are ORed index by index over
        // the longer array, so 3 and 2 entries give 3.
        var local = new CloudVariables { highScore = 5, coinCount = 10, skins = new[] { true, false, false } };
        local.ResolveWith(new CloudVariables { highScore = 9, coinCount = 7, skins = new[] { false, true } });
        Assert.Equal(9, local.highScore);
        Assert.Equal(17, local.coinCount);
        Assert.Equal(new[] { true, true, false }, local.skins);

        // A lower score leaves 9, and a longer incoming array lengthens skins to 4.
        local.ResolveWith(new CloudVariables { highScore = 1, coinCount = 0, skins = new[] { false, false, false, true } });
        Assert.Equal(9, local.highScore);
        Assert.Equal(new[] { true, true, false, true }, local.skins);

        // Merging null leaves coins at 17 but pads skins to 93 entries, keeping the true at index
        // 3.
        local.ResolveWith(null);
        Assert.Equal(17, local.coinCount);
        Assert.Equal(93, local.skins.Length);
        Assert.True(local.skins[3]);
    }

    [Fact]
    public void Notes_NamesWithAndWithoutSharp_BadLengthsGiveZero()
    {
        // Note names are looked up with or without a sharp. A name lacking an octave, or with a
        // two-digit one, gives 0.
        var notes = new Notes();
        Assert.Equal(0.5649748f, notes["D1"]);
        Assert.Equal(0.5945801f, notes["D#1"]);
        Assert.Equal(0f, notes["D"]);
        Assert.Equal(0f, notes["D#10"]);
        Assert.Equal(0.6674056f, notes.Pitch(3, 1));
        Assert.Equal(0.25000957f, notes.Pitch(9, 0));
    }

    [Fact]
    public void WindowStack_ShowPushesOnce_HideAndBackPop_BusyIgnoresChanges()
    {
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            var ui = UIManager.Instance;
            // Setting SETTINGS twice pushes it once, so the stack holds main and settings, and
            // main is hidden.
            ui.State = MenuState.SETTINGS;
            ui.State = MenuState.SETTINGS;
            Assert.Equal(2, ui.UIStack.Count);
            Assert.False(ui.mainWindow.gameObject.activeSelf);
            ui.State = MenuState.SHOP;
            // Hiding the top window pops back to settings and shows it again; Back then pops to
            // main.
            ui.shopWindow.Hide();
            Assert.Equal(MenuState.SETTINGS, ui.State);
            Assert.True(ui.settingsWindow.gameObject.activeSelf);
            ui.Back();
            Assert.Equal(MenuState.MAIN, ui.State);
            Assert.Single(ui.UIStack);
            // While IsBusy is set, both the state change and Back are ignored.
            ui.IsBusy = true;
            ui.State = MenuState.SHOP;
            ui.Back();
            Assert.Equal(MenuState.MAIN, ui.State);
            Assert.False(ui.shopWindow.gameObject.activeSelf);
        }
    }

    [Fact]
    public void BonusWindow_PaysInTenTicks_RemainderOnOk()
    {
        using (var game = new Game())
        {
            // 95 pays nothing by 4.3 seconds, 90 in tens by 4.9, and the 5 left on OK. 7 has no
            // whole ten, so all 7 arrive on OK.
            foreach (var bonus in new[] { 95, 7 })
            {
                int coins = Game.Manager.CoinsCount;
                UIManager.Instance.CurrentBonus = bonus;
                UIManager.Instance.State = MenuState.OPEN_BONUS;
                game.Do("wait 4.3");
                Assert.Equal(coins, Game.Manager.CoinsCount);
                game.Do("wait 0.6");
                Assert.Equal(coins + bonus / 10 * 10, Game.Manager.CoinsCount);
                game.Do("click BonusOkButton");
                Assert.Equal(coins + bonus, Game.Manager.CoinsCount);
            }
        }
    }
}
