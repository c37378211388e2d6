/*
 * Sets up a driving level and runs its countdown and end screens. Awake restores normal time,
 * turns on the car picked by the saved CarNumber, and moves every car to the start pose saved for
 * LevelNumber. Each frame, Update counts down the static TimeLeft and shows it along with the coin
 * score. When time runs out it shows the fail screen. When the static
 * CheckpointsCounter.IsLevelComplete flag is raised, it clears the flag, saves progress and coins,
 * and shows the complete screen. Both end states slow time to 0.03 rather than pausing, so Update
 * keeps running and the ad flag keeps the fail branch from repeating.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyRoads3Dv3;

public class PlaySceneController : MonoBehaviour
{
    /// <summary>
    /// Set once either end state has been handled, so the fail branch and its interstitial run at
    /// most once per scene load even though the timer keeps dropping.
    /// </summary>
    bool ad;
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;

    public GameObject CheckPoint;

    public GameObject LevelCompleteScreen;
    public GameObject LevelFailScreen;
    public Text ScoreText;
    public Text TotalScroeText;
    public GameObject PlayButton;
    /// <summary>
    /// Static, so its value is shared across instances and scene loads. This class never sets it;
    /// it only counts it down in Update.
    /// </summary>
    public static float TimeLeft;
    /// <summary>
    /// Whole seconds shown on screen, truncated toward zero from TimeLeft: 12.7 shows 12, and both
    /// 0.9 and -0.5 show 0.
    /// </summary>
    int Timer;
    public Text TimerText;
    void Awake()
    {
        // Time.timeScale outlives scene loads, and both end screens leave it at 0.03, so it has to
        // be reset before the new run starts.
        Time.timeScale = 1.0f;
        // Only the car whose number matches is activated. A CarNumber other than 1, 2 or 3
        // activates none, and that includes the 0 returned when the key was never saved.
        if(PlayerPrefs.GetInt("CarNumber") == 1)
        {
            Player1.SetActive(true);
        }
        if (PlayerPrefs.GetInt("CarNumber") == 2)
        {
            Player2.SetActive(true);
        }
        if (PlayerPrefs.GetInt("CarNumber") == 3)
        {
            Player3.SetActive(true);
        }

        // All three cars are placed even though only one is active, so whichever one was chosen
        // starts at the level's pose. Levels outside 1 to 15 keep the positions set in the scene.
        // Each check rereads PlayerPrefs, and at most one level block matches.
        if (PlayerPrefs.GetInt("LevelNumber") == 1)
        {
            Player1.transform.position = new Vector3(499.2f, 10.7f, 1180.2f);
            Player1.transform.rotation = Quaternion.Euler(0,17,0);

            Player2.transform.position = new Vector3(499.2f, 10.3f, 1180.2f);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(499.2f, 10.3f, 1180.2f);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 2)
        {
            Player1.transform.position = new Vector3(463.4f, 57.7f, 1420.1f);
            Player1.transform.rotation = Quaternion.Euler(0, -51.8f, 0);

            Player2.transform.position = new Vector3(463.4f, 57.7f, 1420.1f);
            Player2.transform.rotation = Quaternion.Euler(0, -51.8f, 0);

            Player3.transform.position = new Vector3(463.4f, 57.7f, 1420.1f);
            Player3.transform.rotation = Quaternion.Euler(0, -51.8f, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 3)
        {
            Player1.transform.position = new Vector3(1247.7f, 55.11f, 635.1f);
            Player1.transform.rotation = Quaternion.Euler(0, 17f, 0);

            Player2.transform.position = new Vector3(1247.7f, 55.11f, 635.1f);
            Player2.transform.rotation = Quaternion.Euler(0, 17f, 0);

            Player3.transform.position = new Vector3(1247.7f, 55.11f, 635.1f);
            Player3.transform.rotation = Quaternion.Euler(0, 17f, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 4)
        {
            Player1.transform.position = new Vector3(760, 10.3f, 1270);
            Player1.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player2.transform.position = new Vector3(760, 10.3f, 1270);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(760, 10.3f, 1270);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }


        if (PlayerPrefs.GetInt("LevelNumber") == 5)
        {
            Player1.transform.position = new Vector3(1731,28,993);
            Player1.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player2.transform.position = new Vector3(1731, 28, 993);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(1731, 28, 993);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 6)
        {
            Player1.transform.position = new Vector3(412f,36.11f, 1568);
            Player1.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player2.transform.position = new Vector3(412f, 36.11f, 1568);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(412f, 36.11f, 1568);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 7)
        {
            Player1.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player1.transform.rotation = Quaternion.Euler(0, 82.3f, 0);

            Player2.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player2.transform.rotation = Quaternion.Euler(0, 82.3f, 0);

            Player3.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player3.transform.rotation = Quaternion.Euler(0, 82.3f, 0);
        }
        if (PlayerPrefs.GetInt("LevelNumber") == 8)
        {
            Player1.transform.position = new Vector3(1255.6f, 55.03f, 635);
            Player1.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player2.transform.position = new Vector3(1255.6f, 55.03f, 635);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(1255.6f, 55.03f, 635);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 9)
        {
            // Here the first car's pose differs from the other two. The first car uses level 3's
            // pose, while the other two share level 8's pose.
            Player1.transform.position = new Vector3(1247.7f, 55.11f, 635.1f);
            Player1.transform.rotation = Quaternion.Euler(0, 17f, 0);

            Player2.transform.position = new Vector3(1255.6f, 55.03f, 635);
            Player2.transform.rotation = Quaternion.Euler(0, 17, 0);

            Player3.transform.position = new Vector3(1255.6f, 55.03f, 635);
            Player3.transform.rotation = Quaternion.Euler(0, 17, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 10)
        {
            Player1.transform.position = new Vector3(577.77f, 13.7f, 1321.02f);
            Player1.transform.rotation = Quaternion.Euler(0, 0f, 0);

            Player2.transform.position = new Vector3(577.77f, 13.7f, 1321.02f);
            Player2.transform.rotation = Quaternion.Euler(0, 0f, 0);

            Player3.transform.position = new Vector3(577.77f, 13.7f, 1321.02f);
            Player3.transform.rotation = Quaternion.Euler(0, 0f, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 11)
        {
            Player1.transform.position = new Vector3(1631f, 7.16f, 498f);
            Player1.transform.rotation = Quaternion.Euler(0, 17f, 0);

            Player2.transform.position = new Vector3(1631f, 7.16f, 498f);
            Player2.transform.rotation = Quaternion.Euler(0, 17f, 0);

            Player3.transform.position = new Vector3(1631f, 7.16f, 498f);
            Player3.transform.rotation = Quaternion.Euler(0, 17f, 0);

        }

        if (PlayerPrefs.GetInt("LevelNumber") == 12)
        {
            Player1.transform.position = new Vector3(1382f, 17.82f, 1568f);
            Player1.transform.rotation = Quaternion.Euler(0, -90f, 0);

            Player2.transform.position = new Vector3(1382f, 17.82f, 1568f);
            Player2.transform.rotation = Quaternion.Euler(0, -90f, 0);

            Player3.transform.position = new Vector3(1382f, 17.82f, 1568f);
            Player3.transform.rotation = Quaternion.Euler(0, -90f, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 13)
        {
            Player1.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player1.transform.rotation = Quaternion.Euler(0, 82.3f, 0);

            Player2.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player2.transform.rotation = Quaternion.Euler(0, 82.3f, 0);

            Player3.transform.position = new Vector3(130.17f, 61.16f, 676.26f);
            Player3.transform.rotation = Quaternion.Euler(0, 82.3f, 0);
        }
        if (PlayerPrefs.GetInt("LevelNumber") == 14)
        {
            Player1.transform.position = new Vector3(1065.39f, 9.02f, 1183.2f);
            Player1.transform.rotation = Quaternion.Euler(0, -90, 0);

            Player2.transform.position = new Vector3(1065.39f, 9.02f, 1183.2f);
            Player2.transform.rotation = Quaternion.Euler(0, -90, 0);

            Player3.transform.position = new Vector3(1065.39f, 9.02f, 1183.2f);
            Player3.transform.rotation = Quaternion.Euler(0, -90, 0);
        }

        if (PlayerPrefs.GetInt("LevelNumber") == 15)
        {
            Player1.transform.position = new Vector3(396.82f, 55.8f, 1448.6f);
            Player1.transform.rotation = Quaternion.Euler(0, 0, 0);

            Player2.transform.position = new Vector3(396.82f, 55.8f, 1448.6f);
            Player2.transform.rotation = Quaternion.Euler(0, 0, 0);

            Player3.transform.position = new Vector3(396.82f, 55.8f, 1448.6f);
            Player3.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    void Start()
    {
        
    }

    // The end screens' buttons go back through the loading scene, which shows one interstitial for the
    // trip from play, then to the menu or straight to its car selection.
    public void HomeButtonClick()
    {
        // Both flags are static, so their values stay set after LoadLevel replaces this scene.
        AdsManager.FromPlay = true;
        MAinButtonControl.IsMain = true;
        Application.LoadLevel(0);
    }
    public void NextButtonClick()
    {
        AdsManager.FromPlay = true;
        MAinButtonControl.IsNext = true;
        Application.LoadLevel(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Time.deltaTime is scaled, so at the end screens' timeScale of 0.03 the countdown keeps
        // going at 3% speed instead of stopping.
        TimeLeft -= Time.deltaTime;
        Timer = (int)TimeLeft;
        TimerText.text = " " + Timer;

        // Fires when the displayed count reaches 0, which means TimeLeft has dropped below 1. Once
        // ad is set, later frames skip this branch.
        if (TimeLeft < 1 && ad == false)
        {
            ad = true;
            AdsManager. Instance.ShowInterstitial();
            LevelFailScreen.SetActive(true);
            Time.timeScale = 0.03f;
            PlayButton.SetActive(false);

            // Coins from the failed run are dropped so that none reach TotalCash if the completion
            // branch still runs afterwards.
            PlayerScript.TotalGetCoins = 0;
        }

        // Refreshed every frame, so it also shows the zero written by either end branch.
        ScoreText.text = PlayerScript.TotalGetCoins.ToString();

        if(CheckpointsCounter.IsLevelComplete)
        {
            // Clearing the static flag consumes the event, so the unlock and coin banking below
            // happen once per completion.
            CheckpointsCounter.IsLevelComplete = false;
            // The fail branch above must not fire later, while the slowed timer runs on under the
            // complete screen.
            ad = true;
            PlayButton.SetActive(false);

            // Progress stops at 15, matching the highest level that has a start position in Awake, and
            // a run that already failed unlocks nothing.
            if (PlayerPrefs.GetInt("LevelCompleted") < 15 && LevelFailScreen.activeInHierarchy == false)
            {

                // Only finishing the newest unlocked level advances progress. With LevelCompleted
                // at 4, completing currentlevel 4 saves 5, while replaying level 2 leaves it at 4.
                if (AdsManager.currentlevel == PlayerPrefs.GetInt("LevelCompleted"))
                {
                    PlayerPrefs.SetInt("LevelCompleted", PlayerPrefs.GetInt("LevelCompleted") + 1);
                }
            }

            Time.timeScale = 0.03f;
            // This interstitial is requested even when the fail screen is already showing, unlike
            // the complete screen below.
            AdsManager.Instance.ShowChartBoostInterstitial();
            if(LevelFailScreen.activeInHierarchy == false)
            {
                LevelCompleteScreen.SetActive(true);
            }

            // Adds the run's coins to the saved total. If the fail branch ran first it zeroed
            // them, so only coins gathered since then count. Zeroing them afterwards keeps them
            // from being banked a second time.
            PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + PlayerScript.TotalGetCoins);
            TotalScroeText.text = PlayerPrefs.GetInt("TotalCash").ToString();
            PlayerScript.TotalGetCoins = 0;
        }
    }
}
