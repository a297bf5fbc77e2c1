/*
 * Drives the Main_Menu scene through host commands run by Harness.Do ("call", "set", "wait",
 * "key") and checks the outcome in Configurables, PlayerPrefs and the UI components. Fresh starts
 * the harness with no scene, lets an optional seed write prefs, and only then loads the menu, so
 * the game reads the seeded data when it starts. FirstRun adds the nickname and avatar
 * registration on top of Fresh, and Restart starts again on a copy of the same prefs file. Find,
 * Config and At are short readers for the assertions.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu jobs, typed at the host as a player would, on the Main_Menu scene as its builder joins it.</summary>
public class MenuTests
{
    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static Configurables Config
    {
        get { return Configurables.Instance; }
    }

    static GameObject At(string path)
    {
        return Build.Find(path);
    }

    /// <summary>A fresh install started; the loading screen is gone.</summary>
    static void Fresh(Action seed = null)
    {
        Harness.Start(null);
        // The seed runs after Harness.Start has made a new prefs file but before the scene loads,
        // so anything it writes is what the game finds at start-up.
        if (seed != null) seed();
        Scenes.Load("Main_Menu");
        // One second of frames takes the loading screen away before the test touches anything.
        Harness.Do("wait 1");
    }

    /// <summary>The first run up to the main menu: touch, nickname, avatar, registration with the game server; an early command runs before the touch.</summary>
    static void FirstRun(string early = null)
    {
        Fresh();
        // MenuTutorialsShowOnceAndPass uses this slot to press a button before the first touch.
        if (early != null) Harness.Do(early);
        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("set Canvas/Registry/Nickname/Field rider");
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("wait 1");
        Harness.Do("call RegistryController SelectAvatar 2");
        Harness.Do("call Canvas/Registry/Avatar/Submit Press");
        Harness.Do("wait 3");
    }

    /// <summary>The host quits and starts again on the same saved data.</summary>
    static void Restart()
    {
        Harness.Restart();
        Harness.Do("wait 1");
    }

    [Fact]
    public void StartAsksANicknameOnlyOnTheFirstRun()
    {
        Fresh();
        MainMenuStatic menu = Find<MainMenuStatic>();
        // The version label is "v", the app version, ".u" and the engine version, joined in that
        // order.
        Assert.Equal("v" + Application.version + ".u" + Application.unityVersion, At("Canvas/Version").GetComponent<Text>().text);
        // A fresh install starts with 1000 coins, shown with a thousands separator, and 5 hearts.
        Assert.Equal("1,000", menu.CoinField.text);
        Assert.Equal("5", menu.HeartField.text);

        Harness.Do("call MainMenuStatic PlayerTouched");
        // The nickname panel cannot be closed on the first run, so a name has to be entered.
        Assert.False(Find<RegistryController>().NicknameCloseButton.interactable);
        Harness.Do("set Canvas/Registry/Nickname/Field rider");
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("wait 1");
        // The avatar is submitted without SelectAvatar, so the preselected one is kept.
        Harness.Do("call Canvas/Registry/Avatar/Submit Press");
        Harness.Do("wait 3");
        Assert.True(menu.MainMenuPanel.gameObject.activeSelf);

        // After the restart a touch goes straight to the main menu, and the name from the first
        // run is still there.
        Restart();
        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("wait 1");
        Assert.True(Find<MainMenuStatic>().MainMenuPanel.gameObject.activeSelf);
        Assert.Equal("rider", Find<ProfilePanelController>().NameField.text);
    }

    [Fact]
    public void SettingsAreKeptAndApplied()
    {
        Fresh();
        Harness.Do("call MainMenuStatic ShowSetting");
        Harness.Do("set Canvas/Setting/Music false");
        // The hand toggles exclude each other: turning LeftHand on turns RightHand off.
        Harness.Do("set Canvas/Setting/LeftHand true");
        Assert.False(Config.GetMusic());
        Assert.True(Config.GetLeftHand());
        Assert.False(At("Canvas/Setting/RightHand").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void NicknameAvatarProfileAndAchievementReward()
    {
        // The '!'-separated status is seeded before start-up; the profile later shows the first
        // value as total coins (150) and the second as sticks broken (60).
        Fresh(() => PlayerPrefs.SetString("PlayerStatus", "150!60!0!0!0!0!0!0!0!0!"));
        // A 30-second dialog clip keeps DialogSource playing until the check at the avatar step.
        Resources.Load<RegistryProperty>("RegistryProperty").DialogsClip.length = 30f;
        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("set Canvas/Registry/Nickname/Field \"\"");
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("set Canvas/Registry/Nickname/Field admin7");
        // Both the empty name and "admin7" are refused: the alert shows and the stored nickname
        // stays empty.
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("wait 1");
        Assert.True(Find<RegistryController>().NicknameAlert.activeSelf);
        Assert.Equal("", Config.GetNickname());

        Harness.Do("set Canvas/Registry/Nickname/Field rider");
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("wait 1");
        Assert.True(Find<AudioController>().DialogSource.isPlaying);   // the avatar line, from the avatar clip at the first open
        Harness.Do("call RegistryController SelectAvatar 3");
        Harness.Do("call Canvas/Registry/Avatar/Submit Press");
        Harness.Do("wait 3");
        ProfilePanelController profile = Find<ProfilePanelController>();
        Assert.Equal("rider", Config.GetNickname());
        Assert.Equal("Avatar_3", profile.AvatarField.sprite.name);
        Assert.Equal("150", profile.StatusPanel.TotalCoinField.text);
        // 60 sticks are past the first two stick tiers (10, 50).
        Assert.Equal(2, GameManager.Achiveindex[(int)PlayerStatusModel.TotalBreakStick]);

        // The achievement at index 0 has a reward ready; claiming it adds 50 coins (1000 + 50 =
        // 1050), and the button is then off, so it pays once.
        AchievementField coins = profile.GetComponentsInChildren<AchievementField>(true).First(f => f.GetIndex() == 0);
        Assert.True(coins.RewardButton.interactable);
        coins.RewardButton.onClick.Invoke();
        Harness.Do("wait 1");
        Assert.Equal(1050, Config.GetCoin());
        Assert.Equal("1,050", profile.CoinField.text);
        Assert.False(profile.GetComponentsInChildren<AchievementField>(true).First(f => f.GetIndex() == 0).RewardButton.interactable);
    }

    [Fact]
    public void ChapterPrePlayAndPlayLoadsTheChapter()
    {
        FirstRun();
        Harness.Do("call MainMenuStatic ShowChapter");
        Harness.Do("wait 3");
        Assert.Equal(Resources.Load<ChapterProperty>("ChapterProperty").Chapters[0].PersianName, At("Canvas/Chapters/Item0/Name").GetComponent<Text>().text);
        Harness.Do("call Canvas/Chapters/Item0/Play Press");
        Harness.Do("wait 1");
        Assert.True(At("Canvas/PrePlay").activeSelf);

        // Dragging Bolt onto Slot0 takes it into the run, as GetTakenPowerup shows after PlayGame.
        Harness.Do("call Canvas/PrePlay/Powerups/Bolt OnDragBegin");
        Harness.Do("call Canvas/PrePlay/Slots/Slot0 Drop");
        Harness.Do("call PrePlayController ShowStickPanel true");
        Harness.Do("wait 1");
        // With the slider at 4, the purchase costs 200 coins and adds 4 sticks: 1000 − 4 × 50 =
        // 800 and 15 + 4 = 19.
        Harness.Do("set Canvas/StickPanel/Slider 4");
        Harness.Do("call Canvas/StickPanel/Buy Press");
        Assert.Equal(800, Config.GetCoin());
        Assert.Equal(19u, Config.GetStick());

        // PlayGame loads the first chapter's scene with the chosen power-up.
        Harness.Do("call MainMenuDynamic PlayGame");
        Harness.Do("wait 2");
        Assert.Equal(new[] { PowerupType.Bolt }, Config.GetTakenPowerup());
        Assert.Equal("Chapter_Number_One", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UpgradesSpendCoinsAndAreRefusedWithoutEnough()
    {
        FirstRun();
        Harness.Do("call MainMenuStatic ShowUpgradeMenu");
        Harness.Do("wait 3");
        Harness.Do("call Canvas/Upgrade/Items/Content/Shield Press");
        // Two purchases raise Shield to level 2 and spend 600 coins in all, leaving 400.
        Harness.Do("call Canvas/Upgrade/Popup/Buy Press");
        Harness.Do("call Canvas/Upgrade/Popup/Buy Press");
        Assert.Equal(2, Config.GetPowerup(PowerupType.Shield).Level);
        Assert.Equal(400, Config.GetCoin());

        // With 400 coins the next level is refused: the level stays at 2 and the Buy button turns
        // off.
        Harness.Do("call UpgradeController UpgradeItem");
        Assert.Equal(2, Config.GetPowerup(PowerupType.Shield).Level);
        Assert.False(At("Canvas/Upgrade/Popup/Buy").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ShopPurchasesAnswerUnpaidAndSocialPagesPayOnce()
    {
        Fresh();
        Harness.Do("call MainMenuStatic ShowCoinShop");
        // The coin pack purchase does not go through: coins stay at 1000 and the message panel
        // shows its title.
        Harness.Do("call Shop/CoinPanel/Frame/Pack1 Press");
        Assert.Equal(1000, Config.GetCoin());
        Assert.Equal("ﺪﺷ ﻮﻐﻟ", At("Shop/Message/Panel/Title").GetComponent<Text>().text);

        Harness.Do("call MainMenuStatic ShowFreeShop");
        Assert.True(At("Shop/FreePanel").activeSelf);
        Assert.False(At("Shop/CoinPanel").activeSelf);
        // The first visit to the social page pays 100 coins and marks the item Done; a second
        // visit pays nothing more.
        Harness.Do("call Shop/FreePanel/Frame/Instagram Press");
        Harness.Do("wait 2");
        Assert.Equal(1100, Config.GetCoin());
        Assert.True(At("Shop/FreePanel/Frame/Instagram/Done").activeSelf);
        Harness.Do("call Shop/FreePanel/Frame/Instagram Press");
        Harness.Do("wait 2");
        Assert.Equal(1100, Config.GetCoin());
    }

    [Fact]
    public void ChestsTakeKeysAndCardsPayRewards()
    {
        Fresh();
        Harness.Do("call MainMenuStatic ShowTapsell");
        // Opening Chest2 leaves 3 keys and Chest0 then takes one more, leaving 2.
        Harness.Do("call Canvas/Chest/Chests/Chest2 Press");
        Assert.Equal(3u, Config.GetKey());
        Harness.Do("call Canvas/Chest/Chests/Chest0 Press");
        Assert.Equal(2u, Config.GetKey());
        Harness.Do("wait 2");
        // Each of the three cards is turned before Take appears.
        for (int i = 0; i < 3; i++)
        {
            Harness.Do("call Canvas/Chest/Cards/Cards/Card" + i + " Press");
        }
        Harness.Do("wait 1");
        Assert.True(At("Canvas/Chest/Cards/Take").activeSelf);

        Harness.Do("call Canvas/Chest/Cards/Take Press");
        // Sums the gain over the fresh-install values (1000 coins, 15 sticks, 3 Shield and 1
        // Magnet) and asks for at least 3 in all.
        int gained = Config.GetCoin() - 1000 + (int)Config.GetStick() - 15
            + Config.GetPowerup(PowerupType.Shield).Amount - 3 + Config.GetPowerup(PowerupType.Magnet).Amount - 1;
        Assert.True(gained >= 3);
        Assert.True(PlayerPrefs.HasKey("PlayerData"));
    }

    [Fact]
    public void CreditsShowAndGoBack()
    {
        FirstRun();
        Harness.Do("call MainMenuStatic ShowCredits");
        Harness.Do("wait 2");
        CreditsController credits = Find<CreditsController>();
        // After two seconds the credits have scrolled up, so the content's y is above 0.
        Assert.True(credits.Content.localPosition.y > 0f);
        Harness.Do("call Canvas/Credits/Close Press");
        Harness.Do("wait 3");
        Assert.False(credits.gameObject.activeSelf);
        Assert.True(Find<MainMenuStatic>().MainMenuPanel.gameObject.activeSelf);

        // A move's finish callback that moves on still gets the next move's callback.
        MainMenuController menu = Find<MainMenuController>();
        bool chained = false;
        // The outer callback starts a second move; the test passes only if that second move's
        // callback runs too.
        menu.MoveTo(MainMenuStatic.UiStatus.Credits, () => menu.MoveTo(MainMenuStatic.UiStatus.MainMenu, () => chained = true));
        Harness.Do("wait 2");
        Assert.True(chained);
    }

    [Fact]
    public void RateThenExit()
    {
        Fresh();
        // The first exit request opens the rate panel instead of quitting.
        Harness.Do("call MainMenuStatic ChekExit");
        Assert.True(At("Canvas/Rate").activeSelf);
        Assert.False(EngineLoop.QuitRequested);
        // The rate button prints the store link, which Harness.Do returns from the captured
        // output.
        string shown = Harness.Do("call Canvas/Rate/RateButton Press");
        Assert.Contains("bazaar://details", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        Assert.True(At("Canvas/Rate/ExitButton").activeSelf);
        // Once rated, the exit button shows and a second exit request quits.
        Harness.Do("call MainMenuStatic ChekExit");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void MenuTutorialsShowOnceAndPass()
    {
        // After registration the guide's message box is up and the pressed button has been moved
        // under the tutorial layer.
        FirstRun("call Canvas/TaplighButton Press");
        TutorialManagerUI guide = Find<TutorialManagerUI>();
        Assert.True(guide.MessageBoxDown.gameObject.activeSelf);
        Assert.Equal("Layer", Find<MainMenuStatic>().TaplighButt.transform.parent.name);
        Harness.Do("call Canvas/TutorialUI/Layer/TaplighButton Press");
        Harness.Do("call TutorialManagerUI ShowStep Shop");
        Harness.Do("wait 1");
        // Passing the step records tutorial_ui_Welcome as 1 and moves the button back under
        // Canvas.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_ui_Welcome"));
        Assert.Equal("Canvas", Find<MainMenuStatic>().TaplighButt.transform.parent.name);
        Assert.True(guide.MessageBoxDown.gameObject.activeSelf);
        Harness.Do("call Canvas/TaplighButton Press");
        Harness.Do("wait 1");
        Assert.True(guide.MessageBoxDown.gameObject.activeSelf);
        // Pass closes the message box for good; pressing the button again before it leaves it
        // open.
        Harness.Do("call TutorialManagerUI Pass");
        Harness.Do("wait 1");
        Assert.False(guide.MessageBoxDown.gameObject.activeSelf);

        // The chest panel is closed first so the chapter menu can open and show its own help.
        Harness.Do("call Canvas/Chest/Close Press");
        Harness.Do("call MainMenuStatic ShowChapter");
        Harness.Do("wait 4");
        Assert.True(At("Canvas/Tutorial/Background/ChaptersHelp").activeSelf);
        Harness.Do("call Canvas/Tutorial/Background/ChaptersHelp/Close Press");
        Harness.Do("wait 2");
        Assert.False(At("Canvas/Tutorial/Background").activeSelf);
        // Closing the chapter help saves UiTutorial with its first flag set to False.
        Assert.StartsWith("False", PlayerPrefs.GetString("UiTutorial"));
    }

    [Fact]
    public void KeysByVideoUntilThePointsAreUsed()
    {
        Fresh();
        int offered = 0;
        // The handler counts each available-ad event, one per video requested.
        Find<TapsellPlugin>().EvnAvailableAd += () => offered++;   // each video comes through the key zone's request
        Harness.Do("call MainMenuStatic ShowTapsell");
        // Three videos add keys and are counted as watched; after them the video button turns off,
        // and a fourth press adds no key.
        for (int i = 0; i < 3; i++)
        {
            Harness.Do("call Canvas/Chest/Video Press");
            Harness.Do("wait 1");
        }
        Assert.Equal(6u, Config.GetKey());
        Assert.Equal(3, Config.GetWatched());
        Assert.Equal(3, offered);
        Assert.False(Find<ChestPanel>().TapsellButton.interactable);
        Harness.Do("call Canvas/Chest/Video Press");
        Harness.Do("wait 1");
        Assert.Equal(6u, Config.GetKey());
    }

    [Fact]
    public void SavedDataSurvivesARestart()
    {
        FirstRun();
        Harness.Do("call MainMenuStatic ShowSetting");
        Harness.Do("set Canvas/Setting/Music false");
        Harness.Do("set Canvas/Setting/LeftHand true");
        // Exit saves the settings before the restart reads them back.
        Harness.Do("call MainMenuStatic Exit");

        Restart();
        Assert.Equal("rider", Config.GetNickname());
        // Avatar 2 and the starting 1000 coins and 15 sticks come back from the saved data.
        Assert.Equal(2, Config.GetAvatarId());
        Assert.Equal(1000, Config.GetCoin());
        Assert.Equal(15u, Config.GetStick());
        Assert.False(At("Canvas/Setting/Music").GetComponent<Toggle>().isOn);
        Assert.True(At("Canvas/Setting/LeftHand").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void AudioFollowsTheSettings()
    {
        Fresh();
        AudioController audio = Find<AudioController>();
        // Background music plays from the start, and opening the shop plays a dialog line.
        Assert.True(audio.GetComponent<AudioSource>().isPlaying);
        Harness.Do("call MainMenuStatic ShowShop");
        Assert.True(audio.DialogSource.isPlaying);
        Harness.Do("call MainMenuStatic ShowSetting");
        // The effects toggle drives the mixer's EffectVol: −80 when off and 0 when on.
        Harness.Do("set Canvas/Setting/Effect false");
        float effects;
        audio.Mixer.GetFloat("EffectVol", out effects);
        Assert.Equal(-80f, effects);
        Harness.Do("set Canvas/Setting/Effect true");
        audio.Mixer.GetFloat("EffectVol", out effects);
        Assert.Equal(0f, effects);
    }

    [Fact]
    public void DebuggerLogLogsAndGivesCurrencyAndStatus()
    {
        FirstRun();
        // The log text gains a newline, the message, a newline and a dashed rule.
        Harness.Do("call DebuggerLog AddLog synced");
        Harness.Do("set Canvas/DevTools/DebuggerLog/Amount 250");
        // The first submit uses the default option and adds 250 coins: 1000 + 250 shows as
        // "1,250".
        Harness.Do("call Canvas/DevTools/DebuggerLog/Submit Press");
        Harness.Do("call DebuggerLog SetOption 1");
        Harness.Do("call DebuggerLog SetStatusItem 2");
        // Option 1 with status item 2 sets the kill total to the same 250 and clears the sync
        // flag.
        Harness.Do("call Canvas/DevTools/DebuggerLog/Submit Press");
        Harness.Do("wait 1");
        Assert.Equal("\nsynced\n------", At("Canvas/DevTools/DebuggerLog/Log").GetComponent<Text>().text);
        Assert.Equal("1,250", Find<MainMenuStatic>().CoinField.text);
        Assert.Equal(250u, Config.GetPlayerStatus(PlayerStatusModel.TotalKill));
        Assert.False(Config.GetSyncData());
    }
}
