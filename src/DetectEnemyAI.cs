/*
 * Fires projectiles at an object tagged "enemyPlayer" while it stays inside this object's trigger.
 * The trigger callbacks set the shoot flag and store the target's position in aiP. Update counts
 * timeBtwShots down. Once the timer is at or below zero and shoot is set, it spawns a projectile
 * aimed at aiP and resets the timer to 2 seconds.
 */
using UnityEngine;

public class DetectEnemyAI : MonoBehaviour
{
    public GameObject projectile;
    public float timeBtwShots;
    public Vector3 aiP;
    private bool shoot;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (timeBtwShots <= 0 && shoot) {
            GameObject temp = Instantiate(projectile, transform.position, Quaternion.identity);
            temp.transform.GetComponent<AIProjectile>().shootingEnemyAI = true;
            temp.transform.GetComponent<AIProjectile>().enemyAIPos = aiP;
            timeBtwShots = 2;
        }
        else {
            // The timer keeps falling while no target is present, so the first shot after a target
            // enters fires at once.
            timeBtwShots -= Time.deltaTime;
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if( collision.transform.tag == "enemyPlayer") {
            shoot = true;
            aiP = collision.transform.position;

        }
    }
    void OnTriggerStay2D(Collider2D collision) {
        if( collision.transform.tag == "enemyPlayer") {
            shoot = true;
            aiP = collision.transform.position;
        }
    }
    void OnTriggerExit2D(Collider2D collision) {
        if( collision.transform.tag == "enemyPlayer") {
            shoot = false;
        }
    }
}
