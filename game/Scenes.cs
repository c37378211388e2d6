/*
 * Builds each scene's object tree in code and fills in the public fields of the game's scripts
 * before any of them run. Engine calls these builders with Awake held back, then wakes every
 * active behaviour once the tree is complete. Objects made inactive keep their behaviours from
 * Awake and Start until the game activates them; hidden panels, the locked level grid and the
 * three cars all start out this way. Press pairs each Button with an Image on the same object, so
 * sprite changes can be read back through button.image.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes by build index, each made of the objects its scripts are given, wired as an inspector
/// would have set them. Nothing is drawn: sprites are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes[0] = Loading;
        Engine.Scenes[1] = Menu;
        Engine.Scenes[2] = Level;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    static Button Press(string name, Transform parent)
    {
        var made = Make(name, parent);
        var button = made.AddComponent<Button>();
        button.image = made.AddComponent<Image>();
        return button;
    }

    static void Loading()
    {
        Make("Loading").AddComponent<global::Loading>();
        var ads = Make("AdsManager").AddComponent<AdsManager>();
        // The id fields are private, so reflection sets them, each to its own field name plus a
        // suffix. Output lines such as a shown interstitial therefore name the field that supplied
        // the id.
        foreach (var id in new[] { "BannerAdId", "InterstitialAdId", "RewardedVideoId", "UnityAdId" })
            typeof(AdsManager).GetField(id, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, id + "-placeholder");
        ads.Banner_Size = AdsManager.BannerSize.Smart;
        ads.Banner_Position = AdsManager.BannerAt.Bottom;
    }

    static void Menu()
    {
        var menu = Make("Menu").AddComponent<MAinButtonControl>();
        var canvas = Make("Canvas").transform;
        menu.CamraAnim = Make("Camera").AddComponent<Animator>();
        menu.TotalCoinsText = Label("TotalCoins", canvas);
        menu.Sound = Press("Sound", canvas);
        menu.SoundOn = new Sprite { name = "SoundOn" };
        menu.SoundOff = new Sprite { name = "SoundOff" };
        menu.AdBtn = Press("WatchAd", canvas).gameObject;
        menu.AdsPanel = Make("AdsPanel", canvas, false);
        menu.AdText = Label("AdText", menu.AdsPanel.transform);
        menu.PlayButtons = Make("PlayButtons", canvas);
        menu.CarSelectionButton = Make("CarSelection", canvas, false);
        var cars = menu.CarSelectionButton.transform;
        menu.Image1 = Make("Image1", cars, false);
        menu.Image2 = Make("Image2", cars, false);
        menu.Image3 = Make("Image3", cars, false);
        // BuyButtonCar1 sits with the second car and BuyButtonCar2 with the third; the browsing
        // test pairs Image2 with BuyButtonCar1.
        menu.BuyButtonCar1 = Press("BuyCar2", cars);
        menu.BuyButtonCar2 = Press("BuyCar3", cars);
        menu.SelectButton = Press("Select", cars);
        menu.DesertLevelSelctionScreen = Make("LevelSelection", canvas, false);
        menu.LevelBtn = new GameObject[15];
        // Fifteen level buttons start locked, each with a child named Image. A level counts as
        // unlocked when its button is interactable and that child is hidden.
        for (int i = 0; i < 15; i++)
        {
            var button = Press("Level" + (i + 1), menu.DesertLevelSelctionScreen.transform);
            button.interactable = false;
            Make("Image", button.transform);
            menu.LevelBtn[i] = button.gameObject;
        }
    }

    static void Level()
    {
        var level = Make("Level").AddComponent<PlaySceneController>();
        var cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cars[i] = Make("Car" + (i + 1), null, false);
            cars[i].tag = "PlayerCar";
            cars[i].AddComponent<BoxCollider>();
            cars[i].AddComponent<PlayerScript>();
        }
        level.Player1 = cars[0];
        level.Player2 = cars[1];
        level.Player3 = cars[2];
        level.CheckPoint = Make("CheckPoint");
        var counter = level.CheckPoint.AddComponent<CheckpointsCounter>();
        level.CheckPoint.AddComponent<BoxCollider>();
        counter.RoadNetwork = Make("RoadNetwork", null, false);
        // The counter and the arrow share one frame's Start pass, which comes before any Update,
        // so the arrow has its checkpoint before it first turns.
        counter.lookatcp = Make("Arrow").AddComponent<LookAtCheckPoint>();
        var canvas = Make("Canvas").transform;
        level.TimerText = Label("Timer", canvas);
        level.ScoreText = Label("Score", canvas);
        level.PlayButton = Press("Play", canvas).gameObject;
        level.LevelFailScreen = Make("LevelFail", canvas, false);
        level.LevelCompleteScreen = Make("LevelComplete", canvas, false);
        level.TotalScroeText = Label("TotalCash", level.LevelCompleteScreen.transform);
    }
}
