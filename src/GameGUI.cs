using UnityEngine;
using UnityEngine.UI;

public class GameGUI : MonoBehaviour {

    public Transform expBar;
    public Text LevelText;
    public Text ExpText;
    public Text HPText;
    public Text WaveText;

    /// <summary>
    /// Only level and XP text are set; the bar is not touched here.
    /// </summary>
    public void SetPlayerExperience(int PlayerLevel, float CurrentXP, float xpNeeded)
    {
        LevelText.text = "Level: " + PlayerLevel;
        ExpText.text = "XP: " + CurrentXP + "/" + xpNeeded;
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
