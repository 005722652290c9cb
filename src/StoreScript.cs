/*
 * Drives the store screen: on load it seeds first-run PlayerPrefs, refreshes the five gun slot
 * buttons from per-gun JSON files, and re-selects the saved gun. Update then redraws the coin,
 * equipped-gun and wave-skip labels each frame and re-runs the slot and wave-skip refreshes, so
 * purchases made by the button handlers show up on the next frame. Coins, level, rarities,
 * highscore and wave-skip state all live in PlayerPrefs, shared with other code through those key
 * names. Buying a loot box deducts coins, asks lootboxscript to open it, and fades the result
 * label to the rolled rarity's color and back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreScript : MonoBehaviour
{
    //Text
    public Text CoinText;
    public Text GunText;
    public Text WaveSkipText;
    /// <summary>
    /// Tier colors reused both for slot button tints and for the loot result fade; the slot methods
    /// overwrite their alpha with 0.3 when a slot is locked.
    /// </summary>
    Color bronze = new Color32(135, 69, 0, 255);
    Color silver = new Color32(159, 159, 159, 255);
    Color gold = new Color32(239, 173, 0, 255);
    Color platinum = new Color32(0, 207, 203, 255);
    public Text EquipedGunStats;

    //Controller
    string EquipedGunString = "Pistol";
    /// <summary>
    /// Each rarity string stays "Standard" until its Set method sees a stored rarity of 2 to 5; a
    /// stored 1 maps to no name, so the string keeps its last value.
    /// </summary>
    string PistolRarityString = "Standard";
    string SubRarityString = "Standard";
    string ShotRarityString = "Standard";
    string AssualtRarityString = "Standard";
    string MinigunRarityString = "Standard";
    public LootBoxOpenScript lootboxscript;
    public Text lootResult;
    /// <summary>
    /// Holds the running fade so PurchaseLootBox has a handle to it, though restarting relies on
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator LootCoroutine;
    /// <summary>
    /// A missing "FirstBoot" key reads as 0 from PlayerPrefs.GetInt, so a fresh install and a
    /// post-ResetAll load both take the first-boot branch.
    /// </summary>
    private void Start()
    {
        int firstBoot = PlayerPrefs.GetInt("FirstBoot");
        if (firstBoot == 0) //First time running the game
        {
            print("********First time boot********");
            // The flag is written first so a later scene load goes to the normal branch even if
            // the remaining setup is interrupted.
            PlayerPrefs.SetInt("FirstBoot", 1);
            PlayerPrefs.SetInt("Equiped Gun ID", 0);
            PlayerPrefs.SetInt("PlayerCoins", 0);
            lootboxscript.SetDefaultPistol();
        }
        else
        {
            print("********Normal boot*********");
        }
        // The rarity strings are filled in before the saved gun is selected.
        UpdateSlots();
        // IDs 0 to 4 match the values the Select methods store; any other value selects nothing
        // and the label keeps its default "Pistol". For IDs 1 to 4 the Select call still checks
        // level and rarity, so a saved ID 3 with a level under 15 leaves the stats text unset.
        int GunID = PlayerPrefs.GetInt("Equiped Gun ID");
        if (GunID == 0)
        {
            SelectPistol();
        }
        if (GunID == 1)
        {
            SelectSubmachineGun();
        }
        if (GunID == 2)
        {
            SelectShotgun();
        }
        if (GunID == 3)
        {
            SelectAssault();
        }
        if (GunID == 4)
        {
            SelectMinigun();
        }
    }
    /// <summary>
    /// Runs every frame: labels are rebuilt from PlayerPrefs and UpdateSlots reads each owned gun's
    /// JSON file again, so the UI follows changes made elsewhere without explicit refresh calls.
    /// </summary>
    private void Update()
    {
        GunText.text = "Equiped: " + EquipedGunString;
        CoinText.text = "Coins: " + PlayerPrefs.GetInt("PlayerCoins");
        WaveSkipText.text = "Wave skip: " + PlayerPrefs.GetInt("WaveSkip");
        UpdateSlots();
        WaveSkipDetect();
    }
    /// <summary>
    /// Clears progress keys but not "PlayerCoins" or "Equiped Gun ID"; those are reset to 0 by
    /// Start's first-boot branch, which runs because "FirstBoot" is deleted here.
    /// </summary>
    public void ResetAll()
    {
        print("Resetting all stats");
        PlayerPrefs.DeleteKey("FirstBoot");
        PlayerPrefs.DeleteKey("currentlevelExperience");
        PlayerPrefs.DeleteKey("XP_Requirement");
        PlayerPrefs.DeleteKey("gunFileNumber");
        PlayerPrefs.DeleteKey("CurrentPistolRarity");
        PlayerPrefs.DeleteKey("CurrentSubRarity");
        PlayerPrefs.DeleteKey("CurrentShotgunRarity");
        PlayerPrefs.DeleteKey("CurrentARRarity");
        PlayerPrefs.DeleteKey("CurrentMinigunRarity");
        PlayerPrefs.DeleteKey("WaveHighscore");
        PlayerPrefs.DeleteKey("TotalZombieKills");
        PlayerPrefs.DeleteKey("MostZombieKills");
        PlayerPrefs.DeleteKey("WaveSkip");
        // Deletes the settings file; File.Delete does not throw when the file is absent. The
        // per-gun save files are left in place.
        System.IO.File.Delete(Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "SettingsData.json");

        // Level is set rather than deleted so the slot lock checks see 1 after the reload.
        PlayerPrefs.SetInt("PlayerLevel", 1);
        // Reloads scene index 0, which runs Start again and triggers the first-boot setup.
        Application.LoadLevel(0);
    }
    public void PurchaseLootBox()
    {
        // Costs 10 coins; exactly 10 is enough and leaves 0.
        if (PlayerPrefs.GetInt("PlayerCoins") >= 10)
        {
            // Cancels any fade still running from an earlier purchase so two coroutines don't both
            // write lootResult.color.
            StopAllCoroutines();
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 10);
            lootboxscript.OpenLootBox();
            // RarityAsColor is called after OpenLootBox so the target color comes from the rarity
            // reported once the box has been opened.
            LootCoroutine = FadeIn(Color.clear, RarityAsColor(), 1f);
            StartCoroutine(LootCoroutine);
        }
        else
        {
            print("Not Enough coins");
        }
    }
    /// <summary>
    /// Pistol has no level or rarity check, so it is the fallback that always succeeds. Each Read
    /// call reloads the JSON file, so the stats line reads it three times.
    /// </summary>
    public void SelectPistol()
    {
        EquipedGunString = "Pistol";
        PlayerPrefs.SetInt("Equiped Gun ID", 0);
        EquipedGunStats.text = "SELECTED GUN STATS:" + "\nType: " + ReadPistolSlot().GunType + "\nRarity: " + PistolRarityString + "\nFire rate: " + ReadPistolSlot().FireRate + "\nFire power: " + ReadPistolSlot().FirePower;
        print("Setting gun to Pistol");
    }
    /// <summary>
    /// Requires level 5 and a stored rarity above 0; when either fails the call changes nothing,
    /// including the saved gun ID. The shotgun, assault rifle and minigun selectors follow the same
    /// pattern with levels 10, 15 and 20.
    /// </summary>
    public void SelectSubmachineGun()
    {
        if (PlayerPrefs.GetInt("PlayerLevel") >= 5 && PlayerPrefs.GetInt("CurrentSubRarity") > 0)
        {
            EquipedGunString = "Submachine gun";
            PlayerPrefs.SetInt("Equiped Gun ID", 1);
            EquipedGunStats.text = "SELECTED GUN STATS:" + "\nType: " + ReadSubSlot().GunType + "\nRarity: " + SubRarityString + "\nFire rate: " + ReadSubSlot().FireRate + "\nFire power: " + ReadSubSlot().FirePower;
            print("Setting gun to submachinegun");
        }
    }
    public void SelectShotgun()
    {
        if (PlayerPrefs.GetInt("PlayerLevel") >= 10 && PlayerPrefs.GetInt("CurrentShotgunRarity") > 0)
        {
            EquipedGunString = "Shotgun";
            PlayerPrefs.SetInt("Equiped Gun ID", 2);
            EquipedGunStats.text = "SELECTED GUN STATS:" + "\nType: " + ReadShotgunSlot().GunType + "\nRarity: " + ShotRarityString + "\nFire rate: " + ReadShotgunSlot().FireRate + "\nFire power: " + ReadShotgunSlot().FirePower;
            print("Setting gun to Shotgun");

        }
    }
    public void SelectAssault()
    {
        if (PlayerPrefs.GetInt("PlayerLevel") >= 15 && PlayerPrefs.GetInt("CurrentARRarity") > 0)
        {
            EquipedGunString = "Assault rifle";
            PlayerPrefs.SetInt("Equiped Gun ID", 3);
            EquipedGunStats.text = "SELECTED GUN STATS:" + "\nType: " + ReadAssaultSlot().GunType + "\nRarity: " + AssualtRarityString + "\nFire rate: " + ReadAssaultSlot().FireRate + "\nFire power: " + ReadAssaultSlot().FirePower;
            print("Setting gun to Assault rifle");
        }
    }
    public void SelectMinigun()
    {
        if (PlayerPrefs.GetInt("PlayerLevel") >= 20 && PlayerPrefs.GetInt("CurrentMinigunRarity") > 0)
        {
            EquipedGunString = "Minigun";
            PlayerPrefs.SetInt("Equiped Gun ID", 4);
            EquipedGunStats.text = "SELECTED GUN STATS:" + "\nType: " + ReadMinigunSlot().GunType + "\nRarity: " + MinigunRarityString + "\nFire rate: " + ReadMinigunSlot().FireRate + "\nFire power: " + ReadMinigunSlot().FirePower;
            print("Setting gun to Minigun");
        }
    }
    private int ReturnCoins()
    {
        return PlayerPrefs.GetInt("PlayerCoins");
    }
    //Extract saved data from local storage:
    private void UpdateSlots()
    {
        SetPistol();
        SetSub();
        SetShotgun();
        SetAssualt();
        SetMinigun();
    }
    /// <summary>
    /// Pistol slot has no level lock; it only shows the gun type and a tier tint when a rarity
    /// above 0 is stored.
    /// </summary>
    private void SetPistol()
    {
        // Rarity codes: 2 bronze, 3 silver, 4 gold, 5 platinum. Values 1 or above 5 still show the
        // gun type but leave color and string unchanged.
        int RR = PlayerPrefs.GetInt("CurrentPistolRarity");
        if (PlayerPrefs.GetInt("CurrentPistolRarity") > 0)
        {
            pistolSlotText.text = ReadPistolSlot().GunType;
            if (RR == 2)
            {
                PistolRarityString = "Bronze";
                pistolSlotButton.GetComponent<Image>().color = bronze;
            }
            if (RR == 3)
            {
                PistolRarityString = "Silver";
                pistolSlotButton.GetComponent<Image>().color = silver;
            }
            if (RR == 4)
            {
                PistolRarityString = "Gold";
                pistolSlotButton.GetComponent<Image>().color = gold;
            }
            if (RR == 5)
            {
                PistolRarityString = "Platinum";
                pistolSlotButton.GetComponent<Image>().color = platinum;
            }
        }
    }

    private void SetSub()
    {
        int RR = PlayerPrefs.GetInt("CurrentSubRarity");
        if (PlayerPrefs.GetInt("CurrentSubRarity") > 0)
        {
            subSlotText.text = ReadSubSlot().GunType;
            if (RR == 2)
            {
                SubRarityString = "Bronze";
                subSlotButton.GetComponent<Image>().color = bronze;
            }
            if (RR == 3)
            {
                SubRarityString = "Silver";
                subSlotButton.GetComponent<Image>().color = silver;
            }
            if (RR == 4)
            {
                SubRarityString = "Gold";
                subSlotButton.GetComponent<Image>().color = gold;
            }
            if (RR == 5)
            {
                SubRarityString = "Platinum";
                subSlotButton.GetComponent<Image>().color = platinum;
            }
        }
        // Runs after the rarity block, so a locked slot keeps its tier color at alpha 0.3 and its
        // text is overwritten with the lock message even if a gun is owned. Example: level 3 with
        // rarity 4 gives a gold tint at 0.3 alpha reading "Locked till level 5".
        if (PlayerPrefs.GetInt("PlayerLevel") < 5)
        {
            Color tempColorObj = subSlotButton.GetComponent<Image>().color;
            tempColorObj.a = 0.3f;
            subSlotButton.GetComponent<Image>().color = tempColorObj;
            subSlotText.text = "Locked till level 5";
        }
    }

    private void SetShotgun()
    {
        int RR = PlayerPrefs.GetInt("CurrentShotgunRarity");
        if (PlayerPrefs.GetInt("CurrentShotgunRarity") > 0)
        {
            shotSlotText.text = ReadShotgunSlot().GunType;
            if (RR == 2)
            {
                ShotRarityString = "Bronze";
                shotSlotButton.GetComponent<Image>().color = bronze;
            }
            if (RR == 3)
            {
                ShotRarityString = "Silver";
                shotSlotButton.GetComponent<Image>().color = silver;
            }
            if (RR == 4)
            {
                ShotRarityString = "Gold";
                shotSlotButton.GetComponent<Image>().color = gold;
            }
            if (RR == 5)
            {
                ShotRarityString = "Platinum";
                shotSlotButton.GetComponent<Image>().color = platinum;
            }
        }

        if (PlayerPrefs.GetInt("PlayerLevel") < 10)
        {
            Color tempColorObj = shotSlotButton.GetComponent<Image>().color;
            tempColorObj.a = 0.3f;
            shotSlotButton.GetComponent<Image>().color = tempColorObj;
            shotSlotText.text = "Locked till level 10";
        }
    }
    private void SetAssualt()
    {
        int RR = PlayerPrefs.GetInt("CurrentARRarity");
        if (PlayerPrefs.GetInt("CurrentARRarity") > 0)
        {
            ARSlotText.text = ReadAssaultSlot().GunType;
            if (RR == 2)
            {
                AssualtRarityString = "Bronze";
                ARSlotButton.GetComponent<Image>().color = bronze;
            }
            if (RR == 3)
            {
                AssualtRarityString = "Silver";
                ARSlotButton.GetComponent<Image>().color = silver;
            }
            if (RR == 4)
            {
                AssualtRarityString = "Gold";
                ARSlotButton.GetComponent<Image>().color = gold;
            }
            if (RR == 5)
            {
                AssualtRarityString = "Platinum";
                ARSlotButton.GetComponent<Image>().color = platinum;
            }
        }

        if (PlayerPrefs.GetInt("PlayerLevel") < 15)
        {
            Color tempColorObj = ARSlotButton.GetComponent<Image>().color;
            tempColorObj.a = 0.3f;
            ARSlotButton.GetComponent<Image>().color = tempColorObj;
            ARSlotText.text = "Locked till level 15";
        }
    }
    private void SetMinigun()
    {
        int RR = PlayerPrefs.GetInt("CurrentMinigunRarity");
        if (PlayerPrefs.GetInt("CurrentMinigunRarity") > 0)
        {

            MinigunSlotText.text = ReadMinigunSlot().GunType;
            if (RR == 2)
            {
                MinigunRarityString = "Bronze";
                MinigunSlotButton.GetComponent<Image>().color = bronze;
            }
            if (RR == 3)
            {
                MinigunRarityString = "Silver";
                MinigunSlotButton.GetComponent<Image>().color = silver;
            }
            if (RR == 4)
            {
                MinigunRarityString = "Gold";
                MinigunSlotButton.GetComponent<Image>().color = gold;
            }
            if (RR == 5)
            {
                MinigunRarityString = "Platinum";
                MinigunSlotButton.GetComponent<Image>().color = platinum;
            }
        }

        if (PlayerPrefs.GetInt("PlayerLevel") < 20)
        {
            Color tempColorObj = MinigunSlotButton.GetComponent<Image>().color;
            tempColorObj.a = 0.3f;
            MinigunSlotButton.GetComponent<Image>().color = tempColorObj;
            MinigunSlotText.text = "Locked till level 20";
        }
    }

    private string GetDeviceSaveLoc()
    {
        return Application.persistentDataPath;
    }


    /// <summary>
    /// Serializable so JsonUtility can map JSON fields to these public fields by name; GunRarity is
    /// stored but the store shows its own rarity strings instead.
    /// </summary>
    [System.Serializable]
    public class GunSaveData
    {
        public string GunType;
        public string GunRarity;
        public float FireRate;
        public float FirePower;
    }
    //======================================================
    //**********Gun Slot Variables:**********
    GunSaveData pistolSlot;
    public Image pistolSlotButton;
    public Text pistolSlotText;
    //--------------------
    GunSaveData subSlot;
    public Image subSlotButton;
    public Text subSlotText;
    //--------------
    GunSaveData shotSlot;
    public Image shotSlotButton;
    public Text shotSlotText;
    //--------------
    GunSaveData ARSlot;
    public Image ARSlotButton;
    public Text ARSlotText;
    //--------------
    GunSaveData MinigunSlot;
    public Image MinigunSlotButton;
    public Text MinigunSlotText;
    //====================================================
    GunSaveData ReadPistolSlot()
    {
        // File.ReadAllText throws if the file does not exist, so callers only read a slot once its
        // rarity key is above 0. The parsed result also replaces the cached slot field each time.
        string path = GetDeviceSaveLoc() + System.IO.Path.DirectorySeparatorChar + "PistolSaveData.json";
        string jsonString = System.IO.File.ReadAllText(path);
        pistolSlot = JsonUtility.FromJson<GunSaveData>(jsonString);
        return pistolSlot;
    }
    GunSaveData ReadSubSlot()
    {
        string path = GetDeviceSaveLoc() + System.IO.Path.DirectorySeparatorChar + "SubSaveData.json";
        string jsonString = System.IO.File.ReadAllText(path);
        subSlot = JsonUtility.FromJson<GunSaveData>(jsonString);
        return subSlot;
    }
    GunSaveData ReadShotgunSlot()
    {
        string path = GetDeviceSaveLoc() + System.IO.Path.DirectorySeparatorChar + "ShotgunSaveData.json";
        string jsonString = System.IO.File.ReadAllText(path);
        shotSlot = JsonUtility.FromJson<GunSaveData>(jsonString);
        return shotSlot;
    }
    GunSaveData ReadAssaultSlot()
    {
        string path = GetDeviceSaveLoc() + System.IO.Path.DirectorySeparatorChar + "ARSaveData.json";
        string jsonString = System.IO.File.ReadAllText(path);
        ARSlot = JsonUtility.FromJson<GunSaveData>(jsonString);
        return ARSlot;
    }
    GunSaveData ReadMinigunSlot()
    {
        string path = GetDeviceSaveLoc() + System.IO.Path.DirectorySeparatorChar + "MinigunSaveData.json";
        string jsonString = System.IO.File.ReadAllText(path);
        MinigunSlot = JsonUtility.FromJson<GunSaveData>(jsonString);
        return MinigunSlot;
    }
    /// <summary>
    /// Compares the rarity name four times; any name other than the four tiers returns white, so
    /// the label fades to white.
    /// </summary>
    Color RarityAsColor()
    {
        Color rr = Color.white;
        if (lootboxscript.GetGunRarity() == "Bronze")
        {
            rr = bronze;
        }
        if (lootboxscript.GetGunRarity() == "Silver")
        {
            rr = silver;
        }
        if (lootboxscript.GetGunRarity() == "Gold")
        {
            rr = gold;
        }
        if (lootboxscript.GetGunRarity() == "Platinum")
        {
            rr = platinum;
        }
        return rr;
    }

    /// <summary>
    /// Lerps from transparent to the tier color over the given seconds. With time 1, speed is 1 per
    /// second, so at 60 frames per second percent passes 1 after about 60 frames.
    /// </summary>
    IEnumerator FadeIn(Color from, Color to, float time)
    {
        float speed = 1 / time;
        float percent = 0;
        // Percent can overshoot 1 on the last frame; Color.Lerp clamps, so the final color is
        // exactly the target.
        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            lootResult.color = Color.Lerp(from, to, percent);
            yield return null;
        }
        // The fade-out runs only when the overshoot stays at or below 1.5. With time 1, a frame
        // arriving at percent 0.9 with 0.7 seconds of delta ends at 1.6 and the label stays
        // colored.
        if (percent >= 1 && percent <= 1.5f)
        {
            // Holds the result visible for five seconds, then fades over five more; a new purchase
            // in that window stops both coroutines.
            yield return new WaitForSeconds(5);
            StartCoroutine(FadeOut(RarityAsColor(), Color.clear, 5));
        }
    }

    IEnumerator FadeOut(Color from, Color to, float time)
    {
        float speed = 1 / time;
        float percent = 0;
        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            lootResult.color = Color.Lerp(from, to, percent);
            yield return null;
        }
    }

    //Wave skip#
    public Button[] WaveSkipButton;
    public Text[] WaveSkipButtonText;
    /// <summary>
    /// Expects at least five buttons and five texts; indices 0 to 4 unlock at wave highscores 3, 6,
    /// 9, 12 and 15. Example: highscore 7 disables indices 2, 3 and 4 and leaves 0 and 1 as they
    /// are. Nothing here sets interactable back to true.
    /// </summary>
    void WaveSkipDetect()
    {
        if (PlayerPrefs.GetInt("WaveHighscore") < 3)
        {
            WaveSkipButton[0].interactable = false;
            WaveSkipButtonText[0].text = "Locked till wave 3";
        }
        if (PlayerPrefs.GetInt("WaveHighscore") < 6)
        {
            WaveSkipButton[1].interactable = false;
            WaveSkipButtonText[1].text = "Locked till wave 6";
        }
        if (PlayerPrefs.GetInt("WaveHighscore") < 9)
        {
            WaveSkipButton[2].interactable = false;
            WaveSkipButtonText[2].text = "Locked till wave 9";
        }
        if (PlayerPrefs.GetInt("WaveHighscore") < 12)
        {
            WaveSkipButton[3].interactable = false;
            WaveSkipButtonText[3].text = "Locked till wave 12";
        }
        if (PlayerPrefs.GetInt("WaveHighscore") < 15)
        {
            WaveSkipButton[4].interactable = false;
            WaveSkipButtonText[4].text = "Locked till wave 15";
        }

        // While a purchased skip is pending, every button is disabled regardless of highscore,
        // which blocks a second purchase from the UI after the next frame.
        if (PlayerPrefs.GetInt("WaveSkipActive") == 1)
        {
            print("Wave skip active");
            for (int i = 0; i < WaveSkipButton.Length; i++)
            {
                WaveSkipButton[i].interactable = false;
            }          
        }
    }
    /// <summary>
    /// Buttons 1 to 5 cost 10, 15, 19, 22 and 25 coins and set the skip to waves 3, 6, 9, 12 and
    /// 15. Each marks "WaveSkipActive" so WaveSkipDetect locks all buttons on the next frame.
    /// </summary>
    public void WaveSkipButton1()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") >= 10)
        {
            // The active flag is written before coins are deducted; both writes happen only when
            // the balance is at least the cost.
            PlayerPrefs.SetInt("WaveSkipActive", 1);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 10);
            PlayerPrefs.SetInt("WaveSkip", 3);
            print(PlayerPrefs.GetInt("WaveSkip"));
        }
        else print("Not enough coins");
    }
    public void WaveSkipButton2()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") >= 15)
        {
            PlayerPrefs.SetInt("WaveSkipActive", 1);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 15);
            PlayerPrefs.SetInt("WaveSkip", 6);
            print(PlayerPrefs.GetInt("WaveSkip"));
        }
        else print("Not enough coins");
    }
    public void WaveSkipButton3()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") >= 19)
        {
            PlayerPrefs.SetInt("WaveSkipActive", 1);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 19);
            PlayerPrefs.SetInt("WaveSkip", 9);
            print(PlayerPrefs.GetInt("WaveSkip"));
        }
        else print("Not enough coins");
    }
    public void WaveSkipButton4()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") >= 22)
        {
            PlayerPrefs.SetInt("WaveSkipActive", 1);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 22);
            PlayerPrefs.SetInt("WaveSkip", 12);
            print(PlayerPrefs.GetInt("WaveSkip"));
        }
        else print("Not enough coins");
    }
    public void WaveSkipButton5()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") >= 25)
        {
            PlayerPrefs.SetInt("WaveSkipActive", 1);
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") - 25);
            PlayerPrefs.SetInt("WaveSkip", 15);
            print(PlayerPrefs.GetInt("WaveSkip"));
        }
        else print("Not enough coins");
    }
}
