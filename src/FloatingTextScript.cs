/*
 * On wake, schedules its own destruction and shifts by OffSet plus random X and Z jitter within
 * ±0.5.
 */
using UnityEngine;

public class FloatingTextScript : MonoBehaviour {
    public float DestroyTime = 0.1f;
    public Vector3 OffSet = new Vector3(0f, 0.25f, 0f);

    void Awake()
    {
        Destroy(gameObject, DestroyTime);

        transform.localPosition += OffSet;
        transform.localPosition += new Vector3(Random.Range(-0.5f,0.5f),0f, Random.Range(-0.5f, 0.5f));
        
    }



}
