/*
 * Loads the equipped gun's stats from a JSON file, tints the model by rarity and fires hitscan
 * rays. Start reads the file in SetStats before SetColor and the shot interval use it. Each Shoot
 * call checks the cooldown and casts one ray per spawn point. It damages enemy-tagged Entity
 * objects and shows their remaining health as floating text. It then plays a sound, draws a brief
 * tracer, ejects one shell and flashes the muzzle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


[RequireComponent(typeof(AudioSource))]
public class Gun : MonoBehaviour {

	/// <summary>
	/// Sets stats based on equiped gun
	/// </summary>

	[System.Serializable]
	public class GunSaveData
	{
		/// <summary>
		/// Field names match LootBoxOpenScript.GunSaveData, since JsonUtility maps JSON to fields
		/// by name.
		/// </summary>
		public string GunType;
		public int	GunRarity;
		public float	FireRate;
		public float	FirePower;
		public int	Ammo;


	}

	float gunID;


	enum GunFireType {Semi, Burst, Auto};
	GunFireType gunFireType;

	float Firerate;
	float Firepower;

	bool canShoot;

	string GunPath;

	GunSaveData EquipedGun;

	public GameObject damageText;
	public GameObject gunObj;

	

	public LayerMask collisionMask;

	/// <summary>
	/// 
	/// THIS SECTION IS IMPORTANT FOR BULLET RAYCAST FOR SHOOTING
	/// 
	/// TRACER IS THE RAYCAST LINE
	/// 
	/// </summary>
	public Transform[] bulletSpawn;

	int BulletRenderNumber;
	LineRenderer tracer1;

	/// <summary>
	/// Shell Ejection
	/// </summary>

	public Transform ShellEjectionPoint;
	public Rigidbody Shell;

	MuzzleFlash muzzleFlash;

	/// <summary>
	/// FirePower
	/// </summary>

	float nextPossibleShootTime;

	float secondsBetweenShots;
	// Use this for initialization
	void Start () {

		muzzleFlash = GetComponent<MuzzleFlash> ();
		if(GetComponent<LineRenderer>()){
			tracer1 = GetComponent<LineRenderer> ();
		}
		SetStats ();
		SetColor ();

		// FireRate is shots per minute: 80 gives 60 / 80 = 0.75 seconds between shots, and 0 gives
		// infinity, so the gun would fire once and never again.
		secondsBetweenShots = 60 / Firerate;

	}
	/// <summary>
	/// Specifically for shooting
	/// </summary>
	public void shooting(){
		AudioSource gunSound = GetComponent<AudioSource> ();

		if (CanShoot()) {

			for(int i = 0; i < bulletSpawn.Length; i++){
				


				BulletRenderNumber = i;


				Ray ray = new Ray (bulletSpawn [i].position, bulletSpawn [i].forward);
				RaycastHit hit;
				// Rays reach 12 units; a hit shortens the length to the hit distance so the tracer
				// stops there.
				float rayLength = 12;
				if (Physics.Raycast (ray, out hit, rayLength, collisionMask, QueryTriggerInteraction.Collide)) {
					rayLength = hit.distance;

                    // this section handles damage for bullets
                    if (hit.collider.GetComponentInParent<Entity>()){
						// Only colliders tagged Enemy or EnemyParent take damage, though any
						// Entity in the parents passes the first check.
						if (hit.collider.tag == "Enemy" || hit.collider.tag == "EnemyParent") {
							hit.collider.GetComponentInParent<Entity> ().takeDamage (Firepower);

							//HUD Text
							Vector3 pos;
							Transform parentTransform;
							Quaternion rotationParent;
							if (hit.collider.transform.parent) {
								pos = hit.collider.transform.parent.position;
								parentTransform = hit.collider.transform.parent;
								rotationParent = hit.collider.transform.parent.rotation;
							} else {
								pos = hit.collider.transform.position;
								parentTransform = hit.collider.transform;
								rotationParent = hit.collider.transform.rotation;
							}

							GameObject damageTextObj = Instantiate (damageText, pos, Quaternion.identity, parentTransform);

							// Read after takeDamage, so the text shows the health left, rounded.
							float dmgTxtHealth = hit.collider.GetComponentInParent<Entity> ().Health;
							damageTextObj.GetComponent<TextMesh> ().text = Mathf.Round (dmgTxtHealth).ToString();
							damageTextObj.GetComponent<TextMesh> ().color = Color.yellow;
						}
						
                    }
				}
                
                // Set inside the loop, so all spawn points fire on one call before the cooldown
                // applies.
                nextPossibleShootTime = Time.time + secondsBetweenShots;

				gunSound.Play ();
                //start render tracer

				if (tracer1) {
                    // The coroutine runs to its first yield at once, so it reads this iteration's
                    // BulletRenderNumber; all spawn points share one LineRenderer, so the last
                    // ray's line stays drawn.
                    StartCoroutine ("RenderTracer", ray.direction * rayLength);
				}

			}
			


			Rigidbody newShell;
			newShell = Instantiate (Shell, ShellEjectionPoint.position, Quaternion.identity); // this creates the shell object
			// Force is 75 to 125 along the ejection point plus -10 to 10 along the last spawn
			// point's forward.
			newShell.AddForce (ShellEjectionPoint.forward * Random.Range (75f, 125f) + bulletSpawn[BulletRenderNumber].forward * Random.Range (-10f, 10f)); // apply the force of the shell

			muzzleFlash.Activate (); // activate flash on the gun model
		}
	}

	public void Shoot(){
        shooting();
	}
	
	bool CanShoot(){
		bool canShoot = true;
				
		if (Time.time < nextPossibleShootTime) { // check the firerate of the gun
			canShoot = false;
		}

		return canShoot;
	}
    
	
	IEnumerator RenderTracer (Vector3 hitPoint) {

        tracer1.enabled = true;

		tracer1.SetPosition (0, bulletSpawn[BulletRenderNumber].position); 
		tracer1.SetPosition (1, bulletSpawn[BulletRenderNumber].position + hitPoint);


		yield return new WaitForSeconds (0.019f);

		tracer1.enabled = false;

	}

	void SetStats(){

		// Only IDs 0 to 4 map to a file written by LootBoxOpenScript; the file must already exist,
		// as it is read directly.
		if(PlayerPrefs.GetInt("Equiped Gun ID") == 0){ 

			GunPath = GetDeviceSaveLoc() + Path.DirectorySeparatorChar + "PistolSaveData.json"; 

		}
		if(PlayerPrefs.GetInt("Equiped Gun ID") == 1){
			GunPath = GetDeviceSaveLoc() + Path.DirectorySeparatorChar + "SubSaveData.json";

		}
		if(PlayerPrefs.GetInt("Equiped Gun ID") == 2){

			GunPath = GetDeviceSaveLoc() + Path.DirectorySeparatorChar + "ShotgunSaveData.json";

		}
		if(PlayerPrefs.GetInt("Equiped Gun ID") == 3){

			GunPath = GetDeviceSaveLoc() + Path.DirectorySeparatorChar + "ARSaveData.json";

		}
		if(PlayerPrefs.GetInt("Equiped Gun ID") == 4){
			GunPath = GetDeviceSaveLoc () + Path.DirectorySeparatorChar + "MinigunSaveData.json";

		}

		string gundata = File.ReadAllText(GunPath);
		EquipedGun = JsonUtility.FromJson<GunSaveData>(gundata);

		Firerate = EquipedGun.FireRate;
		Firepower = EquipedGun.FirePower;


	}

	void SetColor(){
		Renderer gunRend = gunObj.GetComponent<Renderer>();

		Color woodenColor = new Color32(135,69,0,255);
		Color silverColor = Color.white;
		Color goldColor = new Color32(239, 173, 0, 255);
		Color platinumColor = new Color32(0, 207, 203, 255);

		// Rarity 1 has no branch and keeps the material's colour; reading material gives this
		// renderer its own copy.
		if(EquipedGun.GunRarity == 2){
			gunRend.material.color = woodenColor;
		}
		if(EquipedGun.GunRarity == 3){
			gunRend.material.color = silverColor;
		}
		if(EquipedGun.GunRarity == 4){
			gunRend.material.color = goldColor;
		}
		if(EquipedGun.GunRarity == 5){
			gunRend.material.color = platinumColor;
		}
	}

	string GetDeviceSaveLoc() {
		return Application.persistentDataPath.ToString();
	}

	}
