/*
 * Lifts a spawned text clone above where it was spawned and destroys it 2 seconds later.
 * FloatingText clones rise 4.2 units, FloatingTextCollection clones 4.8, and any other name gets
 * no offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    private int destroyTime = 2;
    private Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        if(transform.name == "FloatingText(Clone)") {
            offset = new Vector3(0, 4.2f, 0);
        }
        if(transform.name == "FloatingTextCollection(Clone)") {
            offset = new Vector3(0, 4.8f, 0);
        }
        transform.position += offset;
        Destroy(gameObject, destroyTime);
    }

}
