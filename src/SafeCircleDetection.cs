/*
 * Marks players and AI as inside or outside a 2D trigger zone by setting the isInSafeCircle flag
 * on their collider component while they stay in it, and clearing it when they leave.
 */
using UnityEngine;

public class SafeCircleDetection : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Runs on every physics step while overlapping, so the flag is set again even if an enter was
    /// missed.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision) {
        if(collision.transform.tag == "singlePlayer") {
            collision.transform.GetComponent<singlePlayerColliderManager>().isInSafeCircle = true;
        }
        if(collision.transform.tag == "enemyPlayer"){
            collision.transform.GetComponent<AIColliderController>().isInSafeCircle = true;
        }
    }

     void OnTriggerExit2D(Collider2D collision) {
        if(collision.transform.tag == "singlePlayer") {
            collision.transform.GetComponent<singlePlayerColliderManager>().isInSafeCircle = false;
        }
         if(collision.transform.tag == "enemyPlayer"){
            collision.transform.GetComponent<AIColliderController>().isInSafeCircle = false;
        }
    }
}
