/*
 * Handles the options menu. At Start it loads SettingsData.json into settingsData and applies
 * global and music mute with matching button sprites; each toggle saves the file again. It also
 * steps through four store categories with CatNext and CatPrev, updating the label and showing the
 * matching panel. The settings file is shared with MainMenuScript, which reads musicMute from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class MenuSettings : MonoBehaviour {

	public GameObject MuteAllButton;
	public GameObject MuteMusicButton;

    // use these for the text that gets displayed
    public Text SelectionText;

    int currentSelection;
	/// <summary>
	/// Indices line up with SelectionPanels, so SelectionPanels needs at least four entries.
	/// </summary>
	string[] Selections = new string[] {"Guns","Wave skip","Bonuses", "Traps"};
	
	public GameObject[] SelectionPanels;
	/* 0 = guns
	 * 1 = wave skip
	 * 2 = bonuses
	 * 3 = trap
	 */

	AudioSource music;
	/// <summary>
	/// Index 0 is the unmuted sprite and index 1 the muted one, for both arrays.
	/// </summary>
	public Sprite[] musicMuteSprite;
	public Sprite[] allMuteSprite;

	[System.Serializable]
	public class SettingsData
	{
		public bool musicMute;
		public bool allMute;
		public bool CameraTopDown;
	}
	SettingsData settingsData;


	
	
	void Start () {
		settingsData = new SettingsData ();
		music = GetComponent<AudioSource> ();
		ReadSettings ();
       
        if (settingsData.allMute) {
			// AudioListener.volume silences every sound, while music.volume only affects this
			// object's AudioSource.
			AudioListener.volume = 0;
			MuteAllButton.GetComponent<Image> ().sprite = allMuteSprite [1];
		}
		if (!settingsData.allMute) {

			AudioListener.volume = 1;
			MuteAllButton.GetComponent<Image> ().sprite = allMuteSprite [0];
		}
        if (settingsData.musicMute) {
			music.volume = 0;
			MuteMusicButton.GetComponent<Image> ().sprite = musicMuteSprite [1];
		}
		if (!settingsData.musicMute) {
			music.volume = 0.5f;
			MuteMusicButton.GetComponent<Image> ().sprite = musicMuteSprite [0];
		}


		
		// Start sets only the label; panels keep their scene state until CatNext or CatPrev runs.
		SelectionText.text = Selections [currentSelection];
	}
	
	/// <summary>
	/// Each toggle is written to disk at once, so the choice survives a restart.
	/// </summary>
	public void MuteAll(){
		
		if (!settingsData.allMute) {
			AudioListener.volume = 0;
			MuteAllButton.GetComponent<Image> ().sprite = allMuteSprite [1];
			settingsData.allMute = true;
		}
		else {
			AudioListener.volume = 1;
			MuteAllButton.GetComponent<Image> ().sprite = allMuteSprite [0];
			settingsData.allMute = false;
		}
		SaveSettings ();
	}

	public void MuteMusic(){

		if (!settingsData.musicMute) {
			music.volume = 0;
			MuteMusicButton.GetComponent<Image> ().sprite = musicMuteSprite [1];
			settingsData.musicMute = true;
		} else {
			music.volume = 0.5f;
			MuteMusicButton.GetComponent<Image> ().sprite = musicMuteSprite [0];
			settingsData.musicMute = false;
		}
		SaveSettings ();
	}
	public void SaveSettings(){
		string settingsSaveLoc = Application.persistentDataPath.ToString () + Path.DirectorySeparatorChar + "SettingsData.json";

		string json = JsonUtility.ToJson (settingsData, true);
		File.WriteAllText (settingsSaveLoc, json);
	}

	/// <summary>
	/// Returns the existing object when no file exists, so all flags stay false.
	/// </summary>
	public SettingsData ReadSettings(){
		string settingsSaveLoc = Application.persistentDataPath.ToString () + Path.DirectorySeparatorChar + "SettingsData.json";
		if (!File.Exists (settingsSaveLoc)) {
			return settingsData;
		}
		string json = File.ReadAllText (settingsSaveLoc);
		return settingsData = JsonUtility.FromJson<SettingsData> (json);
	}
	public void CatNext()
	{
		// Clamps at the last category; at the end the label is not rewritten, but
		// SelectionDetection still runs.
		if(currentSelection >= Selections.Length-1)
		{
			currentSelection = Selections.Length-1;
		}
		else
		{
			currentSelection+=1;
			SelectionText.text = Selections [currentSelection];
		}
		SelectionDetection();
	}

	public void CatPrev()
	{
		if(currentSelection < 1)
		{
			currentSelection = 0;
		}
		else
		{
			currentSelection = currentSelection - 1 ;
			SelectionText.text = Selections [currentSelection];
		}
		SelectionDetection();
	}
	void SelectionDetection(){
		if (currentSelection == 0) {
			// Every panel is turned off and the chosen one turned back on inside the loop, so only
			// the selected panel ends active.
			for (int i = 0; i < SelectionPanels.Length; i=i+1) {
				SelectionPanels [i].SetActive (false);
				SelectionPanels [0].SetActive (true);
			}
		}
		if (currentSelection == 1) {
			for (int i = 0; i < SelectionPanels.Length; i=i+1) {
				SelectionPanels [i].SetActive (false);
				SelectionPanels [1].SetActive (true);
			}
		}
		if (currentSelection == 2) {
			for (int i = 0; i < SelectionPanels.Length; i=i+1) {
				SelectionPanels [i].SetActive (false);
				SelectionPanels [2].SetActive (true);
			}
		}
		if (currentSelection == 3) {
			for (int i = 0; i < SelectionPanels.Length; i=i+1) {
				SelectionPanels [i].SetActive (false);
				SelectionPanels [3].SetActive (true);
			}
		}
	}
}
