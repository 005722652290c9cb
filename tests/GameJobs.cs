// One short test for each job of the game scene.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts from Arena or Menu; the pairs given to Arena, such as ("PlayerCoins", 7), are
/// read back later as PlayerPrefs values, and Tap names a method as Type.Method.
/// </summary>
public class GameJobs
{
    [Fact]
    public void WavesSpawnAroundThePlayerAndTheNextComesWhenAllDie()
    {
        Arena();
        var gui = One<GameGUI>();
        Assert.Equal("Wave: 1", gui.WaveText.text);
        // The first enemy of wave 1 must appear between 12.4 and 22.4 units from the player, not
        // next to them.
        Assert.InRange((Object.FindObjectsOfType<Enemy>()[0].transform.position - One<Player>().transform.position).magnitude, 12.4f, 22.4f);
        Game.Wait(2);
        // After two seconds, wave 1 holds two enemies, so two kills clear it and the wave
        // highscore becomes 2.
        Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length);
        Tap("Enemy.Die");
        Tap("Enemy.Die");
        Assert.Equal("Wave: 2", gui.WaveText.text);
        Assert.True(One<ScreenManagerScript>().WaveUpScreen.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("WaveHighscore"));
        Assert.Contains("ACHIEVEMENT_ID_GETTING_GOING", Printed(Social.ShowAchievementsUI));
    }

    [Fact]
    public void EnemiesChaseAndAttackThePlayer()
    {
        Arena();
        var player = One<Player>();
        // Passes as soon as the player has lost any health within the limit of 15 given to Until;
        // the enemy within 1.5 units is then taken as the one that hit.
        Assert.True(Until(() => player.Health < 100, 15));
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => (e.transform.position - player.transform.position).magnitude < 1.5f);
        Assert.Equal("HP: " + player.Health, One<GameGUI>().HPText.text);
    }

    [Fact]
    public void EnemyDeathGivesXpCountsTheKillDropsAndBursts()
    {
        Arena();
        Game.Wait(0.1f);
        var enemy = Object.FindObjectsOfType<Enemy>()[0];
        var where = enemy.transform.position;
        // The roll fixed here is below 14, and the asserts below expect that to leave a Coin clone
        // exactly where the enemy died.
        Seed(() => Roll(35) < 14);
        Tap("Enemy.Die");
        // One kill from a fresh start gives 50 of the 200 XP that level 1 needs and counts 1 in
        // the current, most and total kill counts.
        Assert.Equal(("Level: 1", "XP: 50/200"), (One<GameGUI>().LevelText.text, One<GameGUI>().ExpText.text));
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("CurrentZombieKills"), PlayerPrefs.GetInt("MostZombieKills"), PlayerPrefs.GetInt("TotalZombieKills")));
        Assert.Equal(where, Named("Coin(Clone)").transform.position);
        Assert.Equal(enemy.GetComponent<Renderer>().material.color, Named("DeathEffect(Clone)").GetComponent<Renderer>().sharedMaterial.color);
    }

    [Fact]
    public void RageMakesTheEnemyFasterRedAndTougher()
    {
        Arena();
        var enemy = Object.FindObjectsOfType<Enemy>()[0];
        Tap("Enemy.setRage");
        // Rage leaves the enemy with 25 health, speed 4 and no obstacle avoidance, and turns the
        // body and every arm red with the Rage texture.
        Assert.Equal(25f, enemy.Health);
        Assert.Equal((4f, ObstacleAvoidanceType.NoObstacleAvoidance), (enemy.GetComponent<NavMeshAgent>().speed, enemy.GetComponent<NavMeshAgent>().obstacleAvoidanceType));
        Assert.All(enemy.arms.Select(a => a.GetComponent<Renderer>()).Append(enemy.GetComponent<Renderer>()), r => Assert.Equal((Color.red, "Rage"), (r.material.color, r.material.mainTexture.name)));
    }

    [Fact]
    public void XpFillsTheBarAndLevelsUpWithHealthFromTheLevel()
    {
        Arena(("PlayerLevel", 1));
        var gui = One<GameGUI>();
        Assert.Equal("HP: 105", gui.HPText.text);
        Tap("Player.debugAddXp");
        // The bar's x scale is the XP fraction: 190 / 200 = 0.95; the second add passes 200, moves
        // to level 2 and plays the second clip.
        Assert.Equal(("XP: 190/200", 0.95f), (gui.ExpText.text, gui.expBar.localScale.x));
        Tap("Player.debugAddXp");
        Assert.Equal("Level: 2", gui.LevelText.text);
        Assert.True(One<ScreenManagerScript>().LevelUpScreen.activeSelf);
        Assert.Same(One<Player>().audioclips[1], One<Player>().GetComponent<AudioSource>().played);
    }

    [Fact]
    public void PickupsGiveACoinNukeTheWaveAndTeleportHome()
    {
        Arena();
        var player = One<Player>();
        var drops = One<Spawner>().zombies[0].Drops;
        Game.Wait(2);
        // With drops[1] dropped on the player, wave 1 ends after 0.04 seconds and the wave text
        // reads Wave: 2.
        Object.Instantiate(drops[1], player.transform.position, Quaternion.identity);
        Game.Wait(0.04f);
        Assert.Equal("Wave: 2", One<GameGUI>().WaveText.text);
        var coin = Object.Instantiate(drops[0], player.transform.position, Quaternion.identity);
        Game.Wait(0.04f);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.False(coin);
        // The player is moved away first, so the teleport drop visibly brings them back to (0, 1,
        // 0).
        Game.Move(5, 5);
        Object.Instantiate(drops[2], player.transform.position, Quaternion.identity);
        Game.Wait(0.04f);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    }

    [Fact]
    public void HeatPanelsHeatOneByOneAndBurnThePlayerOnThem()
    {
        Arena();
        var panels = One<HeatPanelScript>().heatPanels;
        // At the start the third panel is red; the first panel is the first to get the Heat tag,
        // and it turns clear.
        Assert.Equal(Color.red, panels[2].material.color);
        Assert.True(Until(() => panels[0].tag == "Heat", 7));
        Assert.Equal(Color.clear, panels[0].material.color);
        Assert.NotEqual("Heat", panels[1].tag);
        var player = One<Player>();
        float health = player.Health;
        Game.Move(8, 8);
        Game.Wait(0.2f);
        // Standing at (8, 8) for 0.2 seconds must cost at least 9 health, and the HP text must
        // follow the new value.
        Assert.InRange(player.Health, 0, health - 9);
        Assert.Equal("HP: " + player.Health, One<GameGUI>().HPText.text);
        Game.Move(0, 0);
        Assert.True(Until(() => panels[1].tag == "Heat", 7));
    }

    [Fact]
    public void TheBlockRisesAndLowers()
    {
        Arena();
        var block = One<BlockScript>().GetComponent<Animator>();
        Assert.Equal(0f, block.speed);
        // The block's animator stands still at speed 0, starts within the limit of 31, raises with
        // direction 1, then reverses to -1.
        Assert.True(Until(() => block.speed == 1, 31));
        Assert.Equal(("BlockRaise", 1f), (block.state, block.GetFloat("direction")));
        Assert.True(Until(() => block.GetFloat("direction") == -1, 10));
    }

    [Fact]
    public void ShootingUsesTheEquippedGunAndHitsTheEnemyInFront()
    {
        Menu();
        PlayerPrefs.SetInt("PlayerCoins", 10);
        // Ten coins buy one box, and the box fixed here leaves the gun coloured RGB 239, 173, 0.
        NextBox(50, 185);
        Tap("StoreScript.PurchaseLootBox");
        Tap("MainMenuScript.GoToGame");
        var gun = One<Gun>();
        Assert.Equal(Rgb(239, 173, 0), gun.gunObj.GetComponent<Renderer>().material.color);
        var enemy = EnemyInFront();
        Tap("Gun.Shoot");
        // One shot leaves the enemy in front at 2.6 health, compared to 3 decimal places, and
        // shows a yellow "3" parented to it.
        Assert.Equal(2.6f, enemy.Health, 3);
        var number = Named("DamageText(Clone)").GetComponent<TextMesh>();
        Assert.Equal(("3", Color.yellow, enemy.transform), (number.text, number.color, number.transform.parent));
        // The beam's second point lands 4.5 units ahead at the enemy, and the muzzle flash is off
        // again 0.4 seconds later.
        Assert.Equal(new Vector3(0.2f, 1, 4.5f), gun.GetComponent<LineRenderer>().GetPosition(1));
        Assert.True(Named("Flash").activeSelf);
        Assert.Equal("GunShot", gun.GetComponent<AudioSource>().played.name);
        Assert.NotEqual(Vector3.zero, Named("Shell(Clone)").GetComponent<Rigidbody>().force);
        Game.Wait(0.4f);
        Assert.False(Named("Flash").activeSelf);
        Tap("Gun.Shoot");
        // The shot fired straight after the 0.4 second wait leaves health at 2.6; only after a
        // further 0.2 seconds does the next shot hit.
        Assert.Equal(2.6f, enemy.Health, 3);
        Game.Wait(0.2f);
        // Two pellets hit it, as a shotgun's spawns do, and it drops nothing; it dies once.
        gun.bulletSpawn = new[] { gun.bulletSpawn[0], gun.bulletSpawn[0] };
        Seed(() => Roll(35) is > 13 and < 34);
        Tap("Gun.Shoot");
        Assert.False(enemy);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalZombieKills"));
    }

    [Fact]
    public void DeathShowsGameOverAndPaysThePainkillerOnce()
    {
        Arena(("WaveSkip", 9));
        Tap("Player.Die");
        var screens = One<ScreenManagerScript>();
        Assert.Equal((true, false), (screens.GameOverScreen.activeSelf, screens.GameGUI.activeSelf));
        // Starting with WaveSkip 9, the game-over texts show wave 9 as both current and highest,
        // and the painkiller offers 14 coins.
        Assert.Equal(("Wave: 9", "Highest wave: 9"), (screens.CurrentText[0].text, screens.HighText[0].text));
        Assert.Equal("Unlucky, Tap here to claim 14 coins.\n\nUpgrade and try again!", screens.PainkillerText.text);
        Game.Wait(2);
        Assert.Equal((Color.black, Color.red), (screens.FadeBG.color, screens.FadeFront.color));
        Tap("ScreenManagerScript.PainkillerReward");
        // Game.Tap returning false shows the reward button cannot be used twice, so the coins stay
        // at 14.
        Assert.False(Game.Tap("ScreenManagerScript.PainkillerReward"));
        Assert.Equal(14, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void PauseStopsTimeShowsTheCoinsAndSavesItsSettings()
    {
        Arena(("PlayerCoins", 7));
        var pause = One<PauseScript>();
        Game.Wait(0.5f);
        Tap("PauseScript.PauseGame");
        Assert.Equal("Coins: 7", pause.CoinsText.GetComponent<Text>().text);
        Assert.True(pause.PauseContent.activeSelf && pause.DebugContent.activeSelf);
        Assert.Same(pause.Unpause, pause.PausePlayButton.GetComponent<Image>().sprite);
        var enemy = Object.FindObjectsOfType<Enemy>()[0];
        var where = enemy.transform.position;
        Game.Wait(1);
        // While paused, a second of waiting leaves the enemy exactly where it was.
        Assert.Equal(where, enemy.transform.position);
        Tap("PauseScript.CameraSettings");
        Tap("PauseScript.MuteAll");
        Tap("PauseScript.MuteMusic");
        Assert.Equal((true, false), (pause.CameraTopDown.activeSelf, pause.CameraIsometric.activeSelf));
        Assert.Equal((0f, 0f), (AudioListener.volume, pause.GetComponent<AudioSource>().volume));
        // The camera and both mute settings are read back from the saved SettingsData.json, not
        // only from the live objects.
        var saved = JsonUtility.FromJson<PauseScript.SettingsData>(Saved("SettingsData.json"));
        Assert.True(saved.CameraTopDown && saved.allMute && saved.musicMute);
        Tap("PauseScript.PauseGame");
        Assert.Equal((1f, false), (Time.timeScale, pause.PauseContent.activeSelf));
        Tap("PauseScript.PauseGame");
        Tap("PauseScript.GoToMainMenu");
        // Going to the menu restores time scale 1, and the menu's music starts at volume 0, in
        // line with the musicMute saved above.
        Assert.Equal((1f, 0f), (Time.timeScale, One<MainMenuScript>().GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void DebugButtonsAddLevelsWavesAndCoins()
    {
        Arena(("PlayerLevel", 2));
        Tap("PauseScript.ActivateLevelDebug");
        Tap("PauseScript.ActivateWaveDebug");
        Tap("PauseScript.ActivateCoinDebug");
        // The level debug raises 2 to 7, the wave debug moves the fresh arena's wave 1 to wave 6,
        // and the coin debug leaves 100 coins.
        Assert.Equal((7, "Wave: 6", 100), (PlayerPrefs.GetInt("PlayerLevel"), One<GameGUI>().WaveText.text, PlayerPrefs.GetInt("PlayerCoins")));
    }
}
