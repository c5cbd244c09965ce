/*
 * Mirrors the player trail for AI players. It reads shoudShowTrail from the searchFood on this
 * object and spawns echo copies at the parent's position with the parent's sprite, matching
 * searchFood, which also moves and reshapes its parent.
 */
using Pathfinding;
using UnityEngine;

public class SingleEchoEffectForAI : MonoBehaviour
{
    private float timeBtwSpawns;
    public float startTimeBtwSpawns;
    public GameObject echo;
    public bool speedup;

    public searchFood sfood;

    void Start()
    {
        this.sfood = GetComponent<searchFood>();
    }

    void Update()
    {
        if (this.sfood.shoudShowTrail)
        {
            if (timeBtwSpawns <= 0)
            {
                GameObject instance = Instantiate(echo, transform.parent.position, Quaternion.identity);
                instance.GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<SpriteRenderer>().sprite;
                Destroy(instance, 2f);
                timeBtwSpawns = startTimeBtwSpawns;
            }
            else
            {
                timeBtwSpawns -= Time.deltaTime;
            }
        }
    }
}
