/*
 * Drives an enemy that wanders between random points inside a box and, once a tagged player enters
 * its trigger, follows and shoots at that player. Trigger events keep the list of players in range
 * and set the chase target. Update either patrols toward position or, while chasing, closes in and
 * fires on a timer, moving the parent transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class PATROLAISYSTEM : MonoBehaviour
{
    public float speed;
    private float waitTime;
    public float startWaitTime;
    public Vector3 position;
    public float minX, maxX, minY, maxY;

    /// <summary>
    /// Players currently inside the trigger; the chase target is drawn from here.
    /// </summary>
    private List<Transform> players = new List<Transform>();

    public float stoppingDistance;
    public float retreatDistance;

    public Transform player;

    private bool chasingPlayer;
    private GameObject chasingObj;

    public GameObject projectile;
    public float timeBtwShots;

    private void Awake()
    {
        // The first shot comes after 1.5 seconds of chasing, the same as the interval between
        // shots.
        timeBtwShots = 1.5f;
        waitTime = 0.1f;
        chasingPlayer = false;
         position = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));

    }
    void Update()
    {
        // If we are not currently chasing a player, keep on chilling
        if (!chasingPlayer)
        {
            transform.parent.position = Vector2.MoveTowards(transform.position, position, speed * Time.deltaTime);

            // Within 0.2 units the point counts as reached; the enemy waits waitTime seconds, then
            // picks a new point and a speed from 7 to 10, since Random.Range(1,5) on integers
            // returns 1 to 4.
            if (Vector2.Distance(transform.position, position) < 0.2f)
            {
                if (waitTime <= 0)
                {
                    position = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));
                    speed = 6 + Random.Range(1,5);
                    waitTime = startWaitTime;
                }
                else
                {
                    waitTime -= Time.deltaTime;
                }
            }
        }
        // We need to chase the chosen player
        else
        {
            // A chased player that is destroyed or dead ends the chase.
            if (chasingObj == null || !chasingObj.activeInHierarchy)
            {
                chasingPlayer = false;
                return;
            }
            float distance = Vector2.Distance(transform.position, chasingObj.transform.position);
            // Beyond 15 units the chase ends; between 5 and 15 the enemy moves closer at speed 4,
            // and inside 5 it stays put but keeps firing.
            if (distance < 15){
                if (chasingPlayer)
                {
                    if (distance > 5)
                    {
                        speed = 4;
                        transform.parent.position = Vector2.MoveTowards(transform.position, chasingObj.transform.position, speed * Time.deltaTime);
                    }
                    if (timeBtwShots <= 0)
                    {
                        GameObject proj = Instantiate(projectile, transform.position, Quaternion.identity);
                        proj.transform.GetComponent<AIProjectile>().shootingEnemyAI = true;
                        proj.transform.GetComponent<AIProjectile>().enemyAIPos = chasingObj.transform.position;
                        timeBtwShots = 1.5f;
                    } else
                    {
                        timeBtwShots -= Time.deltaTime;
                    }
                }
            }
            else
            {
                chasingPlayer = false;
            }

        }
    }

    // If a player enters the EnemyAI zone:
    //   -> Add them to the list of possible targets
    //   -> And pick a random one of them to chase
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "singlePlayer")
        {
            players.Add(collision.transform);
            // Each new entrant triggers a fresh random pick among all players in range, so the
            // target may switch.
            chasingObj = getRandomPlayer().gameObject;

            if (chasingObj != null)
            {
                chasingPlayer = true;
            }
            
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "singlePlayer")
        {
            players.Remove(collision.transform);
        }
    }


    // Returns a random player transform from the list
    Transform getRandomPlayer()
    {
        // Random.Range on integers excludes the upper bound, so any index from 0 to Count-1 can be
        // returned.
        return players[Random.Range(0, players.Count)];
    }

}
