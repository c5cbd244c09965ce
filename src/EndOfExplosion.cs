using UnityEngine;

public class EndOfExplosion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Lives 0.02 seconds, one physics step at Unity's default fixed timestep.
        Invoke("destroySelf", 0.02f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate() {
        
        
    }

    void destroySelf() {
        Destroy(gameObject);
    }
}
