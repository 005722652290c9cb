/*
 * Runs the enemy waves. Start advances to the first wave, or to a saved skip wave. Update then
 * spawns the current wave's enemies one at a time around the player, and each enemy's OnDeath
 * event calls OnEnemyDeath, which starts the next wave once the alive count reaches zero. NextWave
 * also updates the wave text, the saved high score, and the Social leaderboard and achievements.
 * Spawning stops while the player is dead.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class Spawner : MonoBehaviour
{
    [Serializable]
    public class Wave
    {
        public bool infinite;
        public int enemyCount;
        public float timeBetweenSpawns;
        public bool multiEnemy;
        public bool bossWave;
    }

    /// <summary>
    /// Counts down as enemies spawn, while enemiesRemainingAlive counts down as they die.
    /// </summary>
    int enemiesRemainingToSpawn;
    int enemiesRemainingAlive;
    float nextSpawnTime;
    private AudioSource audio;
    public AudioClip waveUpClip;

    private GameGUI gui;
    public ScreenManagerScript ScreenManger;
    public Enemy[] zombies;
    Enemy waveEnemy1;
    Enemy waveEnemy2;
    public Wave[] waves;
    Wave currentWave;

    public int currentWaveNumber;

    private Player UserPlayer;
    public Transform PlayerDir;

    void Start()
    {
        gui = GameObject.FindGameObjectWithTag("GUI").GetComponent<GameGUI>();
        UserPlayer = GameObject.FindGameObjectWithTag("UserPlayer").GetComponent<Player>();
        audio = GetComponent<AudioSource>();
        NextWave();
        // Example: a WaveSkip of 5 calls NextWave four more times to reach wave 5; with no key
        // stored, the loop does not run.
        for (int i = 0; i < PlayerPrefs.GetInt("WaveSkip") - 1; i++)
        {
            NextWave();
        }
        // Cleared so the skip applies to one run only.
        PlayerPrefs.DeleteKey("WaveSkip");
        PlayerPrefs.SetInt("WaveSkipActive", 0);
    }

    void Update()
    {
        if (!UserPlayer.IsDead())
        {
            if (enemiesRemainingToSpawn > 0 && Time.time > nextSpawnTime)
            {
                enemiesRemainingToSpawn--;
                nextSpawnTime = Time.time + currentWave.timeBetweenSpawns;

                // Spawn enemy
                GenerateEnemy();
                // GenerateEnemy runs first so waveEnemy1 matches the current wave.
                Enemy spawnedEnemy = Instantiate(waveEnemy1, GenerateSpawn(), Quaternion.identity);
                spawnedEnemy.SetStats(currentWaveNumber);
                spawnedEnemy.OnDeath += OnEnemyDeath;

                if (currentWave.multiEnemy)
                {
                    // The rounded range gives 1 only for values from 1 to 1.5, so about one spawn
                    // in four adds a second enemy, which takes a slot from the spawn count.
                    int rnd = Mathf.RoundToInt(UnityEngine.Random.Range(1f, 3f));
                    if (rnd == 1)
                    {
                        print("multiwave");
                        enemiesRemainingToSpawn--;
                        Enemy spawnedEnemy2 = Instantiate(waveEnemy2, GenerateSpawn(), Quaternion.identity);
                        spawnedEnemy2.OnDeath += OnEnemyDeath;
                    }
                }

                if (currentWave.infinite)
                {
                    // Undoes the decrement, so an infinite wave never runs out of spawns.
                    enemiesRemainingToSpawn++;
                }
            }
        }

    }

    void OnEnemyDeath()
    {
        enemiesRemainingAlive--;
        if (enemiesRemainingAlive <= 0)
        {
            audio.clip = waveUpClip;
            audio.Play();
            ScreenManger.WaveUpScreenAnim();
            NextWave();
        }
    }

    [ContextMenu("Next wave")]
    private void NextWave() //assign wavenumber and start new wave with corresponding combatvariables
    {
        currentWaveNumber++;
        AchievementCheck();
        gui.SetWaveText(currentWaveNumber);

        // Past the end of waves, nothing is reassigned, so the previous Wave and its counters are
        // kept.
        if (currentWaveNumber - 1 < waves.Length)
        {
            currentWave = waves[currentWaveNumber - 1];
            enemiesRemainingToSpawn = currentWave.enemyCount;
            // Alive starts equal to the planned spawns, so the wave ends only after all of them
            // die.
            enemiesRemainingAlive = enemiesRemainingToSpawn;
        }

        if (currentWaveNumber > PlayerPrefs.GetInt("WaveHighscore")) //UPDATE highscore
        {
            PlayerPrefs.SetInt("WaveHighscore", currentWaveNumber);

            // Runs only when the high score rises, and the callback logs whether or not the report
            // succeeded.
            Social.ReportScore(PlayerPrefs.GetInt("WaveHighscore"), "LEADERBOARD_ID_HIGHEST_WAVE", (bool success) =>
            {
                print("Highest wave Highscore saved");
            });
        }
    }

    [ContextMenu("Up five waves")]
    public void debugWaves()
    {
        for (int i = 0; i < 5; ++i)
        {
            NextWave();
        }
    }

    Vector3 GenerateSpawn()
    {
        // Rounding a float from 1 to 6 makes 1 and 6 half as likely as the others (10% each, 20%
        // for 2 to 5), so the behind-player case (5 or 6) happens about 30% of the time.
        int rnd = Mathf.RoundToInt(UnityEngine.Random.Range(1f, 6f));
        Vector3 enemySpawn = Vector3.zero;

        if (rnd == 1) //right
        {
            // Side spawns are 15 to 20 units out on one axis and within 10 units either way on the
            // other, at the player's height.
            enemySpawn = new Vector3(this.GetPlayerX() + this.GetBigRand(), this.GetPlayerY(), this.GetPlayerZ() + this.GetSmallRand());
        }

        if (rnd == 2) //top
        {
            enemySpawn = new Vector3(this.GetPlayerX() + this.GetSmallRand(), this.GetPlayerY(), this.GetPlayerZ() + this.GetBigRand());
        }

        if (rnd == 3) //left
        {
            enemySpawn = new Vector3(this.GetPlayerX() - this.GetBigRand(), this.GetPlayerY(), this.GetPlayerZ() + this.GetSmallRand());
        }

        if (rnd == 4) //bottom
        {
            enemySpawn = new Vector3(this.GetPlayerX() + this.GetSmallRand(), this.GetPlayerY(), this.GetPlayerZ() - this.GetBigRand());
        }

        if (rnd == 5 || rnd == 6) //Behind player
        {
            enemySpawn = new Vector3(GetPlayerX(), GetPlayerY(), GetPlayerZ());
            // 12.5 units opposite the direction PlayerDir faces.
            enemySpawn += PlayerDir.forward * -12.5f; //Spawn behind player.
        }

        // Reached only if no branch assigned a point, in which case the zero vector is returned.
        if (enemySpawn == Vector3.zero)
        {
            print("Spawning fucked");
        }

        return enemySpawn;
    }

    void GenerateEnemy()
    {
        //Basic rules
        waveEnemy2 = zombies[0];
        // The checks run in rising order, so the highest matching threshold wins: waves 1 to 5 use
        // zombies[0], 6 to 10 use [1], 11 to 15 use [2] and 16 onward use [3]. This means zombies
        // needs four entries by wave 16, and the second enemy is always zombies[0].
        if (currentWaveNumber <= 5)
        {
            waveEnemy1 = zombies[0];
        }

        if (currentWaveNumber >= 6)
        {
            waveEnemy1 = zombies[1];
        }

        if (currentWaveNumber >= 11)
        {
            waveEnemy1 = zombies[2];

        }

        if (currentWaveNumber >= 16)
        {
            waveEnemy1 = zombies[3];
        }
    }

    private float GetBigRand()
    {
        return UnityEngine.Random.Range(15f, 20f);
    }

    private float GetSmallRand()
    {
        return UnityEngine.Random.Range(-10f, 10f);
    }

    private float GetPlayerX()
    {
        if (!UserPlayer.IsDead())
        {
            return UserPlayer.transform.position.x;
        }
        else
        {
            // A dead player yields 0 here, so a spawn point then centres on the origin.
            return 0;
        }
    }
    private float GetPlayerY()
    {
        if (!UserPlayer.IsDead())
        {
            return UserPlayer.transform.position.y;
        }
        else
        {
            return 0;
        }
    }
    private float GetPlayerZ()
    {
        if (!UserPlayer.IsDead())
        {
            return UserPlayer.transform.position.z;
        }
        else
        {
            return 0;
        }
    }

    private void AchievementCheck()
    {
        // Each call reports every achievement whose threshold is met, so earlier achievements are
        // reported again, at full progress, on every later wave.
        if (currentWaveNumber > 1)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_GETTING_GOING", 100.0f, (bool success) =>
            {
                print("Achievement_'Getting going'");
            });
        }
        if (currentWaveNumber >= 6)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_FEELING_BLUE", 100.0f, (bool success) =>
            {
                print("Achievement_'Feeling blue'");
            });
        }
        if (currentWaveNumber >= 11)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_ORANGE_HORDE", 100.0f, (bool success) =>
            {
                print("Achievement_'Orange hord'");
            });
        }
        if (currentWaveNumber >= 16)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PURPLE_HORDE", 100.0f, (bool success) =>
            {
                print("Achievement_'Purple hord'");
            });
        }
        if (currentWaveNumber >= 20)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_TOP_PLAYER", 100.0f, (bool success) =>
            {
                print("Achievement_top_player");
            });
        }
    }
}
