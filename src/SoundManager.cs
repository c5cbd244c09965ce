/*
 * Plays four named sound effects through one shared AudioSource. Start loads each clip from
 * Resources and takes the AudioSource on the same object, so playSound works only after that Start
 * has run. Other scripts call playSound statically with a clip key.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static AudioClip fire;
    public static AudioClip boom;
    public static AudioClip collection;
    public static AudioClip collection_hurtfood;
    private static AudioSource audioSrc;
    // Start is called before the first frame update
    void Start()
    {
        fire = Resources.Load<AudioClip>("fire_2");
        boom = Resources.Load<AudioClip>("boom");
        collection = Resources.Load<AudioClip>("collection_1");
        // The collection_hurtfood key plays the asset named collection, while the collection key
        // plays collection_1.
        collection_hurtfood = Resources.Load<AudioClip>("collection");
        audioSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void playSound(string clip)
    {
        // PlayOneShot lets overlapping calls sound together, and an unknown key plays nothing.
        switch (clip)
        {
            case "fire":
                audioSrc.PlayOneShot(fire);
                break;
            case "boom":
                audioSrc.PlayOneShot(boom);
                break;
            case "collection":
                audioSrc.PlayOneShot(collection);
                break;
            case "collection_hurtfood":
                audioSrc.PlayOneShot(collection_hurtfood);
                break;
            default:
                break;
        }
    }
}
