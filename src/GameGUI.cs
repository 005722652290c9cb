/*
 * Writes the player's level, experience, health and wave number into UI fields for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGUI : MonoBehaviour {

    public Transform expBar;
    public Text LevelText;
    public Text ExpText;
    public Text HPText;
    public Text WaveText;

    public void SetPlayerExperience(int PlayerLevel, float CurrentXP, float xpNeeded)
    {
        LevelText.text = "Level: " + PlayerLevel;
        ExpText.text = "XP: " + CurrentXP + "/" + xpNeeded;
        // X scale is the earned fraction, so 30 of 120 XP gives 0.25, while Y and Z keep their
        // current values.
        expBar.localScale = new Vector3(CurrentXP / xpNeeded, expBar.localScale.y, expBar.localScale.z);
    }

    public void SetHPText(float PlayerHealth)
    {
        HPText.text = "HP: " + PlayerHealth; 
    }

    public void SetWaveText(int wave)
    {
        WaveText.text = "Wave: " + wave;
    }
}
