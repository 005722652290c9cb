/*
 * Base for objects with health: takeDamage subtracts damage and calls Die once Health falls to 0.1
 * or less, unless already dead.
 */
using UnityEngine;

public class Entity : MonoBehaviour {
    //declare protected vars

    protected bool dead;
    public float Health;

    public event System.Action OnDeath;

    //Methods
    public virtual void takeDamage(float dmg)
    {
        Health -= dmg;
        
        if (Health <= .1f && !dead)
        {
            Die();
        }
    }


    public virtual void Die()
    {
        // Marked dead before OnDeath runs, so handlers and takeDamage see the flag.
        dead = true;
        if (OnDeath != null)
        {
            OnDeath();
        }
        Destroy(gameObject);
    }



}
