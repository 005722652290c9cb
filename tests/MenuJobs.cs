// One short test for each job of the main menu.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test starts from Menu, so it runs on a new temporary save folder with the random seed at 1.
/// Calling Game.Start(Folder) again restarts the scenes on that same folder, which is how these
/// tests check what is read back from saved files and PlayerPrefs.
/// </summary>
public class MenuJobs
{
    [Fact]
    public void MainMenuStartSignsInAndSetsTheMusicFromSavedSettings()
    {
        Menu();
        Assert.Equal("google success", One<MainMenuScript>().PlayStatus.text);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(0.5f, One<MainMenuScript>().GetComponent<AudioSource>().volume);
        // Rewriting the settings file and restarting on the same folder shows that the music
        // volume comes from the saved musicMute flag at start: 0.5 when unmuted, 0 when muted.
        File.WriteAllText(Path.Combine(Folder, "SettingsData.json"), "{\"musicMute\": true}");
        Game.Start(Folder);
        Assert.Equal(0f, One<MainMenuScript>().GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void MenuNavigationSwapsTheScreensPlaysAndQuits()
    {
        Menu();
        var main = One<MainMenuScript>();
        // Going to the store moves the main screen 2000 units right and brings the store screen to
        // the origin. Going to options moves the main screen the other way, to -2000.
        Tap("MainMenuScript.GoToStore");
        Assert.Equal((new Vector3(2000, 0, 0), Vector3.zero), (main.MainScreen.transform.position, main.StoreScreen.transform.position));
        Tap("MainMenuScript.GoToMenuFromStore");
        Tap("MainMenuScript.GoToOptions");
        Assert.Equal((new Vector3(-2000, 0, 0), Vector3.zero), (main.MainScreen.transform.position, main.OptionsScreen.transform.position));
        Tap("MainMenuScript.GoToMenuFromOptions");
        Assert.Equal(Vector3.zero, main.MainScreen.transform.position);
        bool quit = false;
        System.Action quitting = () => quit = true;
        // Application.quitting is a static event, so the handler is removed straight after the tap
        // and does not stay subscribed for later tests.
        Application.quitting += quitting;
        Tap("MainMenuScript.GoToQuit");
        Application.quitting -= quitting;
        Assert.True(quit);
        // A game started without a bought wave skip begins on wave 1.
        Tap("MainMenuScript.GoToGame");
        Assert.Equal("Wave: 1", One<GameGUI>().WaveText.text);
    }

    [Fact]
    public void OptionsMuteAllAndMusicSwapSpritesAndSaveTheSettings()
    {
        Menu();
        var settings = One<MenuSettings>();
        // Muting all sets AudioListener.volume to 0, and muting music sets the menu's music source
        // to 0. Index 1 of each sprite pair marks the muted state and index 0 the unmuted one.
        Tap("MenuSettings.MuteAll");
        Tap("MenuSettings.MuteMusic");
        Assert.Equal((0f, 0f), (AudioListener.volume, settings.GetComponent<AudioSource>().volume));
        Assert.Same(settings.allMuteSprite[1], settings.MuteAllButton.GetComponent<Image>().sprite);
        Assert.Same(settings.musicMuteSprite[1], settings.MuteMusicButton.GetComponent<Image>().sprite);
        // Each toggle writes SettingsData.json at once, so the file read back here already holds
        // both flags.
        var saved = JsonUtility.FromJson<MenuSettings.SettingsData>(Saved("SettingsData.json"));
        Assert.True(saved.allMute && saved.musicMute);
        Tap("MenuSettings.MuteMusic");
        Assert.Equal(0.5f, settings.GetComponent<AudioSource>().volume);
        Assert.Same(settings.musicMuteSprite[0], settings.MuteMusicButton.GetComponent<Image>().sprite);
        Assert.False(JsonUtility.FromJson<MenuSettings.SettingsData>(Saved("SettingsData.json")).musicMute);
    }

    [Fact]
    public void CategoriesStepThroughTheirPanelsAndStopAtTheEnds()
    {
        Menu();
        var settings = One<MenuSettings>();
        // Stepping back from the first category leaves it on Guns, and the fourth CatNext still
        // shows Traps, so both ends stop rather than wrap. Only the panel of the shown category is
        // active.
        Tap("MenuSettings.CatPrev");
        Assert.Equal("Guns", settings.SelectionText.text);
        foreach (var category in new[] { "Wave skip", "Bonuses", "Traps", "Traps" })
        {
            Tap("MenuSettings.CatNext");
            Assert.Equal(category, settings.SelectionText.text);
        }
        Assert.Equal(new[] { false, false, false, true }, settings.SelectionPanels.Select(p => p.activeSelf));
        Tap("MenuSettings.CatPrev");
        Assert.Equal("Bonuses", settings.SelectionText.text);
        Assert.Equal(new[] { false, false, true, false }, settings.SelectionPanels.Select(p => p.activeSelf));
    }

    [Fact]
    public void FirstBootSavesTheDefaultPistolAndTheStoreLocksTheOtherSlots()
    {
        Menu();
        var store = One<StoreScript>();
        // The pistol is written on first boot with GunRarity 1, which the store shows as Standard.
        // So stored rarities count from 1: Gold, fourth in the list, is saved as 4 in the loot box
        // test.
        var pistol = JsonUtility.FromJson<LootBoxOpenScript.GunSaveData>(Saved("PistolSaveData.json"));
        Assert.Equal(("Pistol", 1, 80f, 2f), (pistol.GunType, pistol.GunRarity, pistol.FireRate, pistol.FirePower));
        Assert.Equal(("Coins: 0", "Equiped: Pistol"), (store.CoinText.text, store.GunText.text));
        Assert.Equal("SELECTED GUN STATS:\nType: Pistol\nRarity: Standard\nFire rate: 80\nFire power: 2", store.EquipedGunStats.text);
        Assert.Equal(("Pistol", "Locked till level 5"), (store.pistolSlotText.text, store.subSlotText.text));
        // A locked slot is drawn at alpha 0.3, and the submachine gun slot stays locked until
        // level 5.
        Assert.Equal((1f, 0.3f), (store.pistolSlotButton.color.a, store.subSlotButton.color.a));
        // Coins live in PlayerPrefs and are read when the store starts, so the new value shows
        // only after the restart.
        PlayerPrefs.SetInt("PlayerCoins", 50);
        Game.Start(Folder);
        Assert.Equal("Coins: 50", One<StoreScript>().CoinText.text);
    }

    [Fact]
    public void ALootBoxCostsTenSavesABetterGunAndFadesInItsRarityColour()
    {
        Menu();
        var store = One<StoreScript>();
        PlayerPrefs.SetInt("PlayerCoins", 25);
        // Under the bands in Rules, type roll 120 falls in 100 to 155, the submachine gun, and
        // rarity roll 190 falls in 181 to 195, Gold.
        NextBox(120, 190);
        Tap("StoreScript.PurchaseLootBox");
        Assert.Equal("LOOT REWARD\nType: Submachine gun\nRarity: Gold\nFire rate: 450\nFire power: 1.6\nAmmo: 0", store.lootResult.text);
        // A box costs 10, so 25 coins become 15.
        Assert.Equal(15, PlayerPrefs.GetInt("PlayerCoins"));
        var saved = JsonUtility.FromJson<LootBoxOpenScript.GunSaveData>(Saved("SubSaveData.json"));
        Assert.Equal(("Submachine gun", 4, 450f, 1.6f), (saved.GunType, saved.GunRarity, saved.FireRate, saved.FirePower));
        // The result text fades in the rarity's colour: after 1.1 s it is fully the Gold colour,
        // and 11 s later it is fully transparent.
        Game.Wait(1.1f);
        Assert.Equal(Rgb(239, 173, 0), store.lootResult.color);
        Game.Wait(11);
        Assert.Equal(Color.clear, store.lootResult.color);
        // Rolls of 50 and 50 give a Standard pistol, the one already owned. The box is therefore a
        // duplicate that refunds 3: 15 - 10 + 3 = 8.
        NextBox(50, 50);
        Tap("StoreScript.PurchaseLootBox");
        Assert.Equal("Duplicate Pistol\n+3c", store.lootResult.text);
        Assert.Equal(8, PlayerPrefs.GetInt("PlayerCoins"));
        // With 8 coins, fewer than the price of 10, the purchase only prints the message and
        // leaves the coins as they were.
        Assert.Contains("Not Enough coins", Printed(() => Tap("StoreScript.PurchaseLootBox")));
        Assert.Equal(8, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void AGunIsSelectedAtItsLevelWhileThePistolAlwaysIs()
    {
        Menu();
        var store = One<StoreScript>();
        PlayerPrefs.SetInt("PlayerCoins", 10);
        // Roll 120 gives a submachine gun, and rarity roll 0 gives Standard.
        NextBox(120, 0);
        Tap("StoreScript.PurchaseLootBox");
        PlayerPrefs.SetInt("PlayerLevel", 4);
        // At level 4 the owned submachine gun can't be equipped; at level 5 it can. Equiped Gun ID
        // then takes its slot index, 1, while the pistol's is 0.
        Tap("StoreScript.SelectSubmachineGun");
        Assert.Equal("Equiped: Pistol", store.GunText.text);
        PlayerPrefs.SetInt("PlayerLevel", 5);
        Tap("StoreScript.SelectSubmachineGun");
        Assert.Equal(("Equiped: Submachine gun", 1), (store.GunText.text, PlayerPrefs.GetInt("Equiped Gun ID")));
        Tap("StoreScript.SelectPistol");
        Assert.Equal(("Equiped: Pistol", 0), (store.GunText.text, PlayerPrefs.GetInt("Equiped Gun ID")));
    }

    [Fact]
    public void AWaveSkipIsBoughtOnceAndTheNextGameStartsOnThatWave()
    {
        Menu();
        // With no wave highscore saved, the first skip button can't be tapped, so Game.Tap reports
        // false. A highscore of 3 opens it.
        Assert.False(Game.Tap("StoreScript.WaveSkipButton1"));
        PlayerPrefs.SetInt("WaveHighscore", 3);
        PlayerPrefs.SetInt("PlayerCoins", 30);
        Game.Start(Folder);
        // The first skip costs 10 coins, so 30 become 20, and once bought its button can't be
        // tapped again.
        Tap("StoreScript.WaveSkipButton1");
        Assert.Equal(("Wave skip: 3", 20), (One<StoreScript>().WaveSkipText.text, PlayerPrefs.GetInt("PlayerCoins")));
        Assert.False(Game.Tap("StoreScript.WaveSkipButton1"));
        // The bought skip makes the game start on wave 3, and starting uses it up: WaveSkip goes
        // back to 0.
        Tap("MainMenuScript.GoToGame");
        Assert.Equal("Wave: 3", One<GameGUI>().WaveText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("WaveSkip"));
    }

    [Fact]
    public void ResetAllClearsTheStatsAndBootsAfresh()
    {
        Menu();
        // Muting music first writes the settings file, so its absence afterwards shows that
        // ResetAll deletes it.
        Tap("MenuSettings.MuteMusic");
        foreach (var key in new[] { "PlayerCoins", "PlayerLevel", "WaveHighscore", "TotalZombieKills" })
        {
            PlayerPrefs.SetInt(key, 9);
        }
        // The stats set to 9 come back as their start values: coins, highscore and kills at 0, and
        // the level at 1.
        Tap("StoreScript.ResetAll");
        var stats = One<StatsScript>();
        Assert.Equal(("Coins: 0", "Current level: 1"), (One<StoreScript>().CoinText.text, stats.LevelText.text));
        Assert.Equal(("Highest wave: 0", "Total kills: 0"), (stats.WaveText.text, stats.TotalKillsText.text));
        Assert.False(File.Exists(Path.Combine(Folder, "SettingsData.json")));
    }

    [Fact]
    public void TheStatsScreenShowsTheSavedRecords()
    {
        Menu();
        // The stats screen reads these values at start, hence the restart.
        PlayerPrefs.SetInt("TotalZombieKills", 12);
        PlayerPrefs.SetInt("MostZombieKills", 5);
        PlayerPrefs.SetInt("WaveHighscore", 7);
        PlayerPrefs.SetInt("PlayerLevel", 3);
        Game.Start(Folder);
        var stats = One<StatsScript>();
        Assert.Equal(new[] { "Total kills: 12", "Most kills: 5", "Highest wave: 7", "Current level: 3" },
            new[] { stats.TotalKillsText.text, stats.MostKillsText.text, stats.WaveText.text, stats.LevelText.text });
    }

    [Fact]
    public void PlayGamesButtonsShowWhatIsReportedAndSignOut()
    {
        Menu();
        // The 4000 kills are reported to the leaderboard as they are, while the kill achievement
        // is reported at 100.
        PlayerPrefs.SetInt("TotalZombieKills", 4000);
        Game.Start(Folder);
        var shown = Printed(() =>
        {
            // All five buttons are tapped inside one Printed call, so their messages are collected
            // together. Exactly two of them print the disabled notice.
            foreach (var button in new[] { "TestAchievement", "ShowAchievements", "ShowLeaderboard", "SignIn", "ShowFriends" })
            {
                Tap("GooglePlayFunctions.Button_" + button);
            }
        });
        Assert.Contains("Achievement ACHIEVEMENT_KILL_20_ZOMBIES_ID: 100", shown);
        Assert.Contains("Leaderboard LEADERBOARD_TOTAL_KILLS_ID: 4000", shown);
        Assert.Equal(2, shown.Split("This buttons is disabled").Length - 1);
        // Signing out leaves Social.localUser unauthenticated, the reverse of what Menu checks at
        // start.
        Tap("GooglePlayFunctions.Button_SignOut");
        Assert.False(Social.localUser.authenticated);
    }
}
