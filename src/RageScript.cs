/*
 * Turns this object's material red and swaps its texture for the rage texture, using the
 * renderer's own material instance.
 */
using UnityEngine;

public class RageScript : MonoBehaviour
{
public Texture m_RageTexture;
private Renderer thisRend;
private Material thisMat;


        [ContextMenu("Rage")] 
    public void EnableRage()
    {
        thisRend= gameObject.GetComponent<Renderer>();
        thisMat = thisRend.material;
        thisMat.color = Color.red;
        thisRend.material.mainTexture = m_RageTexture;
    }
}
