// The rules that the jobs rest on, and the slips that were mended.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

public class Rules
{
    /// <summary>
    /// The five arrays run in the same order, index 0 to 4, so one index picks a gun type or
    /// rarity, its select command and its roll band.
    /// </summary>
    static readonly string[] Types = { "Pistol", "Submachine gun", "Shotgun", "Assault rifle", "Minigun" };
    static readonly string[] Rarities = { "Standard", "Bronze", "Silver", "Gold", "Platinum" };
    static readonly string[] Selects = { "SelectPistol", "SelectSubmachineGun", "SelectShotgun", "SelectAssault", "SelectMinigun" };
    /// <summary>
    /// Low and High bound the roll bands that share an index. A roll from 0 to 99 is a pistol or
    /// Standard, 100 to 155 a submachine gun or Bronze, and so on up to 196 to 200 for the minigun
    /// or Platinum. The same bands serve both the type roll and the rarity roll.
    /// </summary>
    static readonly int[] Low = { 0, 100, 156, 181, 196 };
    static readonly int[] High = { 99, 155, 180, 195, 200 };

    [Fact]
    public void LootBandsAndStatTablesAreReadBackByTheStoreAndTheGun()
    {
        // rate and power are indexed [type, rarity], so rate[1, 3] = 450 is the Gold submachine
        // gun of the loot box test.
        float[,] rate = { { 80, 90, 100, 110, 120 }, { 420, 430, 440, 450, 470 }, { 20, 25, 30, 35, 45 }, { 220, 230, 240, 250, 270 }, { 550, 580, 600, 620, 650 } };
        float[,] power = { { 2, 2.4f, 2.8f, 3.4f, 4 }, { .7f, 1, 1.3f, 1.6f, 2 }, { 15, 20, 25, 30, 40 }, { 3, 3.5f, 4, 4.5f, 5 }, { 1.4f, 1.8f, 2.4f, 2.8f, 3.4f } };
        Color[] colours = { Color.white, Rgb(135, 69, 0), Rgb(159, 159, 159), Rgb(239, 173, 0), Rgb(0, 207, 203) };
        Menu();
        // Level 20 opens every slot, the minigun's being the last. 250 coins pay for the 25 boxes
        // at 10 each, with 3 back for the first box, a duplicate of the default pistol.
        PlayerPrefs.SetInt("PlayerLevel", 20);
        PlayerPrefs.SetInt("PlayerCoins", 250);
        var store = One<StoreScript>();
        var slots = new[] { store.pistolSlotButton, store.subSlotButton, store.shotSlotButton, store.ARSlotButton, store.MinigunSlotButton };
        for (int t = 0; t < 5; t++)
        {
            for (int r = 0; r < 5; r++)
            {
                // Each band is hit at both of its ends.
                NextBox((r % 2 == 0 ? Low : High)[t], (t % 2 == 0 ? High : Low)[r]);
                // Type and rarity are rolled with opposite parity, so each box pairs the low end
                // of one band with the high end of the other, and over the 25 boxes both ends of
                // every band appear.
                Tap("StoreScript.PurchaseLootBox");
                var stats = "\nType: " + Types[t] + "\nRarity: " + Rarities[r] + "\nFire rate: " + rate[t, r] + "\nFire power: " + power[t, r];
                Assert.Equal(t + r == 0 ? "Duplicate Pistol\n+3c" : "LOOT REWARD" + stats + "\nAmmo: 0", store.lootResult.text);
                Tap("StoreScript." + Selects[t]);
                Assert.Equal("SELECTED GUN STATS:" + stats, store.EquipedGunStats.text);
                // Standard slots are not checked; a slot of any higher rarity takes that rarity's
                // colour.
                Assert.True(r == 0 || slots[t].color.Equals(colours[r]), Types[t] + " " + Rarities[r]);
            }
        }
        Tap("MainMenuScript.GoToGame");
        // The loop ends with the Platinum minigun equipped, so the gun in the game takes the
        // Platinum colour.
        Assert.Equal(colours[4], One<Gun>().gunObj.GetComponent<Renderer>().material.color);
        var enemy = EnemyInFront();
        Tap("Gun.Shoot");
        Assert.Equal(2.6f, enemy.Health, 3);
        Game.Wait(0.08f);
        Tap("Gun.Shoot");
        // Unity's destroyed objects compare as false, so this checks that the second shot killed
        // the enemy the first shot left on 2.6.
        Assert.False(enemy);
    }

