using UnityEngine;

public class destorySelfLater : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The object removes itself 1.5 seconds after Start.
        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
