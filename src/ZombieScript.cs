/*
 * Drives one zombie that plays a walk animation and attacks the archer when within 5 units. Horse
 * contact kills the archer, an arrow kills the zombie, and the zombie is removed once the archer
 * is far enough past it. Start finds the shared archer, player, horse and death sound by tag; the
 * stop flag, set by either collision, ends the walking and attacking in Update.
 */
using UnityEngine;
using System.Collections;

public class ZombieScript : MonoBehaviour {
	
	GameObject archer;
    player playerScript;

	public int ZombieSpeed;
	public bool stop;
	public bool archerposition;

    HorseScript objHorse;

    AudioSource PlayerDeathSound;
	
	void Start () {
	
        stop = false;

        archerposition = false;

        PlayerDeathSound = GameObject.FindGameObjectWithTag("AudioPlayerDeath").GetComponent<AudioSource>();

        playerScript = GameObject.FindGameObjectWithTag("Spinscene").GetComponent<player>();

        objHorse = GameObject.FindGameObjectWithTag("Horse").GetComponent<HorseScript>();

		archer = GameObject.FindGameObjectWithTag("archer");

          
      
	}
	
	void Update () {
	
		if (stop == false)
		{	
            // Copies the player's speed each frame, so the approach step matches the player's
            // current pace.
            ZombieSpeed = playerScript.speed;
				
			animation.CrossFade("walk1");

            // Attacking is skipped while the horse's speedup is on.
            if (!objHorse.speedup && Vector3.Distance(archer.transform.position, transform.position) < 5)
            {

                animation["attack2"].wrapMode = WrapMode.Once;
                animation.CrossFade("attack2");

                transform.LookAt(archer.transform);
                transform.Translate(0,0,ZombieSpeed * Time.deltaTime);
            }

		}
		 

		// For example, with the zombie at z 0 and the archer at z 25, the zombie is destroyed
		// after 2 seconds; every later frame reissues the call.
		if (transform.position.z + 20 < archer.transform.position.z)
		{
			Destroy(gameObject, 2f);
			
		}
	}

	
	/// <summary>
	/// After the delay, turns toward the archer, takes a single frame's step and loops idlebreak.
	/// </summary>
	IEnumerator waitZombieFalldown(float wait)
    {
       yield return new WaitForSeconds(wait);
        
        transform.LookAt(archer.transform);
        transform.Translate(0,0,ZombieSpeed * Time.deltaTime); 

        animation["idlebreak"].wrapMode = WrapMode.Loop;
        animation.Play("idlebreak");
	}
	void OnTriggerEnter(Collider col)
	{   

        // Horse contact only counts while the zombie is still active and the horse is not sped up.
        if (stop == false && objHorse.speedup == false)
		{
           
		if (col.gameObject.tag == "Horse")
		{
            
		    stop = true;

            StartCoroutine(waitZombieFalldown(1.5f));

            // Unparents the archer before its death animation plays.
            archer.transform.parent = null;

            playerScript.ArcherDie = true;

            PlayerDeathSound.Play();

            archer.animation["die2"].wrapMode = WrapMode.ClampForever;
            archer.animation.Play("die2");
        }
        }


		if (col.gameObject.tag == "Arrow") {
			
            stop = true;
            
			ZombieSpeed = 0;

			Destroy(this.gameObject.GetComponent<BoxCollider>());
			
		   
            animation["die"].wrapMode = WrapMode.Once;
            animation["die"].layer = 1;
            animation["die"].speed = 0.6f;
            animation.Play("die", PlayMode.StopAll);


            print("zombie");
            Destroy(col.gameObject);
            // The 1.7-second delay leaves time for the die animation, slowed to 0.6 speed, to
            // play.
            Destroy(this.gameObject,1.7f);
			
        }
		
		
	}
}
