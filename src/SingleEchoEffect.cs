/*
 * While the singlePlayerMoveMent on the same object has shoudShowTrail set, this spawns a copy of
 * echo every startTimeBtwSpawns seconds. Each copy sits at this object's position, shows its
 * current sprite, and is destroyed after 2 s.
 */
using UnityEngine;

public class SingleEchoEffect : MonoBehaviour
{
    private float timeBtwSpawns;
    public float startTimeBtwSpawns;
    public GameObject echo;
    public bool speedup;

    public singlePlayerMoveMent singlePlayerMoveMent;

    void Start()
    {
        singlePlayerMoveMent = GetComponent<singlePlayerMoveMent>();
    }

    void Update()
    {
        if (this.singlePlayerMoveMent.shoudShowTrail)
        {
            if (timeBtwSpawns <= 0)
            {
                GameObject instance = Instantiate(echo, transform.position, Quaternion.identity);
                instance.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                Destroy(instance, 2f);
                timeBtwSpawns = startTimeBtwSpawns;
            }
            else
            {
                // The countdown runs only while the trail is shown, so a paused timer resumes from
                // where it stopped.
                timeBtwSpawns -= Time.deltaTime;
            }
        }
        
    }
}
