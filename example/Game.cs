// The start of the game: builds its two scenes from the game's own classes, wired as the engine's
// scene files would be, and plays the touch screen's part (taps, the two joysticks, time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    // Buttons that can refuse a tap: one that is not interactable or is gone.
    static readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    // Loads the main menu and runs it up to its first frame.
    public static void Start(string saveFolder)
    {
        // A null folder leaves the save path at its default.
        if (saveFolder != null)
        {
            Application.persistentDataPath = saveFolder;
        }
        // Both builders must be registered before any load, because LoadSceneAsync looks the index
        // up.
        SceneManager.Register(0, MainMenu);
        SceneManager.Register(1, Arena);
        // The load only marks scene 0 as pending. The first frame runs empty and builds the menu
        // at its end, and the second sends Start and then Update to the menu's behaviours, so they
        // have started by the time Start returns.
        SceneManager.LoadSceneAsync(0);
        Engine.Frame();
        Engine.Frame();
    }

    // Taps the button wired to Class.Method: the method runs on the first live enabled component of
    // that class, then the frame goes on (and the next one, when it loaded a scene).
    public static bool Tap(string command)
    {
        // For "StoreScript.WaveSkipButton1" the class is looked up by bare name in the assembly
        // holding Player, so only classes outside any namespace are found. A command without
        // exactly one dot gives no type and is refused.
        var names = command.Split('.');
        var type = names.Length == 2 ? typeof(Player).Assembly.GetType(names[0]) : null;
        // Disabled behaviours are passed over, so the disabled Player on DeathTarget never takes a
        // tap meant for the live one.
        var target = type == null ? null : Object.FindObjectsOfType(type).OfType<Behaviour>().FirstOrDefault(b => b.enabled);
        // Only a public method taking no arguments matches.
        var method = target?.GetType().GetMethod(names[1], Type.EmptyTypes);
        // A tap is refused when there is no such method, or when the registered button for the
        // command is destroyed or not interactable.
        if (method == null || buttons.TryGetValue(command, out var button) && !(button && button.GetComponent<Button>().interactable))
        {
            return false;
        }
        try
        {
            // An exception thrown by the tapped method arrives wrapped. Its inner exception goes
            // to standard error, and the tap still counts and the frame still runs.
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
        }
        // Frame answers true when it built a scene at its end. The extra frame starts the new
        // scene's behaviours, as in Start.
        if (Engine.Frame())
        {
            Engine.Frame();
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        // The seconds become whole frames of Engine.Step, so 1 second gives 50 frames and negative
        // seconds give none. Each frame advances game time by Step times Time.timeScale, so with
        // timeScale 0 the frames run but no time passes.
        for (int i = 0; i < Math.Round(seconds / Engine.Step); i++)
        {
            Engine.Frame();
        }
    }

    // The left joystick: puts the player there.
    public static void Move(float x, float z)
    {
        // Only the horizontal coordinates change, and the player keeps its height, 1 as built in
        // Arena. The lookup needs the arena's tagged player, which the main menu has no object
        // for.
        var player = GameObject.FindGameObjectWithTag("UserPlayer").transform;
        player.position = new Vector3(x, player.position.y, z);
    }

    // The right joystick: turns the player's body to face that way.
    public static void Turn(float degrees)
    {
        // Only the turn about the vertical axis is set. The gun model and its muzzle are children
        // of this body and turn with it, and the spawner holds this same transform as PlayerDir.
        GameObject.FindGameObjectWithTag("PlayerBody").transform.rotation = Quaternion.Euler(0, degrees, 0);
    }

    // Scene 0: main screen, store and options, side by side.
    public static void MainMenu()
    {
        var canvas = Make("Canvas").transform;
        var mainScreen = Make("MainScreen", canvas).transform;
        // The offsets are local to the canvas: the store sits 2000 units to the right of the main
        // screen and the options 2000 to the left.
        var storeScreen = Make("StoreScreen", canvas, 2000).transform;
        var optionsScreen = Make("OptionsScreen", canvas, -2000).transform;

        var menu = Make("Menu", canvas);
        menu.AddComponent<AudioSource>().clip = new AudioClip("MenuMusic");
        var main = menu.AddComponent<MainMenuScript>();
        main.MainScreen = mainScreen.gameObject;
        main.StoreScreen = storeScreen.gameObject;
        main.OptionsScreen = optionsScreen.gameObject;
        main.PlayStatus = Label("PlayStatus", mainScreen);

        var settings = menu.AddComponent<MenuSettings>();
        settings.MuteAllButton = MakeButton("MuteAllButton", optionsScreen);
        settings.MuteMusicButton = MakeButton("MuteMusicButton", optionsScreen);
        settings.allMuteSprite = Sprites("SoundOn", "SoundOff");
        settings.musicMuteSprite = Sprites("MusicOn", "MusicOff");
        settings.SelectionText = Label("SelectionText", storeScreen);
        // The order fixes the indices, and index 0 (guns) and index 1 (wave skips) are used below.
        settings.SelectionPanels = new[] { "GunsPanel", "WaveSkipPanel", "BonusesPanel", "TrapsPanel" }.Select(n => Make(n, storeScreen)).ToArray();
        // Starting at 1 leaves only the guns panel active.
        for (int i = 1; i < settings.SelectionPanels.Length; i++)
        {
            settings.SelectionPanels[i].SetActive(false);
        }

        var guns = settings.SelectionPanels[0].transform;
        var skips = settings.SelectionPanels[1].transform;
        var storeObject = Make("Store", storeScreen);
        var store = storeObject.AddComponent<StoreScript>();
        store.lootboxscript = storeObject.AddComponent<LootBoxOpenScript>();
        store.CoinText = Label("CoinText", storeScreen);
        store.GunText = Label("GunText", guns);
        store.EquipedGunStats = Label("EquipedGunStats", guns);
        // A chained assignment gives one label to both the store and the loot box script.
        store.lootResult = store.lootboxscript.lootResultText = Label("LootResult", guns);
        // Each slot is a button: its Image goes to the store and its child label comes back
        // through the out argument, so the pistol slot gets a child named "PistolSlotText".
        store.pistolSlotButton = Slot("PistolSlot", guns, out store.pistolSlotText);
        store.subSlotButton = Slot("SubSlot", guns, out store.subSlotText);
        store.shotSlotButton = Slot("ShotgunSlot", guns, out store.shotSlotText);
        store.ARSlotButton = Slot("ARSlot", guns, out store.ARSlotText);
        store.MinigunSlotButton = Slot("MinigunSlot", guns, out store.MinigunSlotText);
        store.WaveSkipText = Label("WaveSkipText", skips);
        // The five skips are numbered from 1 in names and commands but from 0 in the arrays, so
        // index 2 holds "WaveSkipButton3", tapped as "StoreScript.WaveSkipButton3".
        store.WaveSkipButton = new Button[5];
        store.WaveSkipButtonText = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // Registering the command lets Tap refuse a skip whose Button is not interactable.
            var skip = MakeButton("WaveSkipButton" + (i + 1), skips, "StoreScript.WaveSkipButton" + (i + 1));
            store.WaveSkipButton[i] = skip.GetComponent<Button>();
            store.WaveSkipButtonText[i] = Label("WaveSkipButton" + (i + 1) + "Text", skip.transform);
        }

        var stats = Make("Stats", mainScreen).AddComponent<StatsScript>();
        stats.TotalKillsText = Label("TotalKillsText", stats.transform);
        stats.MostKillsText = Label("MostKillsText", stats.transform);
        stats.WaveText = Label("HighestWaveText", stats.transform);
        stats.LevelText = Label("LevelText", stats.transform);

        Make("PlayGames", mainScreen).AddComponent<GooglePlayFunctions>();
    }

    // Scene 1: the arena with the player at (0, 1, 0), the enemies' spawner, the traps and the screens.
    public static void Arena()
    {
        // The HUD object is tagged "GUI" and also goes to the screen manager below as GameGUI.
        var gui = Make("GUI");
        gui.tag = "GUI";
        var hud = gui.AddComponent<GameGUI>();
        hud.LevelText = Label("LevelText", gui.transform);
        hud.ExpText = Label("ExpText", gui.transform);
        hud.HPText = Label("HPText", gui.transform);
        hud.WaveText = Label("WaveText", gui.transform);
        // The experience bar is handed over as a bare Transform with no component on it.
        hud.expBar = Make("XPBar", gui.transform).transform;

        // With no parent the positions are world ones: (0, 20, 0) and (-10, 12, -10). The
        // isometric camera becomes the game camera, and both cameras go to the pause script.
        var topDown = Make("CameraTopDown", null, 0, 20, 0);
        var isometric = Make("CameraIsometric", null, -10, 12, -10);
        var screenObject = Make("ScreenManager");
        screenObject.AddComponent<AudioSource>();
        var screens = screenObject.AddComponent<ScreenManagerScript>();
        screens.audioclips = new[] { new AudioClip("Painkiller") };
        screens.GameGUI = gui;
        screens.Joysticks = Make("Joysticks");
        screens.GameCamera = isometric;
        screens.DeathCamera = Make("DeathCamera", null, 0, 30, 0);
        // The overlay screens start inactive, and their Animators are added while they are
        // inactive.
        screens.WaveUpScreen = Make("WaveUpScreen", screenObject.transform, active: false);
        screens.WaveAnimation = screens.WaveUpScreen.AddComponent<Animator>();
        screens.LevelUpScreen = Make("LevelUpScreen", screenObject.transform, active: false);
        screens.LevelAnimation = screens.LevelUpScreen.AddComponent<Animator>();
        // The chained assignment stores the screen and keeps its transform as the parent of the
        // game-over texts.
        var gameOver = (screens.GameOverScreen = Make("GameOverScreen", screenObject.transform, active: false)).transform;
        screens.FadeBG = Label("FadeBG", gameOver);
        screens.FadeFront = Label("FadeFront", gameOver);
        // Only this text is set here, and the others start empty; Program prints a label only once
        // it has text.
        screens.FadeFront.text = "GAME OVER";
        screens.CurrentText = new[] { Label("CurrentWaveText", gameOver) };
        screens.HighText = new[] { Label("HighestWaveText", gameOver) };
        screens.PainkillerScreen = Make("PainkillerScreen", gameOver, active: false);
        // Registering this command makes Tap refuse "ScreenManagerScript.PainkillerReward" while
        // this button is destroyed or not interactable.
        screens.PainkillerButton = MakeButton("PainkillerButton", screens.PainkillerScreen.transform, "ScreenManagerScript.PainkillerReward");
        screens.PainkillerText = Label("PainkillerText", screens.PainkillerButton.transform);

        // The player starts at (0, 1, 0) with a collider of the default radius, 0.5.
        var playerObject = Make("Player", null, 0, 1, 0);
        playerObject.tag = "UserPlayer";
        playerObject.AddComponent<CapsuleCollider>();
        playerObject.AddComponent<AudioSource>();
        var player = playerObject.AddComponent<Player>();
        player.Health = 100;
        player.ScreenManger = screens;
        player.audioclips = new[] { "CoinPickup", "LevelUp", "Teleport", "Nuke" }.Select(n => new AudioClip(n)).ToArray();
        // Turn finds the body by this tag.
        var body = Make("PlayerBody", playerObject.transform);
        body.tag = "PlayerBody";
        // The gun model sits at (0.2, 0, 0.3) from the body, and the flash, bullet spawn and shell
        // point below are placed relative to it.
        var gunModel = Make("GunModel", body.transform, 0.2f, 0, 0.3f);
        gunModel.AddComponent<Renderer>().sharedMaterial = new Material("Gun");
        var gun = body.AddComponent<Gun>();
        // This method adds no AudioSource to the body, so the line needs one to be present once
        // Gun is added and must stay after that line.
        body.GetComponent<AudioSource>().clip = new AudioClip("GunShot");
        body.AddComponent<LineRenderer>().enabled = false;
        // MuzzleFlash hides this flash object in its Start.
        body.AddComponent<MuzzleFlash>().flashHolder = Make("Flash", gunModel.transform, 0, 0, 0.5f);
        gun.gunObj = gunModel;
        gun.bulletSpawn = new[] { Make("BulletSpawn", gunModel.transform, 0, 0, 0.4f).transform };
        gun.ShellEjectionPoint = Make("ShellEjectionPoint", gunModel.transform, 0.1f, 0, 0).transform;
        // Prefabs are kept out of the scene so they can be copied later, and the shell is handed
        // over as its Rigidbody.
        gun.Shell = Engine.Prefab("Shell").AddComponent<Rigidbody>();
        gun.damageText = Engine.Prefab("DamageText");
        gun.damageText.AddComponent<TextMesh>();
        gun.damageText.AddComponent<FloatingTextScript>();

        // One array of drops is shared by every zombie type, and one rage texture by every body
        // and arm.
        var drops = new[] { Pickup("Coin", "Pickup_Coin"), Pickup("Nuke", "Pickup_Nuke"), Pickup("Teleport", "Pickup_Teleport") };
        var deathEffect = Engine.Prefab("DeathEffect").AddComponent<ParticleSystem>();
        deathEffect.gameObject.AddComponent<Renderer>();
        deathEffect.gameObject.AddComponent<DeathEffectScript>();
        var rageTexture = new Texture("Rage");
        // The name doubles as the prefab's name and its material's name, with "Arm" appended for
        // the arms' material.
        Enemy Zombie(string name, float health, float damage, float xp, float speed, Color color)
        {
            var zombie = Engine.Prefab(name);
            zombie.tag = "EnemyParent";
            zombie.AddComponent<CapsuleCollider>();
            zombie.AddComponent<Renderer>().sharedMaterial = new Material(name) { color = color };
            var enemy = zombie.AddComponent<Enemy>();
            // As with the gun's AudioSource, no NavMeshAgent is added here, so the zombie must
            // have one once Enemy is added.
            zombie.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = speed;
            zombie.AddComponent<RageScript>().m_RageTexture = rageTexture;
            // The arms sit 0.4 to the left and right of the body, and enemy.arms keeps each arm's
            // RageScript.
            enemy.arms = new[] { Make("LeftArm", zombie.transform, -0.4f), Make("RightArm", zombie.transform, 0.4f) }.Select(arm =>
            {
                arm.AddComponent<Renderer>().sharedMaterial = new Material(name + "Arm") { color = color };
                return arm.AddComponent<RageScript>();
            }).ToArray();
            // The texture is set only after ToArray has built every arm.
            foreach (var arm in enemy.arms)
            {
                arm.m_RageTexture = rageTexture;
            }
            enemy.Health = health;
            enemy.damage = damage;
            enemy.expOnDeath = xp;
            enemy.DeathEffect = deathEffect;
            enemy.Drops = drops;
            enemy.enemyKilledClip = new AudioClip("EnemyKilled");
            return enemy;
        }

        var spawnerObject = Make("Spawner");
        spawnerObject.tag = "Spawner";
        spawnerObject.AddComponent<AudioSource>();
        var spawner = spawnerObject.AddComponent<Spawner>();
        spawner.ScreenManger = screens;
        spawner.PlayerDir = body.transform;
        spawner.waveUpClip = new AudioClip("WaveUp");
        // Stats rise with each type: health from 5 to 30, damage from 2 to 5, experience from 50
        // to 200 and speed from 2.5 to 3.1.
        spawner.zombies = new[]
        {
            Zombie("Zombie", 5, 2, 50, 2.5f, new Color(0.3f, 0.7f, 0.2f)),
            Zombie("BlueZombie", 10, 3, 80, 2.7f, new Color(0.2f, 0.3f, 0.9f)),
            Zombie("OrangeZombie", 20, 4, 120, 2.9f, new Color(1f, 0.5f, 0f)),
            Zombie("PurpleZombie", 30, 5, 200, 3.1f, new Color(0.6f, 0.2f, 0.8f)),
        };
        // Wave n brings n + 1 enemies spawned 1.5 apart, so wave 1 has 2 and wave 20 has 21. Waves
        // 3, 6, 9, 12, 15 and 18 are multi-enemy, and only wave 20 is infinite.
        spawner.waves = Enumerable.Range(1, 20).Select(n => new Spawner.Wave
        {
            enemyCount = n + 1,
            timeBetweenSpawns = 1.5f,
            multiEnemy = n % 3 == 0,
            infinite = n == 20,
        }).ToArray();
        // The screen manager and the pause script share this one spawner.
        screens.spawnerRef = spawner;

        var pauseObject = Make("Pause");
        pauseObject.AddComponent<AudioSource>().clip = new AudioClip("GameMusic");
        var pause = pauseObject.AddComponent<PauseScript>();
        pause.spawnerRef = spawner;
        // The pause buttons are not registered, so Tap checks only that the method exists.
        pause.PausePlayButton = MakeButton("PausePlayButton", pauseObject.transform);
        pause.PauseContent = Make("PauseContent", pauseObject.transform, active: false);
        pause.DebugContent = Make("DebugContent", pauseObject.transform, active: false);
        pause.MuteAllButton = MakeButton("MuteAllButton", pause.PauseContent.transform);
        pause.MuteMusicButton = MakeButton("MuteMusicButton", pause.PauseContent.transform);
        pause.CoinsText = Label("CoinsText", pause.PauseContent.transform).gameObject;
        pause.CameraTopDown = topDown;
        pause.CameraIsometric = isometric;
        pause.allMuteSprite = Sprites("SoundOn", "SoundOff");
        pause.musicMuteSprite = Sprites("MusicOn", "MusicOff");
        pause.Pause = new Sprite("Pause");
        pause.Unpause = new Sprite("Unpause");

        var heat = Make("HeatPanels").AddComponent<HeatPanelScript>();
        // The three panels sit at x 8, 10 and 12 with z 8, each a sphere of radius 0.9, and the
        // list keeps their Renderers. After Move(10, 8) the player is 1 unit above HeatPanel2's
        // centre, within 0.5 + 0.9, and about 2.24 units from the other two.
        heat.heatPanels = new[] { 8f, 10f, 12f }.Select((x, i) =>
        {
            var panel = Make("HeatPanel" + (i + 1), heat.transform, x, 0, 8);
            panel.AddComponent<CapsuleCollider>().radius = 0.9f;
            var floor = panel.AddComponent<Renderer>();
            floor.sharedMaterial = new Material("Floor");
            return floor;
        }).ToArray();

        var block = Make("Block", null, -8, 0, -8);
        block.AddComponent<Animator>();
        block.AddComponent<BlockScript>();

        // Enemies turn to it once the player is dead; it is out of their reach.
        var deathTarget = Make("DeathTarget", null, 0, 60, 0);
        deathTarget.tag = "DeathTarget";
        // Being disabled, this Player gets no Start or Update from the engine and is passed over
        // by Tap.
        deathTarget.AddComponent<Player>().enabled = false;
    }

    /// <summary>
    /// Positions are local because SetParent keeps local values, so (x, y, z) is an offset from the
    /// parent, or a world position when there is none. Unlike Engine.Prefab, objects made here are
    /// in the scene.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y, z);
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// A later button with the same command replaces the earlier entry.
    /// </summary>
    static GameObject MakeButton(string name, Transform parent, string command = null)
    {
        var made = Make(name, parent);
        made.AddComponent<Image>();
        made.AddComponent<Button>();
        if (command != null)
        {
            buttons[command] = made;
        }
        return made;
    }

    /// <summary>
    /// Returns the button's Image, not the Button.
    /// </summary>
    static Image Slot(string name, Transform parent, out Text label)
    {
        var slot = MakeButton(name, parent);
        label = Label(name + "Text", slot.transform);
        return slot.GetComponent<Image>();
    }

    /// <summary>
    /// One sprite per name, in order, so ("SoundOn", "SoundOff") gives two.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();

    // A pickup whose collider reaches a player that the dying enemy was attacking.
    static GameObject Pickup(string name, string tag)
    {
        var pickup = Engine.Prefab(name);
        pickup.tag = tag;
        // A radius of 1.2, against the default 0.5, gives pickups a wider reach.
        pickup.AddComponent<CapsuleCollider>().radius = 1.2f;
        return pickup;
    }
}
