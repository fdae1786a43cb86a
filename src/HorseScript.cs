/*
 * Handles the horse's collisions, pickups and revival. Trigger hits with hurdles or zombies set
 * Die unless speedup or the player's relaxation is active. Pickups play a clip and set flags, or
 * add to the saved key count. Each frame, being airborne raises the box collider for a delay that
 * depends on speed. Landing on tile-tagged objects marks the player grounded again. When both Die
 * and ScoreGame.SaveMe are set, hurdles and zombies near the archer are disabled and the player
 * returns to the position stored at death.
 */
using UnityEngine;
using System.Collections;

public class HorseScript : MonoBehaviour
{

		public bool Die;
		private player playerScript;
		private BoxCollider boxCollider;
		public Collider[] neighbourcol;
		public GameObject archer;
		public bool speedup;
		public bool Headstart;
		public bool magnet;
		bool magnettimer;
		int magnetpickups;
		ScoreGame scoreGame;
		public Vector3 SpinSceneposition;

		AudioSource HorseRunningSound;
		AudioSource PlayerDeathSound;
		public AudioClip SpeedSound;
		public AudioClip magnetsound;
		public AudioClip Multipliersound;

	void Start ()
	{
				Die = false;
		        HorseRunningSound = GameObject.FindGameObjectWithTag("AudioHorseRunning").GetComponent<AudioSource>();
		        PlayerDeathSound = GameObject.FindGameObjectWithTag("AudioPlayerDeath").GetComponent<AudioSource>();
				boxCollider = gameObject.collider as BoxCollider;
				playerScript = GameObject.Find ("spinScene").GetComponent<player> ();
				scoreGame = GameObject.Find ("General Script").GetComponent<ScoreGame> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
				// While airborne the collider centre sits at 3.8. A new coroutine starts on each
				// airborne frame and puts it back to 1.6 after 0.8 s above speed 30, or 1.2 s
				// otherwise.
				if (!playerScript.grounded) {
			            HorseRunningSound.Stop();
						boxCollider.center = new Vector3 (0, 3.8f, 0);
						if (playerScript.speed > 30)
								StartCoroutine (colliderWait (.8f));
						else
								StartCoroutine (colliderWait (1.2f));
				} 
				// Headstart forces speedup on every frame, which keeps the hurdle and zombie
				// checks in OnTriggerEnter switched off.
				if (Headstart == true)
						speedup = true;


				// magnettimer is set by a Magnet pickup and cleared at once inside WaitMagnet, so
				// each pickup starts one timer.
				if (magnettimer == true)
						StartCoroutine (WaitMagnet (10f));
		

				if (Die && scoreGame.SaveMe == true) {
						// Only objects tagged Hurdle or Zombie within a radius of 40 around the
						// archer are deactivated.
						neighbourcol = Physics.OverlapSphere (archer.transform.position, 40f);
						for(int i=0; i < neighbourcol.Length;i++){
						if (neighbourcol [i].tag == "Hurdle")
							neighbourcol [i].gameObject.SetActive (false);
						else if (neighbourcol[i].tag == "Zombie")
							neighbourcol [i].gameObject.SetActive (false);
						}
						// SpinSceneposition was recorded in OnTriggerEnter at the fatal hit.
						playerScript.transform.position = SpinSceneposition;
						playerScript.ArcherDie = false;
						playerScript.enableHorse = false;
						Die = false;
						scoreGame.SaveMe = false;
				}
				if(Die)
					HorseRunningSound.Stop();



		}
	IEnumerator colliderWait(float wait)
		{
				yield return new WaitForSeconds (wait);
				boxCollider.center = new Vector3 (0, 1.6f, 0);
		}
		IEnumerator WaitMagnet (float wait)
		{
			
				// magnettimer is cleared at once, so each pickup starts one 10-second timer; only
				// the latest pickup's timer turns magnet off.
				magnettimer = false;					
				// Example: pickups five seconds apart make the counter 1, then 2. The first timer
				// sees 2 ≠ 1 and leaves magnet on. The second clears it 10 s after the later
				// pickup.
				int pickup = ++magnetpickups;
				yield return new WaitForSeconds (wait);
				if (pickup == magnetpickups)
						magnet = false;
		}


		

		void OnCollisionEnter (Collision col)
		{
				// Only these three tile tags count as ground.
				if (col.gameObject.tag == "StraightTile" || col.gameObject.tag=="CrossRoad" || col.gameObject.tag=="CorridorPiece") {
		            if(!HorseRunningSound.isPlaying)
	                   HorseRunningSound.Play();
					playerScript.grounded = true;
			    }
		}
	void OnTriggerEnter (Collider coll)
		{


				if (!speedup && !playerScript.speedupRelaxation) {
						if (coll.gameObject.tag == "Hurdle") {
								// The death sound and the stored position happen only on the first
								// hurdle hit, so later hurdles keep the original position.
								if (!Die) {
					                     PlayerDeathSound.Play();
										 SpinSceneposition = playerScript.transform.position;
								}
								Die = true;
								archer.transform.parent = null;
								archer.animation ["die2"].wrapMode = WrapMode.ClampForever;
								archer.animation.Play ("die2");
						}
						// A zombie hit stores the position each time, with no sound or animation.
						if (coll.gameObject.tag == "Zombie") {
								SpinSceneposition = playerScript.transform.position;
								Die = true;
				            }
				}
				// Pickups below apply whatever the speedup state.
				if (coll.gameObject.tag == "Magnet") {
						audio.PlayOneShot (magnetsound);
						magnettimer = true;	
						magnet = true;
						Destroy (coll.gameObject);								
				}
				if (coll.gameObject.tag == "SaveMe") {
						audio.PlayOneShot (magnetsound);
						// GetInt returns 0 for a missing key, so the first pickup stores 1.
						PlayerPrefs.SetInt("keys",PlayerPrefs.GetInt("keys")+1);
						Destroy (coll.gameObject);					
				}

				if (coll.gameObject.tag == "Speedup") {
						audio.PlayOneShot (SpeedSound);
						speedup = true;
						Destroy (coll.gameObject);
				
				}
				if (coll.gameObject.tag == "Multiplier") {
						audio.PlayOneShot (Multipliersound);
						scoreGame.multiplier2 = true;
						Destroy (coll.gameObject);
				
				}
	    }

}
