// The chapter scene's jobs (JOBS.md 14-19, 24, 26) through the scene as its builder joins it, then the
// rules of a run: distance and boost, kills and coins into the result, revive prices.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    /// <summary>The chapter with the comic and the hand tutorial already seen: the countdown ends and the boost is offered.</summary>
    static void Offer(uint hearts = 1, System.Action seed = null)
    {
        // Starts with no scene so the settings below are written before the chapter loads; the
        // seed runs after them and still before Scenes.Load, so whatever it writes is already set
        // when the chapter starts.
        Harness.Start(null);
        Configurables.Instance.SetComic(false);
        Configurables.Instance.SetTutorial(true);
        // Hearts default to 1, so one enemy hit ends the run; tests that count a lost heart pass 3
        // and expect 2 afterwards.
        Configurables.Instance.SetMaxHeart(hearts);
        seed?.Invoke();
        Scenes.Load("Chapter_Number_One");
        // Four seconds take the countdown to the boost offer; Run waits 5 more so the offer passes
        // unbought.
        Harness.Do("wait 4");
    }

    /// <summary>The offer let pass: the hero runs on the chunks.</summary>
    static void Run(uint hearts = 1, System.Action seed = null)
    {
        Offer(hearts, seed);
        Harness.Do("wait 5");
    }

    /// <summary>
    /// Looks the object up by its full scene path and returns its component of type T; Text and the
    /// HUD checks go through it.
    /// </summary>
    static T Find<T>(string path) where T : Component
    {
        return Build.Find(path).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Find<Text>(path).text;
    }

    /// <summary>
    /// Searched afresh on every read, so each assertion sees the PlayerController in the scene at
    /// that moment, including after a revive.
    /// </summary>
    static PlayerController Player
    {
        get { return Object.FindObjectOfType<PlayerController>(); }
    }

    /// <summary>Takes an object of the tag from the pool and sets it where a chunk would, in world units.</summary>
    static GameObject Place(string tag, float x, float y)
    {
        // The pooled unit is switched on before SetProperty; the fixed LifeTime of 0.5 is what the
        // destructible platform test outlasts with its 0.6-second wait.
        GameObject go = Object.FindObjectOfType<ObjectPoolManager>().GetFreeUnitFromList(tag, false);
        go.SetActive(true);
        go.GetComponent<ObjectController>().SetProperty(new ObjectProperty { Tag = tag, Position = new Vector3(x, y, 0f), Scale = Vector3.one, Speed = 1.5f, BouncePower = 20f, LifeTime = 0.5f });
        return go;
    }

    /// <summary>A touch on the screen where the world point is seen.</summary>
    static void Touch(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 c = camera.transform.position;
        // The visible width in world units is 2 × orthographicSize × aspect, so the offset from
        // the camera is scaled by Screen.width over that width and shifted by half the screen; a
        // point at the camera's own x lands at Screen.width / 2, and one orthographicSize × aspect
        // to its right lands at the right edge.
        float x = (world.x - c.x) / (2f * camera.orthographicSize * camera.aspect) * Screen.width + Screen.width / 2f;
        float y = (world.y - c.y) / (2f * camera.orthographicSize) * Screen.height + Screen.height / 2f;
        // Invariant culture keeps a dot as the decimal mark in the command string, whatever the
        // machine's locale.
        Harness.Do("touch " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void RunLetPastTheBoostScrollsChunksAndCountsDistance()
    {
        Run();
        Assert.Equal(PlayerController.status.Run, Player._state);
        // The chunk's x must fall over the two seconds, showing the scroll, and the HUD distance
        // must grow with it.
        Transform chunk = Object.FindObjectOfType<ChunkController>().transform;
        float x = chunk.position.x;
        int before = int.Parse(Text("Chapter/Canvas/GUI/Distance"));
        Harness.Do("wait 2");
        Assert.True(chunk.position.x < x);
        Assert.True(int.Parse(Text("Chapter/Canvas/GUI/Distance")) > before);
        // Each tree on the rail draws by its own depth.
        SpriteRenderer[] trees = Object.FindObjectOfType<BackgroundGenerator>().GetComponentsInChildren<SpriteRenderer>();
        Assert.NotEmpty(trees);
        // The cast binds before the product: a tree at z 3.7 truncates to 3 and must have sorting
        // order -3, and one at z -2.5 must have 2.
        Assert.All(trees, t => Assert.Equal((int)t.transform.position.z * -1, t.sortingOrder));
    }

    [Fact]
    public void BoughtBoostAddsItsDistanceAndOffersTheSecond()
    {
        Offer();
        // Add_Point gets the offer's label path; the balance ending at 0 means this boost took the
        // whole 1000 that the refused 1500 boost in the next test leaves untouched.
        Harness.Do("call GUIController Add_Point Chapter/Canvas/GUI/Boost/Boost1000/Text");
        Assert.Equal(0, Configurables.Instance.GetCoin());
        Harness.Do("wait 5.5");
        Assert.True(Object.FindObjectOfType<GameManager>().GetDistance() >= 1000);
        // Once the first boost has run, the same label reads 1800, the price of the second offer.
        Assert.Equal("1800", Text("Chapter/Canvas/GUI/Boost/Boost1000/Text"));
    }

    [Fact]
    public void BoostWithTooFewCoinsOpensTheCoinShop()
    {
        Offer();
        // 1500 is more than the 1000 balance, so the coins stay, the shop opens on its coin tab
        // and the distance is still 0.
        Harness.Do("call GUIController Add_Point Chapter/Canvas/GUI/Boost/Boost1500/Text");
        Assert.Equal(1000, Configurables.Instance.GetCoin());
        Assert.True(Object.FindObjectOfType<ShopController>().CoinToggle.isOn);
        Assert.Equal(0, Object.FindObjectOfType<GameManager>().GetDistance());
    }

    [Fact]
    public void SpaceJumpsAndTheHeroLandsAgain()
    {
        Run();
        Harness.Do("key Space");
        // 0.3 s after Space the hero is above y 2; 1.5 s after it, the hero is back in Run.
        Harness.Do("wait 0.3");
        Assert.True(Player.transform.position.y > 2f);
        Harness.Do("wait 1.2");
        Assert.Equal(PlayerController.status.Run, Player._state);
    }

    [Fact]
    public void TouchedEnemyIsKilledByAThrownStick()
    {
        Run();
        uint sticks = Configurables.Instance.GetStick();
        // The wolf stands 6 units ahead at y 0.75; a touch on it must spend one stick and count
        // one kill within half a second.
        GameObject wolf = Place("Wolf_Type_1", 6f, 0.75f);
        Touch(wolf.transform.position);
        Harness.Do("wait 0.5");
        Assert.Equal(sticks - 1, Configurables.Instance.GetStick());
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().GetKills());
    }

    [Fact]
    public void TouchedClaspPullsTheHeroUpOnTheRope()
    {
        Run();
        GameObject clasp = Place("Clasp", 4f, 5f);
        Touch(clasp.transform.position);
        // The state turns to Throw at the touch itself, with no wait; 0.3 s later the clasp is
        // spent and the hero is either rising or already above y 2.
        Assert.Equal(PlayerController.status.Throw, Player._state);
        Harness.Do("wait 0.3");
        Assert.False(clasp.GetComponent<ClaspController>().GetActive());
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 0f || Player.transform.position.y > 2f);
    }

    [Fact]
    public void SpringThrowsTheHeroUp()
    {
        Run();
        // Set 0.3 units ahead at ground level, the spring is reached almost at once: 0.2 s later
        // the hero is above y 2.
        Place("Spring", 0.3f, 0.25f);
        Harness.Do("wait 0.2");
        Assert.True(Player.transform.position.y > 2f);
    }

    [Fact]
    public void DestructiblePlatformBreaksAfterItsLifeTime()
    {
        Run();
        GameObject platform = Place("Destructible", 0f, 0.1f);
        // Widened to 3 units under the hero; it must be solid, not a trigger, at 0.1 s and
        // inactive by 0.7 s, past the 0.5 s LifeTime that Place gives.
        platform.transform.localScale = new Vector3(3f, 0.2f, 1f);
        Harness.Do("wait 0.1");
        Assert.False(platform.GetComponent<Collider2D>().isTrigger);
        Harness.Do("wait 0.6");
        Assert.False(platform.activeSelf);
    }

    [Fact]
    public void EnemyHitCostsAHeartAndIsShot()
    {
        // With 3 hearts, a wolf placed 0.5 units ahead hits within 0.1 s, leaving 2, and that same
        // wolf counts as a kill.
        Run(3);
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 0.1");
        Assert.Equal(2, Player.GetHp());
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().GetKills());
    }

    [Fact]
    public void StompedShieldWolfLetsTheAxeThrowerOut()
    {
        Run(3);
        // The jump starts before the shield wolf is placed under the hero, so the hero comes down
        // on it: the wolf is gone, no heart is lost and an active axe thrower is in the pool.
        Harness.Do("key Space");
        Harness.Do("wait 0.5");
        GameObject shield = Place("Wolf_Type_2", 0f, 0.75f);
        Harness.Do("wait 1.5");
        Assert.False(shield.activeSelf);
        Assert.Equal(3, Player.GetHp());
        Assert.Contains(Object.FindObjectOfType<ObjectPoolManager>().GetObjectList("Wolf_Type_3"), e => e.activeSelf);
    }

    [Fact]
    public void ShooterThrowsAnAxeThatHitsTheHero()
    {
        Run(3);
        // Placed 8 units ahead, the thrower has 1.5 s to land an axe; the squirrel in the next
        // test starts 10 units ahead at y 1.5 and gets 2 s.
        Place("Wolf_Type_3", 8f, 0.75f);
        Harness.Do("wait 1.5");
        Assert.Equal(2, Player.GetHp());
    }

    [Fact]
    public void FlyingSquirrelComesAtTheHero()
    {
        Run(3);
        Place("Squirrel", 10f, 1.5f);
        Harness.Do("wait 2");
        Assert.Equal(2, Player.GetHp());
    }

    [Fact]
    public void CoinsAreCountedAndLeave()
    {
        Run();
        // A coin at the hero's place is taken within 0.1 s: it is pooled away, counted once in the
        // run and on the HUD, and its sound plays.
        GameObject coin = Place("Coin", 0.2f, 1f);
        Harness.Do("wait 0.1");
        Assert.False(coin.activeSelf);
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().GetCoins());
        Assert.Equal("1", Text("Chapter/Canvas/GUI/Coins"));
        Assert.True(Object.FindObjectOfType<AudioController>().EffectList.Collected_Coin.isPlaying);
    }

    [Fact]
    public void ChildIsCountedAndGrantsAPowerup()
    {
        Run();
        GameObject child = Place("Child", 0.2f, 1f);
        Harness.Do("wait 0.1");
        Assert.False(child.activeSelf);
        PowerupController powerups = Player.GetComponent<PowerupController>();
        // The test passes if any one of the four types is active; GetPowerupActive serves as the
        // predicate.
        Assert.Contains(new[] { PowerupType.Shield, PowerupType.Bolt, PowerupType.Dunky, PowerupType.Magnet }, powerups.GetPowerupActive);
    }

    [Fact]
    public void EveryPowerupTakenFromPrePlayIsUsed()
    {
        // The seed sets the taken powerups before the chapter loads, so each one is on hand for
        // TakePowerup.
        Run(1, () => Configurables.Instance.SetTakenPowerup(new[] { PowerupType.Shield, PowerupType.Bolt, PowerupType.Dunky, PowerupType.Magnet }));
        PowerupController powerups = Player.GetComponent<PowerupController>();
        foreach (PowerupType type in new[] { PowerupType.Shield, PowerupType.Bolt, PowerupType.Dunky, PowerupType.Magnet })
        {
            int amount = Configurables.Instance.GetPowerup(type).Amount;
            // Each use turns its powerup on and takes exactly one from the saved stock.
            Harness.Do("call GUIController TakePowerup " + type);
            Assert.True(powerups.GetPowerupActive(type));
            Assert.Equal(amount - 1, Configurables.Instance.GetPowerup(type).Amount);
        }
        // With all four on, the mushroom ahead loses its collider, the coin at y 2 above the run
        // line still adds to the run's coins, and the wolf's hit leaves the single heart in place.
        GameObject mushroom = Place("Mushroom", 6f, 0.75f);
        Place("Coin", 5f, 2f);
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1");
        Assert.Equal(1, Player.GetHp());
        Assert.False(mushroom.GetComponent<Collider2D>().enabled);
        Assert.True(Object.FindObjectOfType<GameManager>().GetCoins() >= 1);
    }

    [Fact]
    public void AChildPowerupDuringUseOrCooldownStartsItAfresh()
    {
        Run(1, () => Configurables.Instance.SetTakenPowerup(new[] { PowerupType.Shield }));
        PowerupController powerups = Player.GetComponent<PowerupController>();
        // Timeline: the shield starts at 0 s, a child renews it at 2 s, it is still active at 5.5
        // s, a child renews it again at 7.5 s, and by 23.5 s it is no longer enabled.
        Harness.Do("call GUIController TakePowerup Shield");
        Harness.Do("wait 2");
        Harness.Do("call PowerupController SetupPowerupItemFromChild Shield");
        Harness.Do("wait 3.5");
        Assert.True(powerups.GetPowerupActive(PowerupType.Shield));
        Harness.Do("wait 2");
        Harness.Do("call PowerupController SetupPowerupItemFromChild Shield");
        Harness.Do("wait 16");
        Assert.False(powerups.GetPowerupEnabled(PowerupType.Shield));
    }

    [Fact]
    public void PauseStopsTheRunAndResumeCountsDownWithoutTheBoostOffer()
    {
        Run();
        // One press of the pause button stops time; the distance read here must stay the same
        // through a second of pause.
        Harness.Do("call Chapter/Canvas/GUI/PauseButton Press");
        int distance = Object.FindObjectOfType<GameManager>().GetDistance();
        Harness.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(distance, Object.FindObjectOfType<GameManager>().GetDistance());
        Harness.Do("call Chapter/Canvas/GUI/PauseButton Press");
        // The second press resumes through a countdown: after 3.5 s time runs at scale 1, and a
        // second later the distance has grown.
        Harness.Do("wait 3.5");
        Assert.Equal(1f, Time.timeScale);
        Harness.Do("wait 1");
        Assert.True(Object.FindObjectOfType<GameManager>().GetDistance() > distance);
        // The boost panel stays above y 900, so the offer is not brought back on resume.
        Assert.True(Build.Find("Chapter/Canvas/GUI/Boost").transform.position.y > 900f);
    }

    [Fact]
    public void HomeFromAPausedRunLoadsTheMenu()
    {
        Run();
        Harness.Do("call Chapter/Canvas/GUI/PauseButton Press");
        Harness.Do("wait 1");
        // Home is pressed while paused, and three seconds later the active scene is Main_Menu.
        Harness.Do("call Chapter/Canvas/GUI/PausePanel/Home Press");
        Harness.Do("wait 3");
        Assert.Equal("Main_Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstRunShowsTheComicThenTheHandTutorial()
    {
        // Started straight on the chapter, without Offer's settings, so the comic and the hand
        // tutorial come up as they would on a first run.
        Harness.Start("Chapter_Number_One");
        // A HideComic call at once leaves the comic showing; only the second call, two seconds in,
        // hides it.
        Harness.Do("call GUIController HideComic");
        Assert.True(Build.Find("Chapter/Canvas/GUI/Comic").activeSelf);
        Harness.Do("wait 2");
        Harness.Do("call GUIController HideComic");
        Assert.False(Build.Find("Chapter/Canvas/GUI/Comic").activeSelf);
        Harness.Do("wait 2");
        Assert.True(Build.Find("Chapter/Canvas/GUI/Tutorial/RightHand").activeSelf);
        // Clearing the hand tutorial saves it as seen, which is the same flag Offer sets.
        Harness.Do("call UiTutorialController ClearTutorial");
        Harness.Do("wait 2");
        Assert.True(Configurables.Instance.GetTutorial());
    }

    [Fact]
    public void TutorialTriggerShowsTheHandTutorialOnce()
    {
        Run();
        // The trigger shows the right-hand tutorial and afterwards has its collider disabled, so
        // it fires only once.
        GameObject trigger = Place("Tutorial", 0.2f, 1f);
        Harness.Do("wait 2");
        Assert.True(Build.Find("Chapter/Canvas/GUI/Tutorial/RightHand").activeSelf);
        Assert.False(trigger.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void DeathOffersReviveForHeartsAtADoublingPrice()
    {
        Run();
        Place("Wolf_Type_1", 0.5f, 0.75f);
        // With the default single heart, the wolf's hit kills and the revive price reads 1.
        Harness.Do("wait 1.2");
        Assert.Equal(PlayerController.status.Dead, Player._state);
        Assert.Equal("1", Text("Chapter/Canvas/GUI/ResultMenu/RevivePanel/Price"));
        int hearts = Configurables.Instance.GetHeart();
        // Revive takes one heart and puts the hero back in Run; the second death, 3.5 s later,
        // asks 2, so the price goes from 1 to 2.
        Harness.Do("call ResultMenu Revive");
        Assert.Equal(hearts - 1, Configurables.Instance.GetHeart());
        Assert.Equal(PlayerController.status.Run, Player._state);
        Harness.Do("wait 3.5");
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1.2");
        Assert.Equal("2", Text("Chapter/Canvas/GUI/ResultMenu/RevivePanel/Price"));
    }

    [Fact]
    public void TooFewHeartsOpenTheHeartShopWhoseUnpaidMessageShowsAndTheOfferGoesOn()
    {
        Run();
        // Emptying the hearts makes the revive unaffordable, so the revive button opens the heart
        // shop instead.
        Configurables.Instance.TakeHeart(Configurables.Instance.GetHeart());
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1.2");
        Harness.Do("call Chapter/Canvas/GUI/ResultMenu/RevivePanel/Revive Press");
        ShopController shop = Object.FindObjectOfType<ShopController>();
        Assert.True(shop.HeartToggle.isOn);
        // Pack1 shows the shop's message panel without adding a heart, and after the shop closes
        // the revive timer text keeps changing, so the offer is still running.
        Harness.Do("call Shop/HeartPanel/Frame/Pack1 Press");
        Assert.True(shop.MessagePanel.MainPanel.activeSelf);
        Assert.Equal(0, Configurables.Instance.GetHeart());
        string time = Text("Chapter/Canvas/GUI/ResultMenu/RevivePanel/Time");
        Harness.Do("call Shop/Close Press");
        Harness.Do("wait 2");
        Assert.NotEqual(time, Text("Chapter/Canvas/GUI/ResultMenu/RevivePanel/Time"));
    }

    [Fact]
    public void StatusReachingATierAdvancesTheAchievement()
    {
        // The seed puts TotalCoin at 99 before loading; one coin takes it to 100 and the coin
        // achievement index to 1.
        Run(1, () => Configurables.Instance.AddToPlayerStatus(PlayerStatusModel.TotalCoin, 99u));
        Place("Coin", 0.2f, 1f);
        Harness.Do("wait 0.1");
        Assert.Equal(100u, Configurables.Instance.GetPlayerStatus(PlayerStatusModel.TotalCoin));
        Assert.Equal(1, GameManager.Achiveindex[(int)PlayerStatusModel.TotalCoin]);

        // Every stick tier reached, as the menu finds for 200 sticks: a thrown stick still kills.
        GameManager.Achiveindex[(int)PlayerStatusModel.TotalBreakStick] = 3;
        GameObject wolf = Place("Wolf_Type_1", 6f, 0.75f);
        Touch(wolf.transform.position);
        Harness.Do("wait 0.5");
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().GetKills());
    }

    [Fact]
    public void WatchedVideoRevivesForFree()
    {
        Run();
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1.2");
        // Hearts are read after death; the video revive must leave them unchanged and bring the
        // hero out of Dead.
        int hearts = Configurables.Instance.GetHeart();
        Harness.Do("call ResultMenu Video");
        Harness.Do("wait 0.5");
        Assert.Equal(hearts, Configurables.Instance.GetHeart());
        Assert.NotEqual(PlayerController.status.Dead, Player._state);
    }

    [Fact]
    public void WithoutReviveTheResultSavesDistanceCoinsAndKillsAndTheMenuShowsTheHighScore()
    {
        Run();
        // The run gathers one coin, kills one wolf with a stick, then dies to a second wolf.
        Place("Coin", 0.2f, 1f);
        Harness.Do("wait 0.2");
        GameObject wolf = Place("Wolf_Type_1", 6f, 0.75f);
        Touch(wolf.transform.position);
        Harness.Do("wait 0.5");
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1.2");
        int distance = Object.FindObjectOfType<GameManager>().GetDistance();
        // Giving up leads to the gamble; Close_Gambeling is called twice before the result panel
        // shows.
        Harness.Do("call ResultMenu GiveUp");
        Harness.Do("wait 1");
        Harness.Do("call GUIController Close_Gambeling");
        Harness.Do("call GUIController Close_Gambeling");
        Harness.Do("wait 3");
        Assert.True(Build.Find("Chapter/Canvas/GUI/ResultMenu/ResultPanel").activeSelf);
        Assert.Equal("1", Text("Chapter/Canvas/GUI/ResultMenu/ResultPanel/Kills"));
        Assert.Equal("6", Text("Chapter/Canvas/GUI/ResultMenu/ResultPanel/Coins"));
        // The balance of 1006 is the 1000 the run started with plus the 6 that the result panel
        // reports.
        Assert.Equal(1006, Configurables.Instance.GetCoin());
        // The distance at death becomes chapter 0's high score, and the stick kill adds one to the
        // wolf-type-one status.
        Assert.Equal(distance, Configurables.Instance.GetHighScore(0));
        Assert.Equal(1u, Configurables.Instance.GetPlayerStatus(PlayerStatusModel.WolfTypeOneKill));

        Harness.Do("call Chapter/Canvas/GUI/ResultMenu/ResultPanel/Home Press");
        Harness.Do("wait 4");
        Assert.True(Build.Find("Canvas/RateInMenu").activeSelf);
        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("wait 3");
        Harness.Do("call MainMenuStatic ShowChapter");
        Harness.Do("wait 3");
        // Back on the menu, the chapter list shows that score in the grouping format: 1234 reads
        // 1,234 with a comma separator, and 0 reads 0.
        Assert.Equal(distance.ToString("###,###,###,##0"), Text("Canvas/Chapters/Item0/HighScore"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(4)] // rolls the wheel's highest number
    public void GambleSpinCostsCoinsAndEndsInTheResult(int seed)
    {
        Run();
        Configurables.Instance.GiveCoin(2000);
        Place("Wolf_Type_1", 0.5f, 0.75f);
        Harness.Do("wait 1.2");
        Harness.Do("call ResultMenu GiveUp");
        Harness.Do("wait 1");
        int distance = Object.FindObjectOfType<GameManager>().GetDistance();
        // Seeding just before the press makes the spin's roll repeat from run to run.
        UnityEngine.Random.InitState(seed);
        Harness.Do("call Chapter/Canvas/GUI/Gambeling/Rotate Press");
        // 2000 given on top of the 1000 start leaves 1000, so the spin cost 2000; the button stays
        // disabled while the wheel turns.
        Assert.Equal(1000, Configurables.Instance.GetCoin());
        Assert.False(Find<Button>("Chapter/Canvas/GUI/Gambeling/Rotate").interactable);
        Harness.Do("wait 12");
        Assert.True(Build.Find("Chapter/Canvas/GUI/ResultMenu/ResultPanel").activeSelf);
        // After 12 s the result panel shows, and the high score is at least the distance, so a
        // spin can raise it but not lower it.
        Assert.True(Configurables.Instance.GetHighScore(0) >= distance);
    }

    [Fact]
    public void HudShopButtonOpensTheHeartShop()
    {
        Run();
        Harness.Do("call Chapter/Canvas/GUI/HeartShop Press");
        Assert.True(Object.FindObjectOfType<ShopController>().HeartToggle.isOn);
    }

    [Fact]
    public void ChunkMakerBuildsChunkDataFromItsLayout()
    {
        Harness.Start("Chapter_Number_One");
        // CreateChunk fills MadeChunk from the layout under ChunkMaker; the tags are compared in
        // order, one static and three dynamic.
        Harness.Do("call Chapter/DevTools/ChunkMaker CreateChunk");
        ChunkProperty made = Find<ChunkProperty>("Chapter/DevTools/MadeChunk");
        Assert.Equal(new[] { "Finish" }, made.StaticObjects.Select(o => o.Tag));
        Assert.Equal(new[] { "BoxCollider", "Wolf_Type_1", "Coin" }, made.DynamicObjects.Select(o => o.Tag));
    }

    [Fact]
    public void DebugLogKeepsTheChunkNameAndDescription()
    {
        Run();
        // The description text is set before Submit; the first log row must start with Start, the
        // chunk's name here, and hold the description.
        Harness.Do("set Chapter/DevTools/DebugController/DescriptionPanel/Description \"fell here\"");
        Harness.Do("call DebugController Submit");
        Harness.Do("call DebugController ShowLog");
        Assert.True(Build.Find("Chapter/DevTools/DebugController/LogPanel").activeSelf);
        string entry = Find<DebugController>("Chapter/DevTools/DebugController").LogList.GetChild(0).GetComponentInChildren<Text>().text;
        Assert.StartsWith("Start", entry);
        Assert.Contains("fell here", entry);
    }

    [Fact]
    public void TestToolWipesPrefsOnR()
    {
        Harness.Start("Chapter_Number_One");
        // A pref written after the scene starts must be gone right after the R key.
        PlayerPrefs.SetInt("probe", 1);
        Harness.Do("key R");
        Assert.False(PlayerPrefs.HasKey("probe"));
    }
}
