/*
 * Tests a game level by sending it text commands through Level.Command ("wait", "touch", "send")
 * and then checking what the level shows, its animator flags, its saved ObscuredPrefs values and
 * the lines it prints. Each test loads a scene by index with Level.Load, runs its commands in
 * order and asserts on the result. The tests share process-wide state: ObscuredPrefs,
 * Time.timeScale and the console writer. xUnit builds a new instance for every test, so the
 * constructor resets that state before each one. Parallel runs are turned off so that no two tests
 * touch this state at once.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the level, driven through the example's level and commands.</summary>
public class LevelTests
{
    /// <summary>
    /// Holds everything written to Console after the constructor redirects it there.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public LevelTests()
    {
        // Clears saved values so that counts start from nothing, so the first load in a test sees
        // PlayTime become 1.
        ObscuredPrefs.DeleteAll();
        // A test that fails after pausing leaves timeScale at 0, which would freeze the timed
        // steps of the next test.
        Time.timeScale = 1;
        // Console.SetOut is global, so it replaces the output of the whole process.
        Console.SetOut(output);
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Level.Command(line);
    }

    /// <summary>
    /// Returns the text printed since the last call and clears it, so each check sees only newer
    /// lines.
    /// </summary>
    string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>
    /// These helpers dereference Level.Find directly, so tests that expect an object to be gone
    /// call Level.Find themselves and compare with null.
    /// </summary>
    static T Get<T>(string name) => Level.Find(name).GetComponent<T>();
    static bool Shown(string name) => Level.Find(name).activeSelf;
    static GameController Game => Get<GameController>("Canvas");
    static Vector3 At(string name) => Level.Find(name).transform.position;
    /// <summary>
    /// Reads an animator bool parameter by its hashed name.
    /// </summary>
    static bool Flag(string name, string animation) => Get<Animator>(name).GetBool(Animator.StringToHash(animation));

    [Fact]
    public void LevelLoadShowsSavedCoinsPlaysMusicAndCountsThePlay()
    {
        ObscuredPrefs.SetInt("TotalCoin", 7);
        Level.Load(4);
        Play("wait 0.1");
        Assert.Equal("7", Get<Text>("TotalCoin").text);
        Assert.True(Get<SoundManager>("Sound").musicSource.isPlaying);
        // The analytics line names level 2 while scene index 4 is loaded.
        Assert.Contains("[analytics] view Gameplay level 2", Printed());
        Assert.Equal(1, ObscuredPrefs.GetInt("PlayTime"));
    }

    [Fact]
    public void StartLineMakesTheCharacterRunRight()
    {
        Level.Load(3);
        Play("wait 0.5");
        Assert.False(Flag("Player", "Run"));
        Play("touch Start Player", "wait 1");
        Assert.True(Flag("Player", "Run"));
        // Compares to one decimal place, so an x between 4.95 and 5.05 passes.
        Assert.Equal(5, At("Player").x, 1);
    }

    [Fact]
    public void CoinIsCountedShownAndGone()
    {
        Level.Load(3);
        Play("touch Coin1 Player");
        // The tuple checks that one touch adds to both the level count and the total.
        Assert.Equal((1, 1), ((int)Game.CoinEarned, (int)Game.TotalCoin));
        Assert.Equal("1", Get<Text>("TotalCoin").text);
        Assert.Contains(Host.Objects, g => g.name == "CoinEffect(Clone)" && g.activeSelf && g.transform.position == new Vector3(3, 1, 0));
        Assert.Contains("[sound] coin", Printed());
        Assert.False(Shown("Coin1"));
    }

    [Fact]
    public void PumpkinLiftsFliesToTheHudAndIsCountedOnce()
    {
        Level.Load(3);
        Play("touch Pumpkin Player");
        Assert.Equal(1.5f, At("Pumpkin").y);
        // The two waits add up to 3 seconds, long enough for the flight to the HUD to end.
        Play("wait 2", "wait 1");
        Assert.False(Shown("Pumpkin"));
        Assert.Equal(1, (int)Game.Pumpkin);
        Assert.Equal("1", Get<Text>("HudPumpkin").text);
    }

    [Fact]
    public void StarAndTransformAreTimedAndANewPickupEndsTheEarlierOne()
    {
        Level.Load(3);
        Play("touch Star Player");
        Assert.True(Shown("StarEffect"));
        // The star effect must end as soon as the transform pickup arrives, 3 seconds into the
        // star.
        Play("wait 3", "touch Lak Player");
        Assert.False(Shown("StarEffect"));
        Assert.True(Shown("TransformedLook"));
        // Together these two checks set the transform's end after 4 seconds and within 5.1
        // seconds.
        Play("wait 4");
        Assert.True(Shown("TransformedLook"));
        Play("wait 1.1");
        Assert.False(Shown("TransformedLook"));
    }

    [Fact]
    public void MagnetPullsCoinsInRangeAndReleasesTheRestWhenItEnds()
    {
        Level.Load(3);
        // Coin3 is made visible before the magnet. Coins 1 and 2 are collected, while Coin3 is
        // only pulled to x 12.
        Play("send Coin3 OnBecameVisible", "touch Magnet Player", "wait 1");
        Assert.False(Shown("Coin1") || Shown("Coin2"));
        Assert.Equal(2, (int)Game.CoinEarned);
        Assert.Equal(12, At("Coin3").x);
        Assert.NotNull(Get<CheckForAttracted>("Coin3"));
        // Once the magnet ends, the pull component is gone and idle flying is turned back on.
        Play("wait 4.1");
        Assert.Null(Get<CheckForAttracted>("Coin3"));
        Assert.True(Get<FlyIdle>("Coin3").enabled);
    }

    [Fact]
    public void ItemsBobAndAreGoneOnceOutOfView()
    {
        Level.Load(3);
        Play("wait 0.5");
        // Bobbing puts Coin1 at 1.5 after 0.5 seconds and at 0.5 a second later, checked to two
        // decimals.
        Assert.Equal(1.5f, At("Coin1").y, 2);
        Play("wait 1");
        Assert.Equal(0.5f, At("Coin1").y, 2);
        // Once out of view the star is destroyed, so touching it afterwards shows no effect.
        Play("send Star OnBecameInvisible", "touch Star Player");
        Assert.Null(Level.Find("Star"));
        Assert.False(Shown("StarEffect"));
    }

    [Fact]
    public void GhostRisesThenDriftsAndHides()
    {
        Level.Load(3);
        Play("wait 1");
        Assert.Equal(0, At("Ghost").y);
        Assert.True(At("Ghost").x < 16);
        Play("wait 1.6");
        Assert.False(Shown("Ghost"));
    }

    [Fact]
    public void GhostTrapClearsAHunterOnly()
    {
        Level.Load(3);
        Play("touch Trap Player");
        Assert.True(Shown("Trap") && Shown("Player"));
        Play("touch Trap Hunter");
        Assert.False(Shown("Trap") || Shown("Hunter"));
        Assert.True(Shown("EnemyEffect"));
    }

    [Fact]
    public void WaterDeathShowsTheLosePanelLateAndSavesCoinsButNoRecord()
    {
        Level.Load(3);
        // The 1.5-second wait lets the pumpkin finish counting before death. Even so, no pumpkin
        // record is saved.
        Play("wait 0.1", "touch Coin1 Player", "touch Pumpkin Player", "wait 1.5", "touch Water Player");
        Assert.Equal(new Vector3(0, -1.3f, 0), At("Splash"));
        Assert.True(Flag("Player", "Die"));
        Assert.Equal(1, ObscuredPrefs.GetInt("TotalCoin"));
        Assert.Equal(0, ObscuredPrefs.GetInt("Pumpkin1"));
        // The lose panel must appear between 1.9 and 3.9 seconds after the splash.
        Play("wait 1.9");
        Assert.False(Shown("Lose"));
        Play("wait 2");
        Assert.True(Shown("Lose"));
        Assert.Equal("1", Get<Text>("Lose").text);
        string printed = Printed();
        Assert.Contains("[sound] water", printed);
        Assert.Contains("[music] stopped", printed);
        Assert.Contains("[ads] banner shown", printed);
        Assert.DoesNotContain("[ads] interstitial", printed);
    }

    [Fact]
    public void FinishShowsTheWinPanelAndKeepsTheBestPumpkinRecord()
    {
        Level.Load(3);
        // The win panel must appear between 0.9 and 1.1 seconds after the finish.
        Play("touch Pumpkin Player", "wait 1.5", "touch Finish Player", "wait 0.9");
        Assert.False(Shown("Win"));
        Play("wait 0.2");
        Assert.True(Shown("Win"));
        Assert.Contains("[sound] win", Printed());
        Assert.Equal(1, ObscuredPrefs.GetInt("Pumpkin1"));
        // The second finish has no pumpkin, and the earlier record of 1 stays.
        Play("send Canvas RePlay", "touch Finish Player");
        Assert.Equal(1, ObscuredPrefs.GetInt("Pumpkin1"));
    }

    [Fact]
    public void NextLevelNeedsAPumpkinRecordAndLoadsWithProgress()
    {
        Level.Load(3);
        // With no pumpkin record, NextLevel shows a failure dialog and does not start loading.
        Play("touch Finish Player", "wait 1.1", "send Canvas NextLevel");
        Assert.Contains("[dialog] Level Failed", Printed());
        Assert.False(Shown("Loading"));
        ObscuredPrefs.SetInt("Pumpkin1", 1);
        Play("send Canvas NextLevel", "wait 0.5");
        Assert.True(Shown("Loading"));
        // Loading progress is expected between 0.3 and 0.5 after half a second, and scene 4 must
        // be loaded by 1.1 seconds.
        Assert.InRange(Get<Image>("Loading").fillAmount, 0.3f, 0.5f);
        Play("wait 0.6");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void PauseStopsTimeButNotOverTheLosePanel()
    {
        Level.Load(3);
        Play("send Canvas PauseGame");
        Assert.True(Shown("Pause"));
        Assert.Equal(0, Time.timeScale);
        Play("send Canvas ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Play("send Canvas OnApplicationPause true");
        Assert.Equal(0, Time.timeScale);
        // After 2.1 seconds the lose panel has taken over, and an application pause then leaves
        // timeScale at 1.
        Play("send Canvas ResumeGame", "touch Water Player", "wait 2.1", "send Canvas OnApplicationPause true");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NavigationReloadsGoesHomeAndToLevelSelection()
    {
        Level.Load(3);
        Play("send Canvas RePlay");
        // RePlay reloads scene 3 and counts it as a second play.
        Assert.Equal((3, 2), (Application.loadedLevel, ObscuredPrefs.GetInt("PlayTime")));
        Play("send Canvas Home");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Null(Level.Find("Canvas"));
        Level.Load(3);
        Play("send Canvas SelectLevel");
        Assert.Equal("SelectLevel", Application.loadedLevelName);
    }

    [Fact]
    public void SkinPanelOpensAndHidesTheBanner()
    {
        Level.Load(3);
        Play("wait 0.1");
        Printed();
        Play("send Canvas SelectSkin");
        Assert.True(Shown("Skin"));
        Assert.Contains("[ads] banner hidden", Printed());
    }

    [Fact]
    public void AdsHideTheBannerShowInterstitialsOnEvenPlaysAndStopOnceRemoved()
    {
        Level.Load(3);
        Play("wait 0.1");
        // Line endings are normalised so that the order of the last two ad lines can be checked on
        // any platform.
        Assert.EndsWith("[ads] banner loaded\n[ads] banner hidden\n", Printed().Replace("\r", ""));
        Level.Load(3);
        // This second load makes PlayTime 2, an even play, so an interstitial is expected.
        Play("touch Water Player", "wait 3");
        Assert.Contains("[ads] interstitial shown", Printed());
        ObscuredPrefs.SetBool("RemovedAds", true);
        // The next load makes PlayTime 4, which is even, so only RemovedAds can stop the
        // interstitial.
        ObscuredPrefs.SetInt("PlayTime", 3);
        Level.Load(3);
        Play("touch Water Player", "wait 3");
        string printed = Printed();
        Assert.DoesNotContain("banner created", printed);
        Assert.DoesNotContain("[ads] interstitial", printed);
    }

    [Fact]
    public void ShopFailsUnpaidAddsAPaidCoinPackAndRemovesAds()
    {
        Level.Load(3);
        Play("send Shop purchase " + InAppPurcharse.COIN_PACK1);
        Assert.Contains("[dialog] Product Purchase Failed", Printed());
        // Marks the product as paid so that the next purchase of it succeeds.
        AndroidInAppPurchaseManager.MarkPaidForTest(InAppPurcharse.COIN_PACK1);
        Play("send Shop purchase " + InAppPurcharse.COIN_PACK1);
        Assert.Contains("[billing] consumed", Printed());
        Assert.Equal(1000, ObscuredPrefs.GetInt("TotalCoin"));
        Assert.Equal("1000", Get<Text>("TotalCoin").text);
        AndroidInAppPurchaseManager.MarkPaidForTest(InAppPurcharse.REMOVE_ADS);
        Play("send Shop purchase " + InAppPurcharse.REMOVE_ADS);
        Level.Load(3);
        Play("wait 0.1");
        Assert.DoesNotContain("banner created", Printed());
    }

    [Fact]
    public void RatePromptComesEveryFifthPlayFromScene4UntilRatedOrDeclined()
    {
        // Prefs carry over between rows because the constructor runs once per test. Each row
        // resets PlayTime to 4, so its load counts play 5. Scene 3 never asks. REMIND lets the
        // next row ask again, and after DECLINED the last row expects no prompt.
        foreach ((int level, string answer, bool asked) in new[] { (3, "", false), (4, "REMIND", true), (4, "DECLINED", true), (4, "", false) })
        {
            ObscuredPrefs.SetInt("PlayTime", 4);
            Level.Load(level);
            Play("touch Water Player");
            Assert.Equal(asked, Printed().Contains("[dialog] Rate Us"));
            if (asked)
                Play("send RatePopUp OnRatePopUpCallBack " + answer);
        }
    }

    [Fact]
    public void AnimatorTurnsOnWhenFirstSeen()
    {
        Level.Load(3);
        // The animator stays off until the first OnBecameVisible message.
        Assert.False(Get<Animator>("Bat").enabled);
        Play("send Bat OnBecameVisible");
        Assert.True(Get<Animator>("Bat").enabled);
    }
}