    [Fact]
    public void OnlyAHigherRarityIsKeptAndAnyOtherBoxPaysThreeCoins()
    {
        Menu();
        PlayerPrefs.SetInt("PlayerCoins", 200);
        var store = One<StoreScript>();
        for (int t = 0; t < 5; t++)
        {
            var file = new[] { "Pistol", "Sub", "Shotgun", "AR", "Minigun" }[t] + "SaveData.json";
            // Rarity roll 156 is the low end of Silver. The two later boxes roll Silver again
            // (180) and Bronze (100), neither higher, so each costs 10, refunds 3 and leaves the
            // save file as it was.
            NextBox(Low[t], Low[2]);
            Tap("StoreScript.PurchaseLootBox");
            var kept = Saved(file);
            foreach (int rarityRoll in new[] { High[2], Low[1] })
            {
                int coins = PlayerPrefs.GetInt("PlayerCoins");
                NextBox(High[t], rarityRoll);
                Tap("StoreScript.PurchaseLootBox");
                Assert.Equal("Duplicate " + Types[t] + "\n+3c", store.lootResult.text);
                Assert.Equal(coins - 7, PlayerPrefs.GetInt("PlayerCoins"));
                Assert.Equal(kept, Saved(file));
            }
        }
    }

    [Fact]
    public void EachGunUnlocksAtItsLevelAndOnlyOnceOwned()
    {
        Menu();
        PlayerPrefs.SetInt("PlayerCoins", 40);
        var store = One<StoreScript>();
        var texts = new[] { store.pistolSlotText, store.subSlotText, store.shotSlotText, store.ARSlotText, store.MinigunSlotText };
        for (int t = 1; t < 5; t++)
        {
            // Slot t unlocks at level 5t: 5, 10, 15 and 20.
            int level = 5 * t;
            PlayerPrefs.SetInt("PlayerLevel", level);
            // Before a box of this type is owned, selecting it fails even at its level.
            Tap("StoreScript." + Selects[t]);
            Assert.Equal("Equiped: Pistol", store.GunText.text);
            // Rarity roll 0 gives a Standard gun of type t.
            NextBox(Low[t], Low[0]);
            Tap("StoreScript.PurchaseLootBox");
            PlayerPrefs.SetInt("PlayerLevel", level - 1);
            Tap("StoreScript." + Selects[t]);
            Assert.Equal(("Equiped: Pistol", "Locked till level " + level), (store.GunText.text, texts[t].text));
            PlayerPrefs.SetInt("PlayerLevel", level);
            Tap("StoreScript." + Selects[t]);
            Assert.Equal(("Equiped: " + Types[t], Types[t]), (store.GunText.text, texts[t].text));
            Tap("StoreScript.SelectPistol");
        }
    }

    [Fact]
    public void WaveSkipsHaveTheirPricesAndUnlockAtTheirHighscores()
    {
        Menu();
        PlayerPrefs.SetInt("WaveHighscore", 8);
        Game.Start(Folder);
        var store = One<StoreScript>();
        // At highscore 8 only the first two skip buttons can be pressed and the third names wave
        // 9. So skip i+1 unlocks at highscore 3(i+1): 3, 6, 9, 12, 15.
        Assert.Equal(new[] { true, true, false, false, false }, store.WaveSkipButton.Select(b => b.interactable));
        Assert.Equal("Locked till wave 9", store.WaveSkipButtonText[2].text);
        PlayerPrefs.SetInt("WaveHighscore", 15);
        int[] prices = { 10, 15, 19, 22, 25 };
        for (int i = 0; i < 5; i++)
        {
            // One coin short, the purchase is refused and WaveSkipActive stays 0. At the exact
            // price it goes through, leaves 0 coins and sets WaveSkip to 3i+3.
            PlayerPrefs.SetInt("PlayerCoins", prices[i] - 1);
            // WaveSkipActive is put back to 0 and the store restarted each round, because a bought
            // skip closes its button, as the wave skip job test shows.
            PlayerPrefs.SetInt("WaveSkipActive", 0);
            Game.Start(Folder);
            Tap("StoreScript.WaveSkipButton" + (i + 1));
            Assert.Equal(0, PlayerPrefs.GetInt("WaveSkipActive"));
            PlayerPrefs.SetInt("PlayerCoins", prices[i]);
            Tap("StoreScript.WaveSkipButton" + (i + 1));
            Assert.Equal((0, 3 * i + 3), (PlayerPrefs.GetInt("PlayerCoins"), PlayerPrefs.GetInt("WaveSkip")));
        }
    }

    [Fact]
    public void EveryFiveWavesBringTheNextEnemy()
    {
        // WaveSkip sets the starting wave, and the first enemy's prefab changes on waves 6, 11 and
        // 16, one new enemy every five waves.
        foreach (var (wave, enemy) in new[] { (5, "Zombie"), (6, "BlueZombie"), (10, "BlueZombie"), (11, "OrangeZombie"), (15, "OrangeZombie"), (16, "PurpleZombie") })
        {
            Arena(("WaveSkip", wave));
            Assert.Equal(enemy + "(Clone)", Object.FindObjectsOfType<Enemy>()[0].name);
        }
    }

