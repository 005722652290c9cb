/*
 * Fills the stats screen once on load with total kills, most kills, highest wave and current level
 * from PlayerPrefs, each showing 0 when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScript : MonoBehaviour
{
    public Text TotalKillsText;
    public Text MostKillsText;
    public Text WaveText;
    public Text LevelText;
    // Use this for initialization
    void Start()
    {
        TotalKillsText.text = "Total kills: " + PlayerPrefs.GetInt("TotalZombieKills");
        MostKillsText.text = "Most kills: " + PlayerPrefs.GetInt("MostZombieKills");
        WaveText.text = "Highest wave: " + PlayerPrefs.GetInt("WaveHighscore");
        LevelText.text = "Current level: " + PlayerPrefs.GetInt("PlayerLevel");
    }

}
