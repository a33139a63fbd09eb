/*
 * Runs one zombie enemy. Initialise picks a behaviour from the difficulty and starts the emergence
 * coroutine, which sets ready when it ends. Update then either wanders to random points around the
 * spawn or chases the player and starts an attack that ends the game. ApplyDamage spawns blood,
 * plays a hit reaction for the part that was struck, hides shot-off parts and lowers hp. A missing
 * leg switches the zombie to crawling, and it stops moving if both arms are also gone. The ready,
 * gettingHit and isDead flags gate Update, so movement waits for the intro and pauses during hit
 * reactions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieStatus : MonoBehaviour {

		// Reskinnable
		[Header("RESKINNABLE")]
		public int hp = 100;
		[SerializeField]
		[Header("IGNORE")]
		private ZOMBIE_BEHAVIOUR behaviour;
		private Vector3 moveCenter;
		private float moveRadius;
		public float DifficultySpeedDivisor = 3.33f;
		public float Speed = 5f;
		public GameObject[] deadbody;
		private Vector3 velositydamage;
		private bool isCrawling = false;
		public delegate void Die();
		public event Die onDie;
		private bool ready = false;
		private bool hasAttacked = false;
		
		[SerializeField]
		private float timeThinkMin = 0.3f;
		[SerializeField]
		private float timeThinkMax = 2f;
		private bool gettingHit = false;
		private bool isDead = false;
		
		[SerializeField]
		private Animation animation;
		[SerializeField]
		private string firstClip, secondClip;
		[SerializeField]
		private string[] idleClip;
		[SerializeField]
		private string walkingClip, crawlingClip, dieClip, dieClipCrawl;
		[SerializeField]
		private GameObject groundAppearFX, bloodPrefab; 
		private string atkAnimation, hitAnimation;


		/// <summary>
		/// Starts with the four limbs. HEAD is never added, so removing it changes nothing.
		/// </summary>
		private List<ZOMBIE_PART> limbsIntact;

		private int difficulty;

		private Quaternion targetRotation;
		private Vector3 targetPosition;

		private float timethink;
		private float distLeft;
		private Transform player;
		private AS_ActionCamera actioncam;
		private AS_RagdollReplace ragdollReplace;

		public void Initialise(int difficulty, float radius) {
			this.difficulty = difficulty;
			this.limbsIntact = new List<ZOMBIE_PART>();
			limbsIntact.Add(ZOMBIE_PART.L_ARM);
			limbsIntact.Add(ZOMBIE_PART.R_ARM);
			limbsIntact.Add(ZOMBIE_PART.L_LEG);
			limbsIntact.Add(ZOMBIE_PART.R_LEG);
			player = GameObject.FindGameObjectWithTag("Player").transform;
			moveCenter = this.transform.position;
			moveRadius = radius;
			StartCoroutine(PlayFirstAnimation());
			animation.Play(firstClip);
			
			// Difficulty 1 or lower never moves. Otherwise Random.Range(0, 10) gives 0 to 9, so
			// values 0 to 7 (80%) wander and 8 or 9 (20%) chase.
			if (difficulty <= 1) {
				behaviour = ZOMBIE_BEHAVIOUR.STATIONARY;
			}
			else {
				int rand = Random.Range(0, 10);
				if (rand < 8) {
					behaviour = ZOMBIE_BEHAVIOUR.AIMLESS;
				}
				else {
					behaviour = ZOMBIE_BEHAVIOUR.AGGRESSIVE;
				}

				// Dividing an int by a float gives float division. For example, difficulty 5 gives
				// Speed 5 / 3.33 ≈ 1.50 and clip speed 0.6 + 5 × 0.05 = 0.85.
				Speed = difficulty / DifficultySpeedDivisor;
				animation[walkingClip].normalizedSpeed = 0.6f + (difficulty * 0.05f); 
				animation[crawlingClip].normalizedSpeed = 0.6f + (difficulty * 0.05f); 
			}
		}

		IEnumerator PlayFirstAnimation() {
			animation[firstClip].wrapMode = WrapMode.ClampForever;
			// ClampForever lets normalizedTime keep rising past 1, so the 1.2 exit can be reached.
			// Until then, a dirt effect spawns every 0.2 seconds.
			while(animation[firstClip].normalizedTime < 1.2f) {
				GameObject dirtGO = CFX_SpawnSystem.GetNextObject(groundAppearFX, true);
				// Places each puff at the first child's position, jittered up to half a unit in x
				// and z.
				dirtGO.transform.position = this.transform.GetChild(0).transform.position  + new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f));
				yield return new WaitForSeconds(0.2f);
			}

			animation.CrossFade(secondClip);
			animation[secondClip].wrapMode = WrapMode.ClampForever;
			while(animation[secondClip].normalizedTime < 1f) {
				yield return null;
			}

			if (behaviour == ZOMBIE_BEHAVIOUR.STATIONARY) {
				animation.CrossFade(idleClip[Random.Range(0, idleClip.Length)]);
			}
			else {
				animation.CrossFade(walkingClip);
			}	

			// Update does nothing until both intro clips have finished.
			ready = true;
		}

		void Update() {
			
			if (ready && !gettingHit && !isDead) {
				if (behaviour == ZOMBIE_BEHAVIOUR.AIMLESS) {
					// When the timer runs out, a new target is picked inside a square of side 2 ×
					// moveRadius centred on the spawn point. Its y is flattened to the zombie's
					// height so LookRotation stays level.
					if (timethink <= 0f) {
						targetPosition = new Vector3(moveCenter.x + Random.Range(-moveRadius, moveRadius), moveCenter.y, moveCenter.z + Random.Range(-moveRadius, moveRadius));
						timethink = Random.Range(timeThinkMin, timeThinkMax);
						targetPosition.y = this.transform.position.y;
						targetRotation = Quaternion.LookRotation(targetPosition - this.transform.position);

						distLeft = Vector3.Distance(targetPosition, this.transform.position);
					}
					else {
						timethink -= Time.deltaTime;
					}

					
					// The turn fraction per frame is Speed × deltaTime / 2. For example, Speed 1.5
					// at 60 fps turns 0.0125 of the way each frame.
					this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Speed * Time.deltaTime/2f);
					this.transform.Translate(Vector3.forward * Speed * Time.deltaTime);
					// distLeft counts down the distance travelled. Once it goes below zero,
					// timethink becomes -1, so the next frame picks a new target before the timer
					// would have expired.
					distLeft -= Speed * Time.deltaTime;

					if (distLeft < 0) {
						timethink = -1f;
					}
					

				}
				else if (behaviour == ZOMBIE_BEHAVIOUR.AGGRESSIVE) {
					// Chases while farther than 2 units. Inside that range the attack starts only
					// once, guarded by hasAttacked.
					if (Vector3.Distance(this.transform.position, player.position) > 2f) {
						targetPosition = player.position;
						targetPosition.y = this.transform.position.y;
						targetRotation = Quaternion.LookRotation(targetPosition - this.transform.position);

						this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Speed * Time.deltaTime/2f);
						this.transform.Translate(Vector3.forward * Speed * Time.deltaTime);
					}
					else {
						if (!hasAttacked) {
							if (isCrawling) {
								atkAnimation = "dragging_torso_attack_1-24";
							}
							else {
								atkAnimation = "standing_attack_1-30";
							}
							StartCoroutine("PlayAttackAnimation");
							hasAttacked = true;
						}


						// Keeps turning toward the last rotation it aimed for while the attack
						// plays.
						this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Speed * Time.deltaTime/2f);	
					}
				}
			}
		}

		public void ApplyDamage(int damage, Vector3 velosity, ZombiePart zombiePart, RaycastHit hit) {
			if (isDead) {
				return;
			}
			
			// A collider without a ZombiePart counts as a body hit.
			ZOMBIE_PART partHit = zombiePart != null ? zombiePart.getPartHit() : ZOMBIE_PART.BODY;
			Debug.Log("Damage" + partHit);	
			
			// Blood appears at the raycast hit point for every hit, whatever the part.
			GameObject bloodFX = CFX_SpawnSystem.GetNextObject(bloodPrefab, true);
			bloodFX.transform.position = hit.point;
			
			switch (partHit) {
				
				case ZOMBIE_PART.BODY:
					hitAnimation = "guthit_stumble_1-30";
					break;
				case ZOMBIE_PART.L_ARM:
					hitAnimation = "leftside_hit_1-24";
					// zombiePart is non-null here, because a null part always maps to BODY.
					zombiePart.HideBodyPart();
					limbsIntact.Remove(partHit);
					break;
				case ZOMBIE_PART.R_ARM:
					hitAnimation = "rightside_hit_1-24";
					zombiePart.HideBodyPart();
					limbsIntact.Remove(partHit);
					break;
				case ZOMBIE_PART.L_LEG:
				case ZOMBIE_PART.R_LEG:
					hitAnimation = "standing_to_leg_blownoff_fall_to_crawl_1-24";
					zombiePart.HideBodyPart();
					limbsIntact.Remove(partHit);
					break;
				case ZOMBIE_PART.HEAD:
					hitAnimation = "headhit_stumble_1-24";
					zombiePart.HideBodyPart();
					limbsIntact.Remove(partHit);
					// A headshot forces damage high enough to take any remaining hp to zero.
					damage = 999999;
					GameController.Instance.ShowHeadShot();
					
					break;
				
			}
			// Stopping first means a new hit restarts the reaction instead of running two at once.
			// Both calls use the string form, which StopCoroutine needs.
			this.StopCoroutine("PlayHitAnimation");
			this.StartCoroutine("PlayHitAnimation");
			
			// A zombie at zero hp still reacts to hits but takes no more damage, so Dead and onDie
			// are not reached again from here.
			if (hp <= 0) {
				return;
			}

			hp -= damage;
			this.velositydamage = velosity;

			if (hp <= 0) {
				Dead(Random.Range(0, deadbody.Length));
				onDie();

			}
		}

		IEnumerator PlayAttackAnimation() {
			animation[atkAnimation].wrapMode = WrapMode.ClampForever;
			animation.CrossFade(atkAnimation);
			// The attack lands halfway through the clip, followed by blood, a sound and game over.
			while(animation[atkAnimation].normalizedTime < 0.5f) {
				yield return null;
			}
			
			GameController.Instance.SplatterBlood();
			SoundManager.Instance.PlaySound("Blood Hit 1", 1f);

			GameController.Instance.GameOver(true, false, true, false);

		}

		IEnumerator PlayHitAnimation() {
			// gettingHit pauses all movement in Update until this coroutine ends.
			gettingHit = true;
			// Crawling zombies skip the hit clip and go straight to the limb check.
			if (!isCrawling) {
				animation[hitAnimation].wrapMode = WrapMode.ClampForever;
				animation.CrossFade(hitAnimation);
				while(animation[hitAnimation].normalizedTime < 0.9f) {
					yield return null;
				}
			}
 
			// With both legs intact, it resumes idling or walking.
			if (limbsIntact.Contains(ZOMBIE_PART.L_LEG) && limbsIntact.Contains(ZOMBIE_PART.R_LEG)) {
				if (behaviour == ZOMBIE_BEHAVIOUR.STATIONARY) {
					animation.CrossFade(idleClip[Random.Range(0, idleClip.Length)]);
				}
				else {
					animation.CrossFade(walkingClip);
				}	 
			}
			else {
				// Missing a leg and both arms leaves it unable to move, so it becomes stationary
				// with zero speed.
				if (!limbsIntact.Contains(ZOMBIE_PART.L_ARM) && !limbsIntact.Contains(ZOMBIE_PART.R_ARM)) {
					this.behaviour = ZOMBIE_BEHAVIOUR.STATIONARY;
					this.Speed = 0f;
				}
				animation.CrossFade(crawlingClip);
				// The isCrawling guard divides speed only once, however many hits follow. For
				// example, 1.5 becomes 0.15.
				if (!isCrawling) {
					isCrawling = true;
					Speed /= 10;
				}
			}

			gettingHit = false;

		}

		public void Dead(int index) {
			if (isCrawling) {
				animation.CrossFade(dieClipCrawl);
			}
			else {
				animation.CrossFade(dieClip);
			}
			// isDead stops Update and makes later ApplyDamage calls return immediately.
			isDead = true;
		}

		public void CopyTransformsRecurse(Transform src, GameObject dst)
		{
	    // Copies world-space position and rotation from the source hierarchy onto the destination.
	    dst.transform.position = src.position;
	    dst.transform.rotation = src.rotation;
			// Change Ragdoll's lookatobject
			if(	actioncam && actioncam.ObjectLookAtRoot == this.gameObject &&
				ragdollReplace != null )
			{
				// Points the action camera at the ragdoll and pushes it with the last hit's
				// velocity as an impulse.
				actioncam.ObjectLookAt = ragdollReplace.LootAtObject.gameObject;

				if(ragdollReplace.rigidbody)
					ragdollReplace.rigidbody.AddForce(velositydamage, ForceMode.Impulse);
			}
	    foreach(Transform child in dst.transform)
	    {
	        // Find searches only direct children by name. Destination children with no matching
	        // source keep their transforms.
	        Transform curSrc = src.Find(child.name);
	        if (curSrc)
	        {
	            CopyTransformsRecurse(curSrc, child.gameObject);
	        }
	    }
		}
	
}