    [Fact]
    public void TheLastWaveNeverRunsOutOfEnemies()
    {
        Arena(("WaveSkip", 20));
        // The huge health keeps the player alive, so spawning runs for the full 40 s.
        One<Player>().Health = 1e6f;
        Game.Wait(40);
        // At least 22 enemies must be present after 40 s, so the wave keeps spawning.
        Assert.InRange(Object.FindObjectsOfType<Enemy>().Length, 22, 100);
    }

    [Fact]
    public void XpNeededIsWhatTheNextLevelTakesAndTheBarFollowsIt()
    {
        Arena(("PlayerLevel", 1));
        var (player, gui) = (One<Player>(), One<GameGUI>());
        // Two debug taps reach level 2 with 180 of 222 XP. 41 more leave the bar at 221/222, and
        // the last point moves to level 3, resetting XP and the bar to 0 with 254 needed.
        Tap("Player.debugAddXp");
        Tap("Player.debugAddXp");
        Assert.Equal(("Level: 2", "XP: 180/222"), (gui.LevelText.text, gui.ExpText.text));
        player.AddExperience(41);
        Assert.Equal(("Level: 2", 221f / 222), (gui.LevelText.text, gui.expBar.localScale.x));
        player.AddExperience(1);
        Assert.Equal(("Level: 3", "XP: 0/254", 0f), (gui.LevelText.text, gui.ExpText.text, gui.expBar.localScale.x));
        // The next run needs the same.
        Tap("PauseScript.GoToMainMenu");
        // In a new run started from the menu, the XP needed is still 254.
        Tap("MainMenuScript.GoToGame");
        Assert.Equal("XP: 0/254", One<GameGUI>().ExpText.text);
    }

    [Fact]
    public void HealthFromTheLevelStopsAt200()
    {
        // At level 30 the health shown is held at 200.
        Arena(("PlayerLevel", 30));
        Assert.Equal("HP: 200", One<GameGUI>().HPText.text);
    }

    [Fact]
    public void ThePainkillerIsOfferedOnlyPastWaveThree()
    {
        // Dying on wave 3 shows no painkiller screen, while dying on wave 4 offers the painkiller
        // with 12 coins.
        Arena(("WaveSkip", 3));
        Tap("Player.Die");
        Assert.False(One<ScreenManagerScript>().PainkillerScreen.activeSelf);
        Arena(("WaveSkip", 4));
        Tap("Player.Die");
        Assert.Contains("claim 12 coins", One<ScreenManagerScript>().PainkillerText.text);
    }

    [Fact]
    public void AMultiEnemyWaveSpawnsBothEnemiesAndEndsWhenAllAreDead()
    {
        Arena(("WaveSkip", 6));
        // Under this seed the wave rolls an extra enemy.
        UnityEngine.Random.InitState(2);
        var seen = new HashSet<string>();
        // The loop waits half a second at a time, up to 40 times, and kills every enemy it finds
        // until the wave counter leaves 6.
        for (int i = 0; i < 40 && One<GameGUI>().WaveText.text == "Wave: 6"; i++)
        {
            Game.Wait(0.5f);
            foreach (var enemy in Object.FindObjectsOfType<Enemy>())
            {
                seen.Add(enemy.name);
                Tap("Enemy.Die");
            }
        }
        Assert.Equal("Wave: 7", One<GameGUI>().WaveText.text);
        // The names are sorted, so the order in which the two enemies appeared doesn't matter.
        Assert.Equal(new[] { "BlueZombie(Clone)", "Zombie(Clone)" }, seen.OrderBy(n => n));
    }

    [Fact]
    public void TheMenuStartsWithoutASettingsFile()
    {
        // A fresh folder has no settings file, and ResetAll deletes the one MuteMusic wrote, so
        // both starts run without one. The printed output must not mention an exception.
        var printed = Printed(() =>
        {
            Menu();
            Tap("MenuSettings.MuteMusic");
            Tap("StoreScript.ResetAll");
        });
        Assert.DoesNotContain("Exception", printed);
        var settings = One<MenuSettings>();
        // After the reset the menu is back at its defaults: the Guns category, music at 0.5 and
        // the unmuted sprite.
        Assert.Equal(("Guns", 0.5f), (settings.SelectionText.text, One<MainMenuScript>().GetComponent<AudioSource>().volume));
        Assert.Same(settings.musicMuteSprite[0], settings.MuteMusicButton.GetComponent<Image>().sprite);
    }
}
