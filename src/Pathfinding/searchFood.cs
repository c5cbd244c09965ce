/*
 * Drives an AI player through the A* pathfinding agent found on this object or a parent. Start
 * schedules updateMovement every 0.1 s and a nearby-player cleanup every 1 s after 5 s. The
 * trigger callbacks fill the lists of nearby food, monsters and players and set the flags that
 * updateMovement reads in priority order: flee a monster, wander the final-fight circle, or chase
 * food. Both non-fleeing branches also shoot at nearby players once the shot timer runs out.
 * Update ticks the timers and may start a 2 s speed boost, and evolution swaps the parent's sprite
 * and reshapes its collider to match.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using UnityEngine.UI;

namespace Pathfinding
{
	
	public class searchFood : MonoBehaviour
	{
		public float speed = 6f;
		public Transform newestTarget;
		/// <summary>
		/// Instance is an instance field, not a static one, so each AI only points at itself after
		/// Awake.
		/// </summary>
		public searchFood Instance;
		/// <summary>
		/// This must resolve in Awake, because Update writes maxSpeed to it every frame and
		/// updateMovement reads and sets its destination.
		/// </summary>
		public IAstarAI ai;
		public float bulletSpeed;
		public float timeBtwShots;
		public float initTimeBtwShots = 1.5f;
		/// <summary>
		/// This counts the monsters currently inside the trigger. resetAIpath flees straight away
		/// from the monster only when this is exactly 1.
		/// </summary>
		private int monsterAround;
		/// <summary>
		/// An entry can compare equal to null once its food object is destroyed. The random picks
		/// in updateMovement and resetTarget remove such an entry when they land on it.
		/// </summary>
		public List<Transform> foodObjs = new List<Transform>();
		public List<Transform> monsterAroundTrans = new List<Transform>();
		public List<Transform> playerAroundTrans = new List<Transform>();
		/// <summary>
		/// These bounds limit random destinations, and resetAIpath uses them to reject flee points
		/// off the map.
		/// </summary>
		private float Xmin = -29.25f;
		private float Xmax = 126.34f;
		private float Ymin = -20.8f;
		private float Ymax = 63.76f;
		private bool runningAwayFromMonster;
		private bool attackOtherPlayer;
		private bool findFood;

		public bool stopAllAction;
		public bool finalFightTime;

		public GameObject projectile;
		public Vector3 monsterPos;
		public GameObject monsterObj;
		public Vector3 targetPosion;

		public List<Sprite> sprites = new List<Sprite>();
		public int evoCount_;
		public Text aiNameText;
		/// <summary>
		/// evoCount_ divided by this gives the sprite index; for example, 100 / 32 = 3.
		/// </summary>
		private int evoFoodUpgradeCount = 32;


		private float timeBtwSpeedUp;
		/// <summary>
		/// This is the cooldown between speed boosts. SpeedUp reloads timeBtwSpeedUp from it only
		/// when a boost actually starts.
		/// </summary>
		public float initTimeBtwSpeedUp;
		/// <summary>
		/// SingleEchoEffectForAI reads this flag to spawn trail copies while a boost lasts.
		/// </summary>
		public bool shoudShowTrail;
		public bool speedup;

		private void Awake()
		{
			Instance = this;
			ai = this.GetComponentInParent<IAstarAI>();
			timeBtwShots = initTimeBtwShots;
			timeBtwSpeedUp = initTimeBtwSpeedUp;
			bulletSpeed = 8.5f;
			evoCount_ = 0;
		}

		void Start()
		{
			setColliderArg();
			InvokeRepeating("checkPlayersAroundIFAlive", 5, 1);
			InvokeRepeating("updateMovement", 1f, 0.1f);
		}
		public void resetSpeed()
		{
			speed = 6;
			shoudShowTrail = false;
			speedup = false;
		}
		/// <summary>
		/// Called every frame from Update. Once the cooldown reaches zero, each frame has a 1 in 2
		/// chance, because the integer Random.Range(0, 2) returns 0 or 1. On a hit it sets speed to
		/// 10, and resetSpeed restores 6 after 2 s.
		/// </summary>
		public void SpeedUp()
		{
			if (timeBtwSpeedUp > 0)
			{
				return;
			}
			else
			{
				int rd = Random.Range(0, 2);
				if (rd != 1)
				{
					return;
				}
				else
				{
					if (!speedup)
					{
						speedup = true;
						shoudShowTrail = true;
						speed = 10;
						Invoke("resetSpeed", 2f);
						timeBtwSpeedUp = initTimeBtwSpeedUp;
					}
				}
			}
		}
		/// <summary>
		/// Pushing speed into ai.maxSpeed every frame is what makes changes from SpeedUp and
		/// resetSpeed take effect on the agent.
		/// </summary>
		void Update()
		{
			timeBtwShots -= Time.deltaTime;
			timeBtwSpeedUp -= Time.deltaTime;
			SpeedUp();
			ai.maxSpeed = speed;
		}

		/// <summary>
		/// Runs every 0.1 s through InvokeRepeating. The branches are exclusive, so while fleeing
		/// the AI neither shoots nor chases food.
		/// </summary>
		public void updateMovement()
		{
			// The static final-fight flag is copied on every tick, so a change in singleMapManager
			// applies within 0.1 s.
			finalFightTime = singleMapManager.finalFightTime;
			if (this.stopAllAction)
			{
				return;
			}
			if (runningAwayFromMonster)
			{
				// Once the AI is within 1 unit of its flee point, it picks a new one away from the
				// current monsterObj.
				var dist = Vector2.Distance(transform.position, ai.destination);
				if (dist <= 1.0f)
				{
					resetAIpath(monsterObj.transform.position);
				}
			}
			else if (finalFightTime)
			{
				var dist = Vector2.Distance(transform.position, ai.destination);
				if (dist <= 1.0f)
				{
					// Each time it arrives, it picks a new random point within 22.5 units of the
					// fixed centre.
					ai.destination = resetDestInsideCircle(new Vector2(53.26f, 29.82f));
				}
				if (attackOtherPlayer)
				{
					if (playerAroundTrans.Count != 0)
					{
						if (timeBtwShots <= 0)
						{
							// For example, evoCount_ 480 gives 15, which is clamped to 14, the
							// highest index used in sprites.
							int spriteIndex = (evoCount_ / evoFoodUpgradeCount);
							if (spriteIndex > 14)
							{
								spriteIndex = 14;
							}
							// The bullet spawns at the parent's position and is given this AI's
							// instance id, name text, the parent's bullet damage and bulletSpeed.
							GameObject bullet = Instantiate(projectile, transform.parent.position, Quaternion.identity);
							bullet.transform.GetComponent<SpriteRenderer>().sprite = sprites[spriteIndex];
							bullet.transform.GetComponent<AIProjectile>().scaleLevel = getBulletScale(spriteIndex);
							bullet.transform.GetComponent<AIProjectile>().shootingEnemyAI = true;
							Vector3 aimed = playerAroundTrans[Random.Range(0, playerAroundTrans.Count)].position;
							// The aim point is a random nearby player, offset by up to 1.5 units
							// on each axis.
							bullet.transform.GetComponent<AIProjectile>().enemyAIPos = new Vector3(aimed.x + Random.Range(-1.5f, 1.5f), aimed.y + Random.Range(-1.5f, 1.5f), 0);
							bullet.transform.GetComponent<AIProjectile>().MasterID = transform.parent.gameObject.GetInstanceID();
							bullet.transform.GetComponent<AIProjectile>().MasterName = aiNameText.text;
							bullet.transform.GetComponent<AIProjectile>().bulletDamage = transform.parent.GetComponent<AIColliderController>().bulletDamage;
							bullet.transform.GetComponent<AIProjectile>().speed = bulletSpeed;
							// With initTimeBtwShots at 1.5, the next shot comes 1.3 to 2.3 s
							// later.
							timeBtwShots = initTimeBtwShots + Random.Range(-0.2f, 0.8f);
						}
						else
						{
							timeBtwShots -= Time.deltaTime;
						}
					}
				}
			}
			else
			{
				if (attackOtherPlayer)
				{
					if (playerAroundTrans.Count != 0)
					{
						if (timeBtwShots <= 0)
						{
							int spriteIndex = (evoCount_ / evoFoodUpgradeCount);
							if (spriteIndex > 14)
							{
								spriteIndex = 14;
							}
							GameObject bullet = Instantiate(projectile, transform.parent.position, Quaternion.identity);
							bullet.transform.GetComponent<SpriteRenderer>().sprite = sprites[spriteIndex];
							bullet.transform.GetComponent<AIProjectile>().scaleLevel = getBulletScale(spriteIndex);
							bullet.transform.GetComponent<AIProjectile>().shootingEnemyAI = true;
							Vector3 aimed = playerAroundTrans[Random.Range(0, playerAroundTrans.Count)].position;
							bullet.transform.GetComponent<AIProjectile>().enemyAIPos = new Vector3(aimed.x + Random.Range(-1.5f, 1.5f), aimed.y + Random.Range(-1.5f, 1.5f), 0);
							bullet.transform.GetComponent<AIProjectile>().MasterID = transform.parent.gameObject.GetInstanceID();
							bullet.transform.GetComponent<AIProjectile>().MasterName = aiNameText.text;
							bullet.transform.GetComponent<AIProjectile>().bulletDamage = transform.parent.GetComponent<AIColliderController>().bulletDamage;
							bullet.transform.GetComponent<AIProjectile>().speed = bulletSpeed;
							timeBtwShots = initTimeBtwShots + Random.Range(-0.2f, 0.8f);
						}
						else
						{
							timeBtwShots -= Time.deltaTime;
						}
					}
				}

				// Within 1 unit of the destination, it picks a new target. Farther than 12 units
				// away, it switches to a random known food if there is one, so that a distant goal
				// gives way to nearby food.
				var dist = Vector2.Distance(transform.position, ai.destination);
				if (dist <= 1.0f)
				{
					resetTarget();
				}
				else if (Vector2.Distance(transform.position, ai.destination) > 12)
				{
					if (foodObjs.Count > 0)
					{
						var rdFood = foodObjs[Random.Range(0, foodObjs.Count)];
						if (rdFood != null)
						{
							ai.destination = rdFood.position;
						}
						else
						{
							foodObjs.Remove(rdFood);
							float x = Random.Range(Xmin, Xmax);
							float y = Random.Range(Ymin, Ymax);
							this.targetPosion = new Vector3(x, y, 0);
							ai.destination = this.targetPosion;
						}
					}
				}
			}
			
		}
		Vector2 resetDestInsideCircle(Vector2 origin)
		{
			// insideUnitCircle scaled by 22.5 gives an offset of length 0 to 22.5 in any
			// direction.
			Vector2 rdVec = Random.insideUnitCircle * 22.5f;
			return new Vector2(origin.x + rdVec.x, origin.y + rdVec.y);
		}
		
		/// <summary>
		/// Players are first copied to tmpList, because removing from playerAroundTrans while
		/// iterating over it with foreach would throw. A player is dropped when it is inactive in
		/// the hierarchy or more than 20 units away.
		/// </summary>
		private void checkPlayersAroundIFAlive()
		{
			if (playerAroundTrans.Count == 0)
			{
				return;
			}
			List<Transform> tmpList = new List<Transform>();
			foreach (var item in playerAroundTrans)
			{
				tmpList.Add(item);
			}
			foreach (var item in tmpList)
			{
				if (!item.gameObject.activeInHierarchy)
				{
					playerAroundTrans.Remove(item);
				}
				if (Vector2.Distance(item.position, transform.position) > 20)
				{
					playerAroundTrans.Remove(item);
				}
			}
		}

		/// <summary>
		/// Heads for a random known food. If the pick is a destroyed entry, or no food is known, it
		/// heads for a random point inside the map bounds.
		/// </summary>
		public void resetTarget()
		{
			if (foodObjs.Count > 0)
			{
				var rdFood = foodObjs[Random.Range(0, foodObjs.Count)];
				if (rdFood != null)
				{
					ai.destination = rdFood.position;
				}
				else
				{
					foodObjs.Remove(rdFood);
					float x = Random.Range(Xmin, Xmax);
					float y = Random.Range(Ymin, Ymax);
					this.targetPosion = new Vector3(x, y, 0);
					ai.destination = this.targetPosion;
				}
			}
			else
			{
				float x = Random.Range(Xmin, Xmax);
				float y = Random.Range(Ymin, Ymax);
				this.targetPosion = new Vector3(x, y, 0);
				ai.destination = this.targetPosion;
			}
		}

		private void rescan()
		{
			AstarPath.active.Scan();
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Only these five food tags count as food, and OnTriggerExit2D checks the same five to
			// remove an entry.
			if (collision.transform.tag == "food" || collision.transform.tag == "singleHurtFood" || collision.transform.tag == "singleTimeFood" || collision.transform.tag == "singleSpeedFood" || collision.transform.tag == "evo")
			{
				foodObjs.Add(collision.gameObject.transform);
			}
			else if (collision.transform.tag == "DynamicMonster")
			{
				runningAwayFromMonster = true;
				monsterAround = monsterAround + 1;
				monsterObj = collision.gameObject;
				monsterAroundTrans.Add(collision.transform);
				// The AI starts fleeing at once instead of waiting for the next updateMovement
				// tick.
				resetAIpath(collision.transform.position);
			}
			else
			{
				if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "singlePlayer")
				{
					// The trigger also touches this AI's own parent body, which would otherwise be
					// added as a target.
					if (collision.transform.gameObject.GetInstanceID() == transform.parent.gameObject.GetInstanceID())
					{
						return;
					}
					else
					{
						attackOtherPlayer = true;
						playerAroundTrans.Add(collision.transform);
					}
				}
			}
		}

		/// <summary>
		/// With exactly one monster, the monster's position is mirrored through the AI. For
		/// example, AI (10,10) and monster (12,13) give dir (2,3) and destination (8,7). With more
		/// monsters, a random in-bounds point is used instead.
		/// </summary>
		private void resetAIpath(Vector3 monsterPos)
		{
			float x;
			float y;
			if (monsterAround == 1)
			{
				Vector3 dirVec = monsterPos - transform.position;
				x = transform.position.x - dirVec.x;
				y = transform.position.y - dirVec.y;
			}
			else
			{
				x = Random.Range(Xmin, Xmax);
				y = Random.Range(Ymin, Ymax);
			}
			// A mirrored point outside the bounds is replaced by the fixed point (50,30).
			if (x < Xmin || x > Xmax || y < Ymin || y > Ymax)
			{
				ai.destination = new Vector3(50, 30, 0);
			}
			else
			{
				ai.destination = new Vector3(x, y, 0);
			}
		}
		private void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.transform.tag == "food" || collision.transform.tag == "singleHurtFood" || collision.transform.tag == "singleTimeFood" || collision.transform.tag == "singleSpeedFood" || collision.transform.tag == "evo")
			{
				foodObjs.Remove(collision.gameObject.transform);
			}
			else if (collision.transform.tag == "DynamicMonster")
			{
				monsterAround = monsterAround - 1;
				monsterAroundTrans.Remove(collision.transform);
				if (monsterAround == 0)
				{
					runningAwayFromMonster = false;
				}
				else
				{
					// While other monsters are still near, fleeing continues away from the most
					// recently added one.
					monsterObj = monsterAroundTrans[monsterAroundTrans.Count - 1].gameObject;
				}
			}
			else
			{
				if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "singlePlayer")
				{
					playerAroundTrans.Remove(collision.transform);
					if (playerAroundTrans.Count == 0)
					{
						// Shooting stops only when the last tracked player has left the trigger.
						attackOtherPlayer = false;
					}
				}
			}
		}

		/// <summary>
		/// The scale grows linearly below level 12; for example, level 4 gives 0.8 + 4 × 0.075 =
		/// 1.1. From level 12 on it is fixed at 1.8.
		/// </summary>
		public float getBulletScale(int level)
		{
			if (level >= 12)
			{
				return 1.8f;
			}
			else
			{
				return 0.8f + level * 0.075f;
			}
		}

		/// <summary>
		/// Index 0 is never applied here, and indices above 14 are ignored. For example, evoCount
		/// 64 gives index 2. setColliderArg runs only when the sprite actually changes.
		/// </summary>
		public void evolution(int evoCount)
		{
			this.evoCount_ = evoCount;
			int spriteIndex = (evoCount / evoFoodUpgradeCount);
			if (spriteIndex != 0 && spriteIndex <= 14 && transform.parent.GetComponent<SpriteRenderer>().sprite != sprites[spriteIndex])
			{
				transform.parent.GetComponent<SpriteRenderer>().sprite = sprites[spriteIndex];
				setColliderArg();
			}
		}

		public void setColliderArg()
		{
			// Only sprites[0] uses a box collider. The sprites[1] branch replaces the box with a
			// circle, and the branches after it look up that CircleCollider2D.
			if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0])
			{
				BoxCollider2D tmpCollider = transform.parent.GetComponent<BoxCollider2D>();
				tmpCollider.size = new Vector2(1.2f, 1.2f);
				tmpCollider.offset = new Vector2(0.04f, -0.12f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[1])
			{
				Destroy(transform.parent.gameObject.GetComponent<BoxCollider2D>());
				transform.parent.gameObject.AddComponent<CircleCollider2D>();
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.76f;
				tmpCollider.offset = new Vector2(-0.02f, 0.0f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[2])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(-0.02f, -0.32f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[3])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(-0.02f, -0.2f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[4])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.75f;
				tmpCollider.offset = new Vector2(0.02f, -0.32f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[5])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.75f;
				tmpCollider.offset = new Vector2(-0.02f, -0.25f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[6])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.9f;
				tmpCollider.offset = new Vector2(0.0f, -0.37f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[7])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.79f;
				tmpCollider.offset = new Vector2(0.0f, -0.42f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[8])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(0.0f, -0.35f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(0.05f, -0.35f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9] || transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[10])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(0.05f, -0.35f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[11])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1f;
				tmpCollider.offset = new Vector2(-0.01f, -0.65f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[12])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.85f;
				tmpCollider.offset = new Vector2(-0.01f, -0.36f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[13])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 0.77f;
				tmpCollider.offset = new Vector2(-0.01f, -0.33f);
			}
			else if (transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite == sprites[14])
			{
				CircleCollider2D tmpCollider = transform.parent.GetComponent<CircleCollider2D>();
				tmpCollider.radius = 1.14f;
				tmpCollider.offset = new Vector2(-0.01f, -0.49f);
			}
		}
	}
}
