/*
 * Handles a networked player's collisions and freeze state: touching food destroys it across
 * Photon and lowers the shared food count, and RPCs toggle all rigidbody constraints when the
 * given ID matches this object.
 */
using UnityEngine;

public class playerColliderManager : MonoBehaviour {

    public PhotonView photonView;

    Rigidbody2D rig;
	protected Joystick joystick;

    // Use this for initialization
    void Start () {
        rig = GetComponent<Rigidbody2D>();
        joystick = FindObjectOfType<Joystick>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D other) {
        if (other.transform.tag == "food") {
            PhotonNetwork.Destroy(other.gameObject);
            foodManager.food_count--;
        }
    }

    void OnCollisionExit2D(Collision2D other) {
    }

    [PunRPC]
    private void freezeObj(int ID) {
        // Only the object whose instance ID matches reacts; None in unfreezeObj also drops any
        // rotation lock.
        if (ID == gameObject.GetInstanceID()) {
            rig.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    [PunRPC]
    private void unfreezeObj(int ID) {
        if (ID == gameObject.GetInstanceID()) {
            rig.constraints = RigidbodyConstraints2D.None;
        }
    }
}
