/*
 * Rolls a random gun and saves it only when it beats the stored rarity for its type. OpenLootBox
 * runs the generators in a fixed order, type and rarity first, because the fire-rate and
 * fire-power tables look up both. It then builds a GunSaveData, lets StoreIfBetter write the JSON
 * file or pay coins, and shows the result. The files written here are the ones Gun reads for the
 * equipped gun, and the per-type rarity is kept in PlayerPrefs.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;



public class LootBoxOpenScript : MonoBehaviour {

	[System.Serializable]
	public class GunSaveData
	{
		public string GunType;
		public int	GunRarity;
		public float	FireRate;
		public float	FirePower;
		public int	Ammo;


	}

	enum GunType { Pistol, Sub, Shotgun, AR, Minigun};
	/// <summary>
	/// Type names here must match the strings compared in the stat tables and in StoreIfBetter
	/// exactly; a roll always overwrites the initial value.
	/// </summary>
	string generatedType = "Error";

	GunType gunType;
	GunSaveData NewGun;

	string gunRarityString;

	public Text lootResultText;
	/// <summary>
	/// Set by StoreIfBetter on each open and read right after to choose the message.
	/// </summary>
	bool Duplicate;

	int generatedRarity;
	float generatedFireRate;
	float generatedFirePower;
	int generatedAmmo;

	/// <summary>
	/// Writes a rarity-1 pistol and records rarity 1, so a later standard pistol counts as a
	/// duplicate rather than an upgrade.
	/// </summary>
	public void SetDefaultPistol(){
		GunSaveData defaultPistol = new GunSaveData ();

		defaultPistol.GunType = "Pistol";
		defaultPistol.GunRarity = 1;
		defaultPistol.FireRate = 80;
		defaultPistol.FirePower = 2;
		defaultPistol.Ammo = 0;

		PlayerPrefs.SetInt ("CurrentPistolRarity", 1);



		string defaultPistolSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "PistolSaveData.json";


		string json = JsonUtility.ToJson (defaultPistol, true);
		File.WriteAllText (defaultPistolSaveLoc, json);
	}

	public void OpenLootBox(){
		GenerateType ();
		GenerateRarity ();
		GenerateFireRate ();
		GenerateFirePower ();

		NewGun = new GunSaveData ();
		NewGun.GunType = generatedType;
		NewGun.GunRarity = generatedRarity;
		NewGun.FireRate = generatedFireRate;
		NewGun.FirePower = generatedFirePower;
		NewGun.Ammo = generatedAmmo;
		StoreIfBetter ();
		if (Duplicate) {
			// The 3 coins shown match what StoreIfBetter adds for a duplicate.
			lootResultText.text = "Duplicate " + NewGun.GunType + "\n+3c";
		} else {
			lootResultText.text = "LOOT REWARD" +
				"\nType: " + NewGun.GunType +
				"\nRarity: " + gunRarityString +
				"\nFire rate: " + NewGun.FireRate +
				"\nFire power: " + NewGun.FirePower +
				"\nAmmo: " + NewGun.Ammo;
		}
	}

	void GenerateType(){
		// Random.Range with floats includes both ends, so the rounded result is 0 to 200. The
		// bands give about 50% pistol, 28% submachine gun, 12.5% shotgun, 7.5% assault rifle and
		// 2.25% minigun, because the end bands cover only half a unit of the raw range.
		int result = Mathf.RoundToInt (Random.Range (0f, 200f));

		if (result <= 99) {
			generatedType = "Pistol";
		}
		if (result >= 100 && result <= 155) {
			generatedType = "Submachine gun";
		}
		if (result >= 156 && result <= 180) {
			generatedType = "Shotgun";
		}
		if (result >= 181 && result <= 195) {
			generatedType = "Assault rifle";
		}
		if (result >= 196 && result <= 200) {
			generatedType = "Minigun";
			// A progress of 100 reports the achievement as complete; the callback only logs,
			// whatever success is.
			Social.ReportProgress ("ACHIEVEMENT_ID_MINIGUN", 100, (bool success) => {
				print ("achievement_hasta_la_vista");
			});
		}
	}
	void GenerateName(){

	}
	void GenerateRarity(){
		// Uses its own roll with the same bands as GenerateType, so rarity is independent of type:
		// rarity 1 about 50%, down to rarity 5 at about 2.25%.
		int result = Mathf.RoundToInt (Random.Range (0f, 200f));
		if (result <= 99) {
			generatedRarity = 1;
			gunRarityString = "Standard";
		}
		if (result >= 100 && result <= 155) {
			generatedRarity = 2;
			gunRarityString = "Bronze";
			Social.ReportProgress ("ACHIEVEMENT_ID_BRONZE", 100, (bool success) => {
				print ("achievement_bronze");
			});
		}
		if (result >= 156 && result <= 180) {
			generatedRarity = 3;
			gunRarityString = "Silver";
			Social.ReportProgress ("ACHIEVEMENT_ID_SILVER", 100, (bool success) => {
				print ("achievement_silver");
			});
		}
		if (result >= 181 && result <= 195) {
			generatedRarity = 4;
			gunRarityString = "Gold";
			Social.ReportProgress ("ACHIEVEMENT_ID_GOLD", 100, (bool success) => {
				print ("achievement_gold");
			});
		}
		if (result >= 196 && result <= 200) {
			generatedRarity = 5;
			gunRarityString = "Platinum";
			Social.ReportProgress ("ACHIEVEMENT_ID_PLATINUM", 100, (bool success) => {
				print ("achievement_platinum");
			});
		}
	}
	void GenerateFireRate(){
		// Values are shots per minute; Gun turns them into a delay, so a rarity-3 shotgun at 30
		// waits 60 / 30 = 2 seconds between shots.
		if (generatedType == "Pistol") {
			if (generatedRarity == 1) {
				generatedFireRate = 80;
			}
			if (generatedRarity == 2) {
				generatedFireRate = 90;
			}
			if (generatedRarity == 3) {
				generatedFireRate = 100;
			}
			if (generatedRarity == 4) {
				generatedFireRate = 110;
			}
			if (generatedRarity == 5) {
				generatedFireRate = 120;
			}
		}

		if (generatedType == "Submachine gun") {
			if (generatedRarity == 1) {
				generatedFireRate = 420;
			}
			if (generatedRarity == 2) {
				generatedFireRate = 430;
			}
			if (generatedRarity == 3) {
				generatedFireRate = 440;
			}
			if (generatedRarity == 4) {
				generatedFireRate = 450;
			}
			if (generatedRarity == 5) {
				generatedFireRate = 470;
			}
		}
		if (generatedType == "Shotgun") {
			if (generatedRarity == 1) {
				generatedFireRate =20;
			}
			if (generatedRarity == 2) {
				generatedFireRate = 25;
			}
			if (generatedRarity == 3) {
				generatedFireRate = 30;
			}
			if (generatedRarity == 4) {
				generatedFireRate = 35;
			}
			if (generatedRarity == 5) {
				generatedFireRate = 45;
			}
		}

		if (generatedType == "Assault rifle") {
			if (generatedRarity == 1) {
				generatedFireRate = 220;
			}
			if (generatedRarity == 2) {
				generatedFireRate = 230;
			}
			if (generatedRarity == 3) {
				generatedFireRate = 240;
			}
			if (generatedRarity == 4) {
				generatedFireRate = 250;
			}
			if (generatedRarity == 5) {
				generatedFireRate = 270;
			}
		}
		if (generatedType == "Minigun") {
			if (generatedRarity == 1) {
				generatedFireRate = 550;
			}
			if (generatedRarity == 2) {
				generatedFireRate = 580;
			}
			if (generatedRarity == 3) {
				generatedFireRate = 600;
			}
			if (generatedRarity == 4) {
				generatedFireRate =  620;
			}
			if (generatedRarity == 5) {
				generatedFireRate = 650;
			}
		}
	}
	void GenerateFirePower(){
		// Damage for each ray that hits an enemy; Gun applies it per spawn point, so a gun with
		// several spawn points can deal it several times per shot.
		if (generatedType == "Pistol") {
			if (generatedRarity == 1) {
				generatedFirePower = 2f;
			}
			if (generatedRarity == 2) {
				generatedFirePower = 2.4f;
			}
			if (generatedRarity == 3) {
				generatedFirePower = 2.8f;
			}
			if (generatedRarity == 4) {
				generatedFirePower = 3.4f;
			}
			if (generatedRarity == 5) {
				generatedFirePower = 4f;
			}
		}
		if (generatedType == "Submachine gun") {
			if (generatedRarity == 1) {
				generatedFirePower = .7f;
			}
			if (generatedRarity == 2) {
				generatedFirePower = 1f;
			}
			if (generatedRarity == 3) {
				generatedFirePower = 1.3f;
			}
			if (generatedRarity == 4) {
				generatedFirePower = 1.6f;
			}
			if (generatedRarity == 5) {
				generatedFirePower = 2f;
			}
		}
		if (generatedType == "Shotgun") {
			if (generatedRarity == 1) {
				generatedFirePower = 15;
			}
			if (generatedRarity == 2) {
				generatedFirePower = 20;
			}
			if (generatedRarity == 3) {
				generatedFirePower = 25;
			}
			if (generatedRarity == 4) {
				generatedFirePower = 30;
			}
			if (generatedRarity == 5) {
				generatedFirePower = 40;
			}
		}
		if (generatedType == "Assault rifle") {
			if (generatedRarity == 1) {
				generatedFirePower = 3;
			}
			if (generatedRarity == 2) {
				generatedFirePower = 3.5f;
			}
			if (generatedRarity == 3) {
				generatedFirePower = 4;
			}
			if (generatedRarity == 4) {
				generatedFirePower = 4.5f;
			}
			if (generatedRarity == 5) {
				generatedFirePower = 5;
			}
		}
		if (generatedType == "Minigun") {
			if (generatedRarity == 1) {
				generatedFirePower = 1.4f;
			}
			if (generatedRarity == 2) {
				generatedFirePower = 1.8f;
			}
			if (generatedRarity == 3) {
				generatedFirePower = 2.4f;
			}
			if (generatedRarity == 4) {
				generatedFirePower = 2.8f;
			}
			if (generatedRarity == 5) {
				generatedFirePower = 3.4f;
			}
		}
	}
	void GenerateAmmo(){
	}

	void StoreIfBetter(){
		// A missing PlayerPrefs key reads as 0, so the first gun of any type is always stored.
		// Only a strictly higher rarity replaces the file; an equal or lower one counts as a
		// duplicate and adds 3 coins. Example: a rarity-3 shotgun over a stored 2 overwrites
		// ShotgunSaveData.json and records 3, and another rarity-3 shotgun then pays coins.
		if (generatedType == "Pistol") {
			if (generatedRarity > PlayerPrefs.GetInt ("CurrentPistolRarity")) {
				Duplicate = false;

				string pistolSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "PistolSaveData.json";

				// The whole GunSaveData replaces the file, so the saved fire rate and power are
				// this roll's.
				string json = JsonUtility.ToJson (NewGun, true);
				File.WriteAllText (pistolSaveLoc, json);
				PlayerPrefs.SetInt ("CurrentPistolRarity", generatedRarity);

			}
			else{
				Duplicate = true;
				// PlayerCoins also reads as 0 when unset, so the first duplicate leaves 3 coins.
				PlayerPrefs.SetInt ("PlayerCoins", PlayerPrefs.GetInt ("PlayerCoins") + 3);
			}
		}

		if (generatedType == "Submachine gun") {
			if (generatedRarity > PlayerPrefs.GetInt ("CurrentSubRarity")) {
				Duplicate = false;

				string subSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "SubSaveData.json";

				string json = JsonUtility.ToJson (NewGun, true);
				File.WriteAllText (subSaveLoc, json);
				PlayerPrefs.SetInt ("CurrentSubRarity", generatedRarity);

			}
			else{
				Duplicate = true;
				PlayerPrefs.SetInt ("PlayerCoins", PlayerPrefs.GetInt ("PlayerCoins") + 3);
			}
		}

		if (generatedType == "Shotgun") {
			if (generatedRarity > PlayerPrefs.GetInt ("CurrentShotgunRarity")) {
				Duplicate = false;
				string ShotgunSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "ShotgunSaveData.json";

				string json = JsonUtility.ToJson (NewGun, true);
				File.WriteAllText (ShotgunSaveLoc, json);
				PlayerPrefs.SetInt ("CurrentShotgunRarity", generatedRarity);

			}
			else{
				Duplicate = true;
				PlayerPrefs.SetInt ("PlayerCoins", PlayerPrefs.GetInt ("PlayerCoins") + 3);
			}
		}

		if (generatedType == "Assault rifle") {
			if (generatedRarity > PlayerPrefs.GetInt ("CurrentARRarity")) {
				Duplicate = false;
				string ARSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "ARSaveData.json";


				string json = JsonUtility.ToJson (NewGun, true);
				File.WriteAllText (ARSaveLoc, json);
				PlayerPrefs.SetInt ("CurrentARRarity", generatedRarity);

			}
			else{
				Duplicate = true;
				PlayerPrefs.SetInt ("PlayerCoins", PlayerPrefs.GetInt ("PlayerCoins") + 3);
			}
		}

		if (generatedType == "Minigun") {
			if (generatedRarity > PlayerPrefs.GetInt ("CurrentMinigunRarity")) {
				Duplicate = false;
				string MinigunSaveLoc = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "MinigunSaveData.json";

				string json = JsonUtility.ToJson (NewGun, true);
				File.WriteAllText (MinigunSaveLoc, json);
				PlayerPrefs.SetInt ("CurrentMinigunRarity", generatedRarity);

			}
			else{
				Duplicate = true;
				PlayerPrefs.SetInt ("PlayerCoins", PlayerPrefs.GetInt ("PlayerCoins") + 3);
			}
		}
	}
	string GetDeviceSaveLoc()
	{
		return Application.persistentDataPath.ToString ();
	}

	/// <summary>
	/// Returns the name of the last rolled rarity, or null before any box is opened.
	/// </summary>
	public string GetGunRarity(){
        return gunRarityString;
	}
}
