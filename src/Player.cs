/*
 * Player character that keeps its level, experience and XP requirement in PlayerPrefs, so progress
 * persists between runs. Start scales health by level and shows the stored progress. AddExperience
 * and LevelUp keep experience, level and requirement consistent and push them to GameGUI. Pickups
 * run once on contact, trap damage runs on every step of contact, and Die hands control to
 * ScreenManagerScript.
 */
using UnityEngine;

public class Player : Entity
{

    private GameGUI gui;
    private AudioSource audioSource;
    public ScreenManagerScript ScreenManger;
    public AudioClip[] audioclips;
    private GameObject coinObj;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        gui = GameObject.FindGameObjectWithTag("GUI").GetComponent<GameGUI>();
        // XpReqCalc builds on the stored requirement, so it is only worked out when none is stored.
        if (GetXpReq() == 0)
        {
            PlayerPrefs.SetFloat("XP_Requirement", (XpReqCalc()));
        }
        gui.SetPlayerExperience(GetPlayerLevel(), GetLevelXP(), GetXpReq());
        // Clears the per-run kill counter so each session counts from zero.
        PlayerPrefs.DeleteKey("CurrentZombieKills");
        // Example: level 4 adds 20 HP, and the total is capped at 200.
        Health += (5f * GetPlayerLevel());
        if (Health > 200)
        {
            Health = 200f;
        }
        gui.SetHPText(Health);

    }

    public void OnCollisionEnter(Collision collision)
    {
        Pickups(collision);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Runs on every physics step while touching, so Heat deals 1 damage per step.
        Traps(collisionInfo);
        gui.SetHPText(Health);
    }


    [ContextMenu("Self Destruct")] //Shows an instructive title if we call this method in the inspector
    public override void Die()
    {
        // The game-over screen is triggered before the base death handling runs.
        ScreenManger.GameOver();
        base.Die();
    }

    public bool IsDead()
    {
        return dead;
    }

    [ContextMenu("Add 190xp")]
    public void debugAddXp()
    {
        AddExperience(190);
    }

    [ContextMenu("Add five levels")]
    public void debugLevels()
    {
        for (int i = 0; i < 5; ++i)
        {
            LevelUp();
        }
    }

    public void AddExperience(float exp)
    {
        PlayerPrefs.SetFloat("currentlevelExperience", GetLevelXP() + exp);

        // Only one subtraction happens here; LevelUp calls back with 0, so leftover XP can trigger
        // more levels. Example: level 1, need 200, add 450 leaves 250 and reaches level 2 (need
        // 222), then 28 is left at level 3.
        if (GetLevelXP() >= GetXpReq())
        {
            PlayerPrefs.SetFloat("currentlevelExperience", GetLevelXP() - GetXpReq());
            LevelUp();
        }
        gui.SetPlayerExperience(GetPlayerLevel(), GetLevelXP(), GetXpReq());

    }

    [ContextMenu("Level up")]
    private void LevelUp()
    {
        ScreenManger.LevelUpScreenAnim();
        audioSource.clip = audioclips[1];
        audioSource.Play();
        PlayerPrefs.SetInt("PlayerLevel", GetPlayerLevel() + 1);
        PlayerPrefs.SetFloat("XP_Requirement", (XpReqCalc()));

        // Rechecks the leftover experience against the new requirement and refreshes the GUI.
        AddExperience(0);
    }
    private float GetLevelXP()
    {
        return PlayerPrefs.GetFloat("currentlevelExperience");
    }
    private int GetPlayerLevel()
    {
        return PlayerPrefs.GetInt("PlayerLevel");
    }

    private float GetXpReq()
    {
        return PlayerPrefs.GetFloat("XP_Requirement");
    }

    private float XpReqCalc()
    {
        if (GetPlayerLevel() == 1)
        {
            return 200;
        }
        // Each requirement builds on the last by level times 10.8, rounded. Example: level 2 after
        // 200 gives 18 + 3.6 + 200 = 221.6, which rounds to 222.
        float val = (GetPlayerLevel() * 9) + (GetPlayerLevel() * 1.8f) + PlayerPrefs.GetFloat("XP_Requirement"); //Calculate how much xp is required for nextlevel.
        return (Mathf.RoundToInt(val));
    }

    void Pickups(Collision collision)
    {
        if (collision.gameObject.tag == "Pickup_Coin")
        {
            // audioclips is indexed 0 coin, 1 level-up, 2 teleport and 3 nuke, so it needs at
            // least four clips.
            audioSource.clip = audioclips[0];
            audioSource.Play();
            Destroy(collision.gameObject);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + 1); //Add Currency to player
        }

        if (collision.gameObject.tag == "Pickup_Nuke")
        {
            audioSource.clip = audioclips[3];
            audioSource.Play();
            Destroy(collision.gameObject);
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyParent");
            for (int i = 0; i < enemies.Length; i++)
            {
                print(enemies[i]);
                // Every object tagged EnemyParent must carry an Enemy component.
                enemies[i].GetComponent<Enemy>().Die();
            }

        }

        if (collision.gameObject.tag == "Pickup_Teleport")
        {
            audioSource.clip = audioclips[2];
            audioSource.Play();
            Destroy(collision.gameObject);
            gameObject.transform.position = new Vector3(0, 1, 0);
        }
    }

    void Traps(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Heat")
        {
            print("burning");
            takeDamage(1);
        }
    }
}
