using UnityEngine;

public class DeathEffectScript : MonoBehaviour {
   

	// Update is called once per frame
	void Update () {
		ParticleSystem parSystem = gameObject.GetComponent<ParticleSystem>();
		// Runs every frame but only schedules destruction after one start lifetime.
		Destroy(gameObject, parSystem.main.startLifetimeMultiplier);
	}
}
