using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the flash at the gun's muzzle for a short time on each pull of the trigger.
/// </summary>
public class MuzzleFlash : MonoBehaviour {

	public GameObject flashHolder;
	public float flashTime = 0.05f;

	void Start () {
		flashHolder.SetActive (false);
	}

	public void Activate () {
		flashHolder.SetActive (true);
		StartCoroutine (Deactivate ());
	}

	IEnumerator Deactivate () {
		yield return new WaitForSeconds (flashTime);
		flashHolder.SetActive (false);
	}
}
