/*
 * Heats the panels in heatPanels one at a time in array order. Update starts a fade on panel i
 * only while CanHeatUp is set, and the coroutine sets it again after tagging the panel "Heat" and
 * advancing i. Start marks the last panel red first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeatPanelScript : MonoBehaviour {

	Renderer thisRend;
	Material thisMat;
	public Renderer[] heatPanels;
	public bool CanHeatUp;//  use for knob tester to control initial heat settings
	public int i;
	void Start () {
		
		CanHeatUp = true;
		if(heatPanels[heatPanels.Length-1]){
			print(heatPanels[heatPanels.Length-1].name);//test to see if the outer panel is set right
			Renderer rend = heatPanels [heatPanels.Length - 1].GetComponent<Renderer> ();
			Material mat = rend.material;
			mat.color = Color.red;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (CanHeatUp == true && i < heatPanels.Length) {
			thisRend = heatPanels [i].GetComponent<Renderer> ();
			thisMat = thisRend.material;
			EnableHeat ();
			CanHeatUp = false;
		}
	}

	[ContextMenu("Enable heat")]
	void EnableHeat() {
		StartCoroutine(EnableHeat2(Color.clear, Color.red, 20));
	}

	IEnumerator EnableHeat2 (Color from, Color to, float time) {
		float speed = 1 / time;
		float percent = 0;

		// With time 20, percent rises by deltaTime / 20, so reaching 0.3 takes about 6 seconds and
		// the colour stops at 30% of the way to red.
		while (percent < 0.3) {
			percent += Time.deltaTime * speed;
			thisMat.color = Color.Lerp (from, to, percent);
			yield return null;
		}
		if (percent > 0.3 && percent < 1.1f) {
			heatPanels [i].tag = "Heat";
			print ("Max heat");
			thisMat.color = Color.clear;
			i=i+1;
			CanHeatUp = true;
		}
	}
}
