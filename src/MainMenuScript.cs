/*
 * Runs the main menu. On Start it activates the Google Play Games platform, starts sign-in and
 * applies the saved music mute. Its public methods serve as button handlers for scene loading,
 * quitting and panel switching. Panels are switched by swapping world positions rather than
 * toggling them on and off.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;
using GooglePlayGames;

public class MainMenuScript : MonoBehaviour {
    public GameObject MainScreen;
    public GameObject StoreScreen;
    public GameObject OptionsScreen;

    public Text PlayStatus;

    [System.Serializable]
	public class SettingsData
	{
		public bool musicMute;


	}
	SettingsData settingsData;

	void Start(){
		// Activate makes Play Games the Social platform, so it must run before
		// Social.localUser.Authenticate is called.
		PlayGamesPlatform.Activate ();



		ConnectToGoogleServices ();

		settingsData = new SettingsData ();
		AudioSource music = GetComponent<AudioSource> ();
		// ReadSettings replaces the fresh object when SettingsData.json exists, and only musicMute
		// is read from it.
		ReadSettings ();

		// Muted music plays at volume 0, otherwise at 0.5, matching the levels MenuSettings uses.
		if (settingsData.musicMute) {

			music.volume = 0;

		}
		if (!settingsData.musicMute) {
			music.volume = 0.5f;

		}


	}

	public void GoToGame(){
		SceneManager.LoadSceneAsync (1);
	}
	public void GoToStore(){


		// Swaps the two panels' positions; GoToMenuFromStore performs the same swap, so calling it
		// puts both back.
		Vector3 a = MainScreen.transform.position;
		Vector3 b = StoreScreen.transform.position;

		MainScreen.transform.position = new Vector3 (b.x, b.y, b.z);
		StoreScreen.transform.position = new Vector3 (a.x, a.y, a.z);
	}
	public void GoToOptions(){


		Vector3 a = MainScreen.transform.position;
		Vector3 b = OptionsScreen.transform.position;

		MainScreen.transform.position = new Vector3 (b.x, b.y, b.z);
		OptionsScreen.transform.position = new Vector3 (a.x, a.y, a.z);
	}
	public void GoToMenuFromStore(){


		Vector3 a = MainScreen.transform.position;
		Vector3 b = StoreScreen.transform.position;

		MainScreen.transform.position = new Vector3 (b.x, b.y, b.z);
		StoreScreen.transform.position = new Vector3 (a.x, a.y, a.z);
	}
    public void GoToMenuFromOptions(){


		Vector3 a = MainScreen.transform.position;
		Vector3 b = OptionsScreen.transform.position;

		MainScreen.transform.position = new Vector3 (b.x, b.y, b.z);
		OptionsScreen.transform.position = new Vector3 (a.x, a.y, a.z);
	}
	public void GoToQuit(){
		Application.Quit ();
	}
	/// <summary>
	/// Without a saved file it returns the current settingsData unchanged, so musicMute keeps its
	/// default of false.
	/// </summary>
	public SettingsData ReadSettings(){
		string settingsSaveLoc = Application.persistentDataPath.ToString () + Path.DirectorySeparatorChar + "SettingsData.json";
		if (!File.Exists (settingsSaveLoc)) {
			return settingsData;
		}
		string json = File.ReadAllText (settingsSaveLoc);
		return settingsData = JsonUtility.FromJson<SettingsData> (json);
	}

    public void ConnectToGoogleServices()
    {
        
            print("Connecting to google play...");
            // The status text changes only when this callback runs with the sign-in result.
            Social.localUser.Authenticate((bool success) => {

                if (success)
                {
                    PlayStatus.text = "google success";
                    print("google success");

                }
                else
                {
                    PlayStatus.text = "failed to sign in";
                    print("google failed");
                }
            });
        
    }

}
