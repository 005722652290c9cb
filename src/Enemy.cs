/*
 * Drives a NavMesh-steered melee enemy that chases the player and lunges when close. On death it
 * plays sound and particles, spawns drops, awards experience and updates kill counts in
 * PlayerPrefs. UpdatePath re-targets every quarter second while Chasing. Attack turns the agent
 * off during its lunge so the two never both move the enemy. Entity supplies Health, the dead flag
 * and the final Die.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System;

[RequireComponent(typeof(NavMeshAgent))]
public class Enemy : Entity {

    public enum  State
    {
        Idle,
        Chasing,
        Attacking
    }

    /// <summary>
    /// Attack sets this to Attacking for the lunge and back to Chasing afterwards; UpdatePath only
    /// sets destinations while Chasing.
    /// </summary>
    private State currentState;
    private int currentKills;
    public float damage;
    public float expOnDeath;
    public ParticleSystem DeathEffect;
	public GameObject[] Drops;
    private AudioSource audioSource;
    private Spawner spawnerRef;
    public AudioClip enemyKilledClip;
    private GameGUI gui;
    public RageScript[] arms;

    private NavMeshAgent pathFinder;
    private Player target;
    private Transform PlayerDir;
    
    private float nextAttackTime;
    private float attackDistanceThreshold = .5f;
    private float timeBetweenAttacks = 1f;
    private float myCollisionRadius;
    private float targetCollisionRadius;

	


    void Awake()
    {
        pathFinder = GetComponent<NavMeshAgent>();
    }


    /* Instantiation*/
    void Start()
    {

        BoundsDetection();
        gui = GameObject.FindGameObjectWithTag("GUI").GetComponent<GameGUI>();

        target = GameObject.FindGameObjectWithTag("UserPlayer").GetComponent<Player>();

        audioSource = GameObject.FindGameObjectWithTag("Spawner").GetComponent<AudioSource>();       
        currentState = State.Chasing;

        myCollisionRadius = GetComponent<CapsuleCollider>().radius;

        // If the player is already dead, no path coroutine starts and targetCollisionRadius stays
        // 0.
        if (!target.IsDead())
        {
            targetCollisionRadius = target.GetComponent<CapsuleCollider>().radius;

            StartCoroutine(UpdatePath());
            pathFinder.baseOffset = 0.46f;
        }


        
	}

	

    public void SetStats(float waveNumber)
    {
        // For example, wave 5 adds 0.5 to agent speed and 5 to Health, and repeated calls
        // accumulate.
        pathFinder.speed += waveNumber / 10;

        Health += waveNumber;
    }

	/*
    * Actual GAME Logic*/
    void Update()
    {
        if (!target.IsDead())

        {
            if (Time.time > nextAttackTime)
            {

                float squareDstToTarget = (target.transform.position - transform.position).sqrMagnitude;

                // Squared distances avoid a square root: with both radii at 0.5 the limit is (0.5
                // + 0.5 + 0.5)² = 2.25, so attacks start inside 1.5 units.
                if (squareDstToTarget < Mathf.Pow(attackDistanceThreshold + myCollisionRadius + targetCollisionRadius, 2))
                {
                    // Set before Attack starts so Update can't launch another lunge for one
                    // second.
                    nextAttackTime = Time.time + timeBetweenAttacks;
                    StartCoroutine(Attack());



                 


                }
            }
        }
        else
        {
            // While the player is dead, the object tagged DeathTarget becomes the target, looked
            // up again every frame.
            target = GameObject.FindGameObjectWithTag("DeathTarget").GetComponent<Player>();
        }
    }

    IEnumerator Attack()
    {
        
        // Damage lands at the start of the lunge, not on contact, and the HP text shows the
        // player's Health just after the hit.
        target.GetComponent<Entity>().takeDamage(damage);

        gui.SetHPText(target.Health);

        currentState = State.Attacking;
        pathFinder.enabled = false;

        Vector3 originalPosition = transform.position;
        Vector3 directionToTarget = (target.transform.position - transform.position).normalized;

        // The lunge point is one own-radius short of the target's centre, kept at the enemy's
        // height so it moves flat.
        Vector3 attackPosition = target.transform.position - directionToTarget * (myCollisionRadius);
        attackPosition.y = transform.position.y;

        float attackSpeed = 3f;
        float percent = 0f;
        
        
        

        while (percent <= 1)
        {

            percent += Time.deltaTime * attackSpeed;
            // 4(p − p²) rises from 0 to 1 at p = 0.5 and falls back to 0, so the enemy jumps out
            // and returns; at attackSpeed 3 this takes about a third of a second.
            float interpolation = (-Mathf.Pow(percent, 2) + percent) * 4;
            transform.position = Vector3.Lerp(originalPosition, attackPosition, interpolation);

            yield return null;



        }
        currentState = State.Chasing;
        pathFinder.enabled = true;

    }

    IEnumerator UpdatePath()
    {
        float refreshRate = .25f;

        // The loop ends only when target is null; the destination stops short by both radii plus
        // half the attack gap, inside attack range.
        while (target != null)
        {
            if (currentState == State.Chasing)
            {
                Vector3 dirToTarget = (target.transform.position - transform.position).normalized;
                Vector3 targetPosition = target.transform.position - dirToTarget * (myCollisionRadius + targetCollisionRadius + attackDistanceThreshold / 2);
                if (!dead)
                {
                    
                    pathFinder.SetDestination(targetPosition);
                }

            }
            yield return new WaitForSeconds(refreshRate);
        }


    }

    [ContextMenu("Kill enemy")]
    public override void Die()
    {
        audioSource.clip = enemyKilledClip;
        audioSource.Play();

		GenerateDrop();

        DeathEffect.GetComponent<Renderer>().sharedMaterial = gameObject.GetComponent<Renderer>().material;

        PlayerDir = GameObject.FindGameObjectWithTag("PlayerBody").transform;
        Vector3 startLocation = gameObject.transform.position;
        startLocation.y = gameObject.transform.position.y + 1.0f;
        // Spawned 1 unit above the enemy, facing the PlayerBody's rotation, and destroyed after
        // its start lifetime in seconds.
        Destroy(Instantiate(DeathEffect, startLocation,PlayerDir.rotation), DeathEffect.main.startLifetimeMultiplier);

        target.AddExperience(expOnDeath);

        // The current count always grows by one and replaces MostZombieKills whenever it exceeds
        // it.
        PlayerPrefs.SetInt("CurrentZombieKills", PlayerPrefs.GetInt("CurrentZombieKills") + 1);
        if(PlayerPrefs.GetInt("CurrentZombieKills") > PlayerPrefs.GetInt("MostZombieKills"))
        {
            PlayerPrefs.SetInt("MostZombieKills", PlayerPrefs.GetInt("CurrentZombieKills"));
        }

        PlayerPrefs.SetInt("TotalZombieKills", PlayerPrefs.GetInt("TotalZombieKills") + 1); 
		
		// Called last so sound, drops and effect are set up before the base raises OnDeath and
		// destroys this object.
		base.Die();
    }



    private void BoundsDetection()
    {
        // Each axis wraps by 50 units, so for example x = -30 becomes 20.
        if(this.gameObject.transform.position.x <= -27){
            print("out of bounds west");
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x+50,
            this.gameObject.transform.position.y,
            this.gameObject.transform.position.z);
        }
        if(this.gameObject.transform.position.z <= -28){
            print("out of bounds south");
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x,
            this.gameObject.transform.position.y,
            this.gameObject.transform.position.z+50);
        }
        if(this.gameObject.transform.position.x >= 28.5){
            print("out of bounds east");
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x-50,
            this.gameObject.transform.position.y,
            this.gameObject.transform.position.z);
        }
        if(this.gameObject.transform.position.z >= 28){
            print("out of bounds north");
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x,
            this.gameObject.transform.position.y,
            this.gameObject.transform.position.z-50);
        }
    }

	// RAGEEEE!!!

	[ContextMenu("Rage enemy")]
	public void setRage(){
		print("Enemy raged");
		pathFinder.speed = 4f;
		pathFinder.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

		// Scaled by 1.5 then clamped: 40 becomes 50, 10 becomes 15 and then 25, and results from
		// 20 to 50 stay as scaled.
		Health = Health * 1.5f;
		if(Health > 50f){
			Health = 50f;
		}
		if(Health < 20f){
			Health = 25f;
		}

		gameObject.GetComponent<RageScript>().EnableRage();
		for(int i = 0; i < arms.Length; i++){
			arms[i].EnableRage();
		}
        
	}

	private void GenerateDrop()
	{

        // Rounding makes 0 and 35 half as likely as other values. Results 0 to 13 (about 39%) drop
        // Drops[0] for 30 s, while 35 (about 1.4%) and 34 (about 2.9%) drop Drops[1] or Drops[2]
        // for 15 s.
        int DropChance = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 35f));

        if (DropChance < 14)
			Destroy(Instantiate(Drops[0], gameObject.transform.position, Quaternion.identity), 30f);

		if (DropChance == 35)
			Destroy(Instantiate(Drops[1], gameObject.transform.position, Quaternion.identity), 15f);

		if (DropChance == 34)
			Destroy(Instantiate(Drops[2], gameObject.transform.position, Quaternion.identity), 15f);
	}
}
