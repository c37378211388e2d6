/*
 * Drives the whole game the way a player would, through Program.Boot and Program.Step, and checks
 * the live objects, the saved prefs file and everything printed. Before each test, the GameTest
 * base resets all process-wide state: its own prefs file, no NO_ADS list, captured console output,
 * a cleared Engine and the game's static flags. Test parallelization is switched off because every
 * test shares these. ToMenu and ToLevel reach common starting points by waiting out the loading
 * scene and clicking through the menu, and the ad tests choose which networks fail by setting
 * NO_ADS before booting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game afresh through the start, with a prefs file of its own, and types the
/// commands a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, which PlayerPrefs reads as holding no keys; Dispose
    /// deletes it after the test.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("NO_ADS", null);
        Console.SetOut(output);
        // Clear also removes objects kept by DontDestroyOnLoad, so an AdsManager from an earlier
        // test cannot answer here.
        Engine.Clear();
        // Static fields outlive scene loads and Engine.Clear, so each is reset by hand to its
        // first-run value.
        AdsManager.IsAdWatched = AdsManager.FromPlay = false;
        MAinButtonControl.IsNext = MAinButtonControl.IsMain = false;
        CheckpointsCounter.IsLevelComplete = false;
        PlayerScript.TotalGetCoins = 0;
    }

    public void Dispose() => File.Delete(prefs);

    protected string Output => output.ToString();
    protected static MAinButtonControl Menu => Object.FindObjectOfType<MAinButtonControl>();
    protected static PlaySceneController Level => Object.FindObjectOfType<PlaySceneController>();
    protected static Transform CheckPoint => Object.FindObjectOfType<CheckpointsCounter>().transform;

    protected static void Type(params string[] lines)
    {
        foreach (var line in lines) Program.Step(line);
    }

    protected static void ToMenu()
    {
        Program.Boot();
        // Boot plus 2.1 s of frames gets past the loading scene, which the first loading test
        // shows opens the menu after 1.5 s and by 2.1 s.
        Type("wait 2.1");
    }

    protected static void ToLevel(int level)
    {
        ToMenu();
        // Play opens car selection, Select opens the level grid, and LevelsButtonClick loads the
        // level at the end of its frame. The wait then lets the level's Start methods run.
        Type("click OnPlayClick", "click OnSelctClick", "click LevelsButtonClick " + level, "wait 0.1");
    }
}

public class LoadingAndAdsTests : GameTest
{
    [Fact]
    public void Boot_restores_time_and_opens_the_menu_after_two_seconds()
    {
        // A timeScale slowed as by a failed level must be reset to 1 by the loading scene, or
        // these waits would cover far less game time.
        Time.timeScale = 0.03f;
        Program.Boot();
        Type("wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Menu);
        Type("wait 0.6");
        Assert.Null(Object.FindObjectOfType<Loading>());
        Assert.NotNull(Menu);
    }

    [Fact]
    public void Ads_manager_starts_every_network_once_and_survives_scene_loads()
    {
        Program.Boot();
        var ads = AdsManager.Instance;
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Assert.True(Advertisement.isInitialized);
        Assert.True(Chartboost.hasInterstitial(CBLocation.HomeScreen));
        // Showing AdMob's interstitial uses it up, so two shown lines prove the manager reloads it
        // after each show.
        ads.ShowInterstitial();
        ads.ShowInterstitial();
        ads.HideBanner();
        Assert.Equal(2, Regex.Matches(Output, "AdMob interstitial InterstitialAdId-placeholder shown").Count);
        Assert.Contains("(SmartBanner at Bottom) hidden", Output);
        // Asking for a top banner destroys the bottom one.
        ads.ShowBannerAtTop();
        Assert.Contains("(SmartBanner at Bottom) destroyed", Output);

        Type("wait 2.1");
        // Reloading scene 0 builds a second AdsManager, yet only the kept one remains, and the
        // bottom banner is not shown again.
        Application.LoadLevel(0);
        Type("wait 0.1");
        Assert.Same(ads, Object.FindObjectsOfType<AdsManager>().Single());
        Assert.Single(Regex.Matches(Output, "SmartBanner at Bottom\\) shown"));
    }

    [Fact]
    public void Interstitials_fall_back_from_AdMob_to_Chartboost_to_Unity_Ads()
    {
        // NO_ADS is matched by substring, so naming admob fails AdMob alone.
        Environment.SetEnvironmentVariable("NO_ADS", "admob");
        Program.Boot();
        AdsManager.Instance.ShowInterstitial();
        Assert.Contains("Chartboost interstitial at Home Screen shown", Output);
        Assert.DoesNotContain("AdMob interstitial", Output);

        // Chartboost's one cached interstitial was spent above, so Unity Ads serves this call. The
        // next call finding Chartboost again shows the ad was cached anew.
        AdsManager.Instance.ShowChartBoostInterstitial();
        Assert.Contains("Unity Ads video shown", Output);
        var before = Output.Length;
        AdsManager.Instance.ShowChartBoostInterstitialLoading();
        Assert.Contains("Chartboost interstitial", Output.Substring(before));
    }
}

public class MenuTests : GameTest
{
    static bool Unlocked(int level) => Menu.LevelBtn[level - 1].GetComponent<UnityEngine.UI.Button>().interactable
        && !Menu.LevelBtn[level - 1].transform.Find("Image").gameObject.activeSelf;

    [Fact]
    public void First_run_opens_on_level_one_with_sound_on()
    {
        ToMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNumber"));
        Assert.True(Unlocked(1));
        Assert.False(Unlocked(2));
        Assert.False(AudioListener.pause);
        Assert.Same(Menu.SoundOn, Menu.Sound.image.sprite);
        Assert.Equal("0", Menu.TotalCoinsText.text);
        Assert.True(Menu.AdBtn.activeSelf);
        Assert.True(Menu.PlayButtons.activeSelf);
    }

    [Fact]
    public void Returning_player_gets_the_highest_unlock_saved_sound_coins_and_car_selection()
    {
        // The unlocked range reaches the larger of LevelCompleted and Lev, here 5.
        PlayerPrefs.SetInt("LevelCompleted", 3);
        PlayerPrefs.SetInt("Lev", 5);
        PlayerPrefs.SetString("Sound", "Off");
        PlayerPrefs.SetInt("TotalCash", 250);
        // IsAdWatched hides the ad button, and IsNext opens car selection straight away and is
        // then cleared.
        AdsManager.IsAdWatched = true;
        MAinButtonControl.IsNext = true;
        ToMenu();
        Assert.True(Unlocked(5));
        Assert.False(Unlocked(6));
        Assert.True(AudioListener.pause);
        Assert.Same(Menu.SoundOff, Menu.Sound.image.sprite);
        Assert.Equal("250", Menu.TotalCoinsText.text);
        Assert.False(Menu.AdBtn.activeSelf);
        Assert.True(Menu.CarSelectionButton.activeSelf);
        Assert.False(MAinButtonControl.IsNext);
    }

    [Fact]
    public void Car_browsing_moves_through_three_cars_and_stops_at_the_ends()
    {
        ToMenu();
        Type("click OnPlayClick");
        Assert.False(Menu.PlayButtons.activeSelf);
        Assert.True(Menu.CamraAnim.GetBool("Anim1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarNumber"));
        Type("click OnNextClick");
        Assert.True(Menu.CamraAnim.GetBool("Anim2"));
        Assert.Equal(2, PlayerPrefs.GetInt("CarNumber"));
        Assert.True(Menu.Image2.activeSelf && Menu.BuyButtonCar1.gameObject.activeSelf && Menu.BuyButtonCar1.interactable);
        Assert.False(Menu.SelectButton.interactable);
        // From car 2, two more Nexts stop at car 3; later, two Backs from car 2 likewise stop at
        // car 1.
        Type("click OnNextClick", "click OnNextClick");
        Assert.True(Menu.Image3.activeSelf && Menu.BuyButtonCar2.gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("CarNumber"));
        Type("click OnBackClick");
        Assert.False(Menu.CamraAnim.GetBool("Anim3"));
        Assert.Equal(2, PlayerPrefs.GetInt("CarNumber"));
        Type("click OnBackClick", "click OnBackClick");
        Assert.True(Menu.Image1.activeSelf && Menu.SelectButton.interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("CarNumber"));
        Type("click OnClickCarButton 3");
        Assert.Equal(3, PlayerPrefs.GetInt("CarNumber"));
    }

    [Fact]
    public void Buying_takes_the_price_and_marks_the_car_unless_coins_fall_short()
    {
        PlayerPrefs.SetInt("TotalCash", 1200);
        ToMenu();
        // Traced prices: 1200 less 800 for the third car leaves 400, too little for a second try.
        // The second car then costs 400, leaving 0.
        Type("click BuyCarButton3");
        Assert.Equal(400, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(2, PlayerPrefs.GetInt("Buy1"));
        Assert.False(Menu.BuyButtonCar2.interactable);
        Assert.Equal("400", Menu.TotalCoinsText.text);
        Type("click BuyCarButton3");
        Assert.Equal(400, PlayerPrefs.GetInt("TotalCash"));
        Type("click BuyCarButton2");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Buy"));
        Assert.False(Menu.BuyButtonCar1.interactable);
        Assert.Equal("0", Menu.TotalCoinsText.text);
    }

    [Fact]
    public void Level_selection_opens_closes_and_loads_the_chosen_level()
    {
        ToMenu();
        Type("click OnPlayClick", "click OnSelctClick");
        Assert.True(Menu.DesertLevelSelctionScreen.activeSelf);
        Assert.False(Menu.CarSelectionButton.activeSelf);
        Type("click BackClick");
        Assert.False(Menu.DesertLevelSelctionScreen.activeSelf);
        Assert.True(Menu.CarSelectionButton.activeSelf);
        Type("click OnSelctClick", "click LevelsButtonClick 2");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
        // The click saves the level and loads the level scene in the same step's closing frame, so
        // the menu is already gone.
        Assert.Equal(2, AdsManager.currentlevel);
        Assert.Null(Menu);
        Assert.NotNull(Level);
    }

    [Fact]
    public void Sound_button_flips_between_on_and_off()
    {
        ToMenu();
        Type("click SoundOnOff");
        Assert.Equal("Off", PlayerPrefs.GetString("Sound"));
        Assert.True(AudioListener.pause);
        Assert.Same(Menu.SoundOff, Menu.Sound.image.sprite);
        Type("click SoundOnOff");
        Assert.Equal("On", PlayerPrefs.GetString("Sound"));
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void Rate_us_opens_the_store_page()
    {
        ToMenu();
        Type("click RateUsClick");
        Assert.Contains("market://details?id=com.example.desertracing", Output);
    }

    [Fact]
    public void A_watched_video_rewards_100_coins_once_and_the_panel_closes()
    {
        ToMenu();
        // The AdMob video pays 100 coins in one click; the panel stays up for about two seconds
        // and the ad button goes away.
        Type("click WatchAd");
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("100", Menu.TotalCoinsText.text);
        Assert.Equal("Coins\nRewarded", Menu.AdText.text);
        Assert.True(Menu.AdsPanel.activeSelf);
        Assert.False(Menu.AdBtn.activeSelf);
        Type("wait 2.1");
        Assert.False(Menu.AdsPanel.activeSelf);
    }

    [Fact]
    public void Rewarded_video_falls_back_to_Unity_Ads_then_Chartboost_and_else_is_not_available()
    {
        Environment.SetEnvironmentVariable("NO_ADS", "admob");
        ToMenu();
        Type("click WatchAd");
        // With AdMob failing, Unity Ads serves the first video and pays; Chartboost answers the
        // second click.
        Assert.Contains("Unity Ads rewardedVideo shown", Output);
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        Type("click WatchAd");
        Assert.Contains("Chartboost rewarded video at Home Screen shown", Output);

        // With all three names listed, no network has a video, so no coins are added and the panel
        // says so.
        Environment.SetEnvironmentVariable("NO_ADS", "admob,chartboost,unity");
        Type("click WatchAd");
        Assert.Equal("Video Is\nNotAvailable", Menu.AdText.text);
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
    }
}

public class LevelTests : GameTest
{
    /// <summary>
    /// The arrow sits at the origin, so its yaw toward a target is atan2(x, z). For the first
    /// checkpoint here, at (1274.6, 50.5, 604.2), that is about 64.6 degrees.
    /// </summary>
    static float YawTo(Transform target) => (float)(Math.Atan2(target.position.x, target.position.z) * 180 / Math.PI);

    [Fact]
    public void Level_places_the_saved_car_the_checkpoint_and_the_arrow()
    {
        ToMenu();
        // Car 2 is chosen before level 3 loads. Every car is placed at the same start, but only
        // the chosen one is active.
        Type("click OnClickCarButton 2", "click LevelsButtonClick 3", "wait 0.1");
        Assert.False(Level.Player1.activeSelf || Level.Player3.activeSelf);
        Assert.True(Level.Player2.activeSelf);
        foreach (var car in new[] { Level.Player1, Level.Player2, Level.Player3 })
            Assert.Equal(new Vector3(1247.7f, 55.11f, 635.1f), car.transform.position);
        Assert.Equal(new Vector3(1274.6f, 50.5f, 604.2f), CheckPoint.position);
        // Level 3 gives about 40 seconds, and the few frames already run take it just under.
        Assert.InRange(PlaySceneController.TimeLeft, 39.8f, 40f);
        Assert.True(GameObject.Find("RoadNetwork").activeSelf);
        var arrow = Object.FindObjectOfType<LookAtCheckPoint>().transform;
        Assert.Equal(YawTo(CheckPoint), arrow.rotation.eulerAngles.y, 3);
        Type("drive");
        Assert.Equal(new Vector3(1334.92f, 45.7f, 598), CheckPoint.position);
        Assert.Equal(YawTo(CheckPoint), arrow.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void Checkpoints_move_on_player_entries_restore_the_time_and_complete_the_level()
    {
        ToLevel(1);
        Type("wait 5");
        var other = new GameObject("Truck").AddComponent<BoxCollider>();
        // A collider on a plain object that is not a car leaves the checkpoint where it is.
        CheckPoint.gameObject.SendMessage("OnTriggerEnter", other);
        Assert.Equal(new Vector3(566.0f, 9.0f, 1293.0f), CheckPoint.position);
        Type("drive");
        Assert.Equal(new Vector3(566.0f, 48.4f, 1499.0f), CheckPoint.position);
        // Passing a checkpoint sets the timer back to level 1's 30 seconds, however much of it the
        // 5-second wait used.
        Assert.InRange(PlaySceneController.TimeLeft, 29.9f, 30f);
        Type("drive", "drive");
        Assert.True(Level.LevelCompleteScreen.activeSelf);
        Assert.False(CheckPoint.GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(5, 1389f, 11f, 1541f, 1106f, 2.6f, 1579f, 1145f, 11f, 1330f, 1412f, 8.2f, 1388f, 893f, 5f, 1357f)]
    [InlineData(6, 476f, 32f, 1596f, 364f, 32f, 1578f, 396f, 41.2f, 1659f, 506f, 41f, 1603f)]
    public void Levels_with_unchained_checkpoint_ifs_pass_their_points_in_order(int level, params float[] points)
    {
        ToLevel(level);
        for (int i = 0; i < points.Length; i += 3)
        {
            Type("drive");
            Assert.Equal(new Vector3(points[i], points[i + 1], points[i + 2]), CheckPoint.position);
        }
        Type("drive");
        Assert.True(Level.LevelCompleteScreen.activeSelf);
    }

    [Fact]
    public void Coins_are_counted_once_each_and_shown()
    {
        ToLevel(1);
        // Two coins count as two. After the drive, the score text shows them, the touched coins
        // are gone and the checkpoint object remains.
        Type("coin", "coin", "drive");
        Assert.Equal(2, PlayerScript.TotalGetCoins);
        Assert.Equal("2", Level.ScoreText.text);
        Assert.Null(GameObject.Find("Coin"));
        Assert.NotNull(GameObject.Find("CheckPoint"));
    }

    [Fact]
    public void Running_out_of_time_fails_the_level_and_loses_the_coins()
    {
        ToLevel(1);
        // Ten seconds into level 1's 30, the timer reads " 19", with a leading space. Nineteen
        // more seconds fail the level, slow time to 0.03, drop the coins and show an AdMob
        // interstitial.
        Type("coin", "wait 10");
        Assert.Equal(" 19", Level.TimerText.text);
        Type("wait 19");
        Assert.True(Level.LevelFailScreen.activeSelf);
        Assert.False(Level.PlayButton.activeSelf);
        Assert.Equal(0.03f, Time.timeScale);
        Assert.Equal(0, PlayerScript.TotalGetCoins);
        Assert.Contains("AdMob interstitial", Output);
    }

    [Fact]
    public void Winning_the_furthest_level_unlocks_the_next_and_banks_the_coins()
    {
        ToLevel(1);
        // One coin and three checkpoints win level 1, the furthest so far. LevelCompleted becomes
        // 2 and the coin becomes 1 cash, and a long wait afterwards brings no fail screen.
        Type("coin", "drive", "drive", "drive");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.Contains("Chartboost interstitial at Home Screen shown", Output);
        Assert.True(Level.LevelCompleteScreen.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("1", Level.TotalScroeText.text);
        Type("wait 1000");
        Assert.False(Level.LevelFailScreen.activeSelf);
    }

    [Theory]
    [InlineData(3, 1, 3)]
    [InlineData(15, 15, 5)]
    public void Winning_an_earlier_level_or_the_last_unlocks_nothing(int completed, int level, int entries)
    {
        PlayerPrefs.SetInt("LevelCompleted", completed);
        ToLevel(level);
        Type(Enumerable.Repeat("drive", entries).ToArray());
        Assert.True(Level.LevelCompleteScreen.activeSelf);
        Assert.Equal(completed, PlayerPrefs.GetInt("LevelCompleted"));
    }

    [Fact]
    public void A_level_won_after_time_ran_out_keeps_the_fail_screen_but_banks_the_coins()
    {
        ToLevel(1);
        // Time runs out first, yet finishing still banks the coin, and the fail screen stays up.
        Type("wait 30", "coin", "drive", "drive", "drive");
        Assert.True(Level.LevelFailScreen.activeSelf);
        Assert.False(Level.LevelCompleteScreen.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void End_screens_lead_back_through_loading_to_the_menu_or_car_selection()
    {
        ToLevel(1);
        Type("drive", "drive", "drive");
        var before = Output.Length;
        // Home from the win screen passes through loading with one Chartboost interstitial and
        // lands on the menu with level 2 unlocked.
        Type("click HomeButtonClick", "wait 2.1");
        Assert.Single(Regex.Matches(Output.Substring(before), "Chartboost interstitial"));
        Assert.False(AdsManager.FromPlay);
        Assert.True(Menu.PlayButtons.activeSelf);
        Assert.False(MAinButtonControl.IsMain);
        Assert.True(Menu.LevelBtn[1].GetComponent<UnityEngine.UI.Button>().interactable);

        // Level 2 fails within 51 seconds. Next from the fail screen returns to car selection,
        // still with a single AdsManager.
        Type("click LevelsButtonClick 2", "wait 51");
        Assert.True(Level.LevelFailScreen.activeSelf);
        before = Output.Length;
        Type("click NextButtonClick", "wait 2.1");
        Assert.Single(Regex.Matches(Output.Substring(before), "Chartboost interstitial"));
        Assert.True(Menu.CarSelectionButton.activeSelf);
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
    }
}
