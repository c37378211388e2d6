/*
 * Drives the main menu: it unlocks level buttons from saved progress, restores the sound setting,
 * steps through three cars, buys the second and third with saved coins, picks a level and runs a
 * rewarded ad. Persistent state lives in PlayerPrefs: "TotalCash" holds coins, "Buy" and "Buy1"
 * mark the bought cars, and "CarNumber" and "LevelNumber" hold the player's choices. The Next and
 * Back handlers share Counter as the index of the car on show, 0 to 2, and set the camera Animator
 * bools "Anim2" and "Anim3" from it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MAinButtonControl : MonoBehaviour
{
    public GameObject AdsPanel;
    public Text AdText;
    public GameObject AdBtn;
    public GameObject DesertLevelSelctionScreen;
    public Animator CamraAnim;
    /// <summary>
    /// Each flag is consumed once by Start, which clears it before acting on it, so setting one
    /// affects only the next menu load.
    /// </summary>
    public static bool IsNext, IsMain;
    public GameObject PlayButtons, CarSelectionButton;
    public Button BuyButtonCar1, BuyButtonCar2;
    public Button SelectButton;
    int SecondCarPrice;
    public Sprite SoundOn, SoundOff;
    public Button Sound;
    /// <summary>
    /// Number of level buttons unlocked, taken from the larger of the saved "Lev" and
    /// "LevelCompleted" values.
    /// </summary>
    static int nmbr;
    public  GameObject[] LevelBtn;
    int Counter;
    public Text TotalCoinsText;
    public GameObject Image1, Image2, Image3;
    #region Awake
    /// <summary>
    /// Unlocks the first nmbr level buttons by making them clickable and hiding their child named
    /// "Image". PlayerPrefs.GetInt returns 0 for a missing key, so "Lev" reads 0 until it is saved.
    /// Example: Lev 3 and LevelCompleted 5 give nmbr 5, which unlocks buttons 0 to 4 and saves Lev
    /// as 5. LevelBtn must hold at least nmbr entries.
    /// </summary>
    void Awake()
    {
        // IsAdWatched is static, so after a reward the ad button stays hidden on later menu loads
        // while the app keeps running.
        if (AdsManager.IsAdWatched == true)
        {
            AdBtn.SetActive(false);
        }
        if (!PlayerPrefs.HasKey("LevelNumber"))
        {
            PlayerPrefs.SetInt("LevelNumber", 1);
        }
        print(PlayerPrefs.GetInt("LevelCompleted"));

        if (PlayerPrefs.HasKey("LevelCompleted"))
        {
            if (PlayerPrefs.GetInt("Lev") < PlayerPrefs.GetInt("LevelCompleted"))
            {
                nmbr = PlayerPrefs.GetInt("LevelCompleted");
                PlayerPrefs.SetInt("Lev", nmbr);
                for (int i = 0; i < nmbr; i++)
                {
                  LevelBtn[i].GetComponent<Button>().interactable = true;
                    LevelBtn[i].transform.Find("Image").gameObject.SetActive(false);
                }
            }
            else
            {
                nmbr = PlayerPrefs.GetInt("Lev");
                for (int i = 0; i < nmbr; i++)
                {
                    LevelBtn[i].GetComponent<Button>().interactable = true;
                    LevelBtn[i].transform.Find("Image").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // On the first run this marks one level as completed and unlocks only the first
            // button. "Lev" stays unset until a later load.
            PlayerPrefs.SetInt("LevelCompleted", 1);
            Debug.Log("Created0");
            LevelBtn[0].GetComponent<Button>().interactable = true;
            LevelBtn[0].transform.Find("Image").gameObject.SetActive(false);
        }
        // Any saved value other than "On" counts as off and pauses all audio through
        // AudioListener.pause.
        if (PlayerPrefs.HasKey("Sound"))
        {
            if (PlayerPrefs.GetString("Sound").Equals("On"))
            {
                AudioListener.pause = false;
                Sound.image.sprite = SoundOn;
            }

            else
            {
                AudioListener.pause = true;
                Sound.image.sprite = SoundOff;
            }

        }
        else
        {
            PlayerPrefs.SetString("Sound", "On");
            AudioListener.pause = false;
            Sound.image.sprite = SoundOn;
        }

    }
    #endregion
    void Start()
    {
        TotalCoinsText.text = PlayerPrefs.GetInt("TotalCash").ToString();
        // "Buy" set to 1 and "Buy1" set to 2 are the owned flags for the second and third cars,
        // written by BuyCarButton2 and BuyCarButton3.
        if (PlayerPrefs.GetInt("Buy") == 1)
        {
            BuyButtonCar1.interactable = false;
            SelectButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Buy1") == 2)
        {
            BuyButtonCar1.interactable = false;
            SelectButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("TotalCash") == 500)
        {
        }
        // Clearing the flag first means the next return to the menu shows the normal play buttons.
        if (IsNext)
        {
            IsNext = false;
            OnPlayClick();
        }
        if (IsMain==true)
        {
            IsMain = false;
            StartCoroutine("LoadingScreenMain");
        }
        Counter = 0;
        Time.timeScale = 1.0f;
    }
    /// <summary>
    /// Shows the first car, saves CarNumber as 1 and hides both buy buttons, since the first car
    /// has no buy step.
    /// </summary>
    public void OnPlayClick()
    {
        PlayButtons.SetActive(false);
        CarSelectionButton.SetActive(true);
        CamraAnim.SetBool("Anim1", true);
        PlayerPrefs.SetInt("CarNumber",1);
        BuyButtonCar1.interactable = false;
        BuyButtonCar2.interactable = false;
        Image1.SetActive(true);
        BuyButtonCar1.gameObject.SetActive(false);
        BuyButtonCar2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Counter moves from 0 to 1 to 2. The clamp runs after the branches, so a press at 2 makes
    /// Counter 3, matches neither branch and is pulled back to 2, leaving the screen unchanged.
    /// Each car starts with Select disabled and its buy button shown, and if the saved owned flag
    /// is set, that button is hidden and Select is re-enabled.
    /// </summary>
    public void OnNextClick()
    {
        PlayButtons.SetActive(false);
        Counter++;
        print(Counter);
        if (Counter == 1)
        {
            CamraAnim.SetBool("Anim2", true);
            PlayerPrefs.SetInt("CarNumber", 2);
            SelectButton.interactable = false;
            BuyButtonCar1.interactable = true;
            Image1.SetActive(false);
            Image2.SetActive(true);
            Image3.SetActive(false);
            BuyButtonCar2.gameObject.SetActive(false);
            BuyButtonCar1.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("Buy") == 1)
            {
                BuyButtonCar1.gameObject.SetActive(false);
                SelectButton.interactable = true;
            }
        }
        if (Counter == 2)
        {
            CamraAnim.SetBool("Anim3", true);           
            PlayerPrefs.SetInt("CarNumber", 3);
            SelectButton.interactable = false;
            BuyButtonCar2.gameObject.SetActive(true);
            BuyButtonCar2.interactable = true;
            BuyButtonCar1.gameObject.SetActive(false);
            Image1.SetActive(false);
            Image2.SetActive(false);
            Image3.SetActive(true);

            if (PlayerPrefs.GetInt("Buy1") == 2)
            {
                BuyButtonCar2.gameObject.SetActive(false);
                SelectButton.interactable = true;
            }

        }
        if (Counter > 2)
        {
            Counter = 2;
        }
    }
    /// <summary>
    /// Here the clamp runs before the branches, so pressing Back at 0 re-applies the first car's
    /// state. Clearing Anim3, then Anim2, walks the camera back one step at a time.
    /// </summary>
    public void OnBackClick()
    {
        Counter--;
        PlayButtons.SetActive(false);
        if (Counter < 0)
        {
            Counter = 0;
        }
        if (Counter == 0)
        {
            CamraAnim.SetBool("Anim2", false);
            PlayerPrefs.SetInt("CarNumber", 1);
            BuyButtonCar1.gameObject.SetActive(false);
            BuyButtonCar2.interactable = false;
            SelectButton.interactable = true;
            Image1.SetActive(true);
            Image2.SetActive(false);
            Image3.SetActive(false);
        }
        if (Counter == 1)
        {
            CamraAnim.SetBool("Anim3", false);            
            PlayerPrefs.SetInt("CarNumber", 2);
            SelectButton.interactable = false;
            BuyButtonCar1.interactable = true;
            BuyButtonCar2.gameObject.SetActive(false);
            BuyButtonCar1.gameObject.SetActive(true);
            Image1.SetActive(false);
            Image2.SetActive(true);
            Image3.SetActive(false);
            if (PlayerPrefs.GetInt("Buy") == 1)
            {
                BuyButtonCar1.interactable = false;
                SelectButton.interactable = true;
            }
        }
    }
    public void OnSelctClick()
    {
        DesertLevelSelctionScreen.SetActive(true);
        CarSelectionButton.SetActive(false);
    }
    public void RateUsClick()
    {
        Application.OpenURL("market://details?id=com.example.desertracing");
    }
    public void BackClick()
    {
        DesertLevelSelctionScreen.SetActive(false);
        CarSelectionButton.SetActive(true);
    }
    /// <summary>
    /// Saves the chosen level under "LevelNumber", the key CheckpointsCounter reads, then loads
    /// scene index 2.
    /// </summary>
    public void LevelsButtonClick(int Level_No)
    {
        AdsManager.currentlevel = Level_No;
        PlayerPrefs.SetInt("LevelNumber", Level_No);
        StartCoroutine("LoadingScreen");
    }
    public void OnClickCarButton(int Car_No)
    {
        PlayerPrefs.SetInt("CarNumber",Car_No);
    }
    IEnumerator LoadingScreen()
    {
        Application.LoadLevel(2);
        yield break;
    }
    IEnumerator LoadingScreenMain()
    {
		 yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(1.0f);
    }
    /// <summary>
    /// Costs 400 coins: with 450 saved, the balance becomes 50 and "Buy" is set to 1. With less
    /// than 400, nothing changes and no message is shown.
    /// </summary>
    public void BuyCarButton2()
    {
        int Money = 400;
        if (PlayerPrefs.GetInt("TotalCash") >= Money)
        {
            PlayerPrefs.SetInt("Buy", 1);
            int TotalCash = PlayerPrefs.GetInt("TotalCash");
            TotalCash = TotalCash - Money;
            PlayerPrefs.SetInt("TotalCash", TotalCash);
            TotalCoinsText.text = TotalCash.ToString();
            BuyButtonCar1.interactable = false;
            SelectButton.interactable = true;
        }
    }
    /// <summary>
    /// Same flow for the third car at 800 coins, with ownership saved as "Buy1" = 2.
    /// </summary>
    public void BuyCarButton3()
    {
        int Money = 800;
        if (PlayerPrefs.GetInt("TotalCash") >= Money)
        {
            PlayerPrefs.SetInt("Buy1", 2);
            int TotalCash = PlayerPrefs.GetInt("TotalCash");
            TotalCash = TotalCash - Money;
            PlayerPrefs.SetInt("TotalCash", TotalCash);
            TotalCoinsText.text = TotalCash.ToString();
            BuyButtonCar2.interactable = false;
            SelectButton.interactable = true;
        }
    }
    /// <summary>
    /// Sound mnagement
    /// </summary>
    public void SoundOnOff()
    {
        // Flips the saved sound state and the audio pause together. If no value is saved yet, it
        // sets On instead of toggling.
        if (PlayerPrefs.HasKey("Sound"))
        {
            if (PlayerPrefs.GetString("Sound").Equals("On"))
            {
                PlayerPrefs.SetString("Sound", "Off");
                AudioListener.pause = true;
                Sound.image.sprite = SoundOff;
            }

            else
            {
                PlayerPrefs.SetString("Sound", "On");
                AudioListener.pause = false;
                Sound.image.sprite = SoundOn;
            }

        }
        else
        {
            PlayerPrefs.SetString("Sound", "On");
            AudioListener.pause = false;
            Sound.image.sprite = SoundOn;
        }

    }
    /// <summary>
    /// Any result other than "Rewarded" shows the not-available text. The rewarded branch only
    /// re-reads "TotalCash" for display and adds no coins itself. Either way the panel shows for
    /// two seconds before ShowAdPanel hides it.
    /// </summary>
    public void AdShowedOrNot(string result)
    {
        if (result .Equals("Rewarded"))
        {
            TotalCoinsText.text = PlayerPrefs.GetInt("TotalCash").ToString();
            AdText.text = "Coins\nRewarded";
            AdsManager.IsAdWatched = true;
            AdBtn.SetActive(false);
        }
        else
        {
            AdText.text = "Video Is\nNotAvailable";
        }
        AdsPanel.SetActive(true);
        Invoke("ShowAdPanel", 2.0f);
    }
    void ShowAdPanel()
    {
        AdsPanel.SetActive(false);
    }
    public void WatchAd()
    {
        AdsManager.Instance.ShowRewardedVideoAd();
    }
}
