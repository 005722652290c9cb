/*
 * Keeps a block's Animator paused until a random whole 9 to 30 seconds pass. It then plays
 * BlockRaise with the direction parameter at 1 and sets it to -1 after 5 to 9 seconds. After
 * waiting that time plus ten more seconds, it repeats.
 */
using UnityEngine;
using System.Collections;
using System;

public class BlockScript : MonoBehaviour {
	private Animator blockAnim;
	private GameObject thisObj;
	private float direction;


	void Start () {
		blockAnim = GetComponent<Animator>();
		blockAnim.speed = 0;
		StartCoroutine(BlockMove());
	}

	IEnumerator BlockMove()
	{
		int firstWait = Mathf.RoundToInt(UnityEngine.Random.Range(9f, 30f));
		yield return new WaitForSeconds(firstWait);
		blockAnim.speed = 1;

		int upTime = Mathf.RoundToInt(UnityEngine.Random.Range(5f, 9f));

		blockAnim.SetFloat("direction", 1);
        GetComponent<Animator>().Play("BlockRaise", -1, 0f);

        yield return new WaitForSeconds(upTime);

		blockAnim.SetFloat("direction", -1);
        
		yield return new WaitForSeconds(upTime + 10f);
		StartCoroutine(BlockMove());
	}



  
}
