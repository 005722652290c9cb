/*
 * Drives the in-game pause menu and the saved settings. Start loads SettingsData from a JSON file
 * and applies its mute and camera choices. Each toggle method flips one flag, updates the live
 * audio, camera or button sprite, and then writes the whole object back through SaveSettings.
 * PauseGame freezes and resumes play through Time.timeScale, and the debug buttons change saved
 * progress in PlayerPrefs or call into the Spawner. Every method shares settingsData, so Start
 * must run before any toggle or save.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Serialization;

public class PauseScript : MonoBehaviour
{
    public Spawner spawnerRef;
    public GameObject PausePlayButton;
    public GameObject PauseContent;
    public GameObject DebugContent;
    public GameObject MuteAllButton;
    public GameObject MuteMusicButton;
    public GameObject CoinsText;
    public GameObject CameraTopDown;
    public GameObject CameraIsometric;
    private AudioSource music;
    /// <summary>
    /// Index 0 is shown while sound is on and index 1 while muted; allMuteSprite uses the same
    /// order.
    /// </summary>
    public Sprite[] musicMuteSprite;
    public Sprite[] allMuteSprite;
    public Sprite Pause;
    public Sprite Unpause;

    /// <summary>
    /// Holds the current flags, and is replaced as a whole when a saved file is read.
    /// </summary>
    private SettingsData settingsData;
    private bool Paused;
    private bool TopDown = false;

    void Start ()
    {
        // Created before ReadSettings because ReadSettings returns this object unchanged when no
        // file exists, which leaves every flag false: all sound on, music on and the isometric
        // camera.
        settingsData = new SettingsData();
        music = GetComponent<AudioSource>();

        ReadSettings();

        if (settingsData.allMute == true)
        {
            AudioListener.volume = 0;
            MuteAllButton.gameObject.GetComponent<Image>().sprite = allMuteSprite[1];
        }

        if (settingsData.allMute == false)
        {
            AudioListener.volume = 1;
            MuteAllButton.gameObject.GetComponent<Image>().sprite = allMuteSprite[0];

        }

        if (settingsData.musicMute == true)
        {
            music.volume = 0f;
            MuteMusicButton.gameObject.GetComponent<Image>().sprite = musicMuteSprite[1];
        }

        if (settingsData.musicMute == false)
        {
            // 0.5 is the unmuted music level here and in MuteMusic, so the two values must match.
            music.volume = 0.5f;
            MuteMusicButton.gameObject.GetComponent<Image>().sprite = musicMuteSprite[0];
        }

        if (settingsData.CameraTopDown == true)
        {
            CameraTopDown.SetActive(true);
            CameraIsometric.SetActive(false);
            settingsData.CameraTopDown = true;
        }

        if (settingsData.CameraTopDown == false)
        {
            CameraTopDown.SetActive(false);
            CameraIsometric.SetActive(true);
            settingsData.CameraTopDown = false;
        }


    }

    public void PauseGame()
    {
        if (Paused == false)
        {
            Text Cointext = CoinsText.gameObject.GetComponent<Text>();
            // Refreshed on every open, since coins can change during play.
            Cointext.text = "Coins: " + PlayerPrefs.GetInt("PlayerCoins");
            PauseContent.SetActive(true);
            DebugContent.SetActive(true);
            // A timeScale of 0 stops physics, scaled timers and any motion tied to deltaTime until
            // play resumes.
            Time.timeScale = 0f;
            Paused = true;
            PausePlayButton.gameObject.GetComponent<Image>().sprite = Unpause;
        }
        else
        {
            Paused = false;
            Time.timeScale = 1;

            PausePlayButton.gameObject.GetComponent<Image>().sprite = Pause;
            PauseContent.SetActive(false);
            DebugContent.SetActive(false);
        }
    }

    public void GoToMainMenu()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here or the menu scene
        // would start frozen.
        Paused = false;
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(0);
    }

    public void CameraSettings()
    {
        if (settingsData.CameraTopDown == true)
        {
            CameraTopDown.SetActive(false);
            CameraIsometric.SetActive(true);
            settingsData.CameraTopDown = false;
        }
        else
        {
            CameraTopDown.SetActive(true);
            CameraIsometric.SetActive(false);
            settingsData.CameraTopDown = true;
        }

        SaveSettings();
    }

    public void MuteAll()
    {
        if (settingsData.allMute == false)
        {
            AudioListener.volume = 0;
            MuteAllButton.gameObject.GetComponent<Image>().sprite = allMuteSprite[1];
            settingsData.allMute = true;
        }
        else
        {
            AudioListener.volume = 1;
            MuteAllButton.gameObject.GetComponent<Image>().sprite = allMuteSprite[0];
            settingsData.allMute = false;

        }
        SaveSettings();
    }

    public void MuteMusic()
    {
        if (settingsData.musicMute == false)
        {
            music.volume = 0;
            MuteMusicButton.gameObject.GetComponent<Image>().sprite = musicMuteSprite[1];
            settingsData.musicMute = true;

        }
        else
        {
            music.volume = 0.5f;
            MuteMusicButton.gameObject.GetComponent<Image>().sprite = musicMuteSprite[0];
            settingsData.musicMute = false;
        }

        SaveSettings();
    }

    public void ActivateLevelDebug()
    {
        // Writes the level key directly, so Player does not recalculate its XP requirement for
        // these five levels.
        PlayerPrefs.SetInt("PlayerLevel", (PlayerPrefs.GetInt("PlayerLevel") + 5));
        print(PlayerPrefs.GetInt("PlayerLevel"));
    }

    public void ActivateWaveDebug()
    {
        spawnerRef.debugWaves();
    }

    public void ActivateCoinDebug()
    {
        PlayerPrefs.SetInt("PlayerCoins", (PlayerPrefs.GetInt("PlayerCoins") + 100));
    }

    [Serializable]
    public class SettingsData
    {
        public bool musicMute;
        public bool allMute;
        public bool CameraTopDown;
    }

    public void SaveSettings()
    {
        // Same path as ReadSettings, in the platform's persistent data folder.
        string path = Application.persistentDataPath.ToString() + System.IO.Path.DirectorySeparatorChar + "SettingsData.json";

        // The second argument pretty-prints the JSON.
        File.WriteAllText(path, JsonUtility.ToJson(settingsData, true));
    }

    public SettingsData ReadSettings()
    {
        string path = Application.persistentDataPath.ToString() + System.IO.Path.DirectorySeparatorChar + "SettingsData.json";

        if (!File.Exists(path))
        {
            return settingsData;
        }

        var data = File.ReadAllText(path);
        // Assigns the parsed object as well as returning it, so later toggles and saves work on
        // the loaded values.
        return settingsData = JsonUtility.FromJson<SettingsData>(data);
    }
}
