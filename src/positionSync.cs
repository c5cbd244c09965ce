/*
 * Syncs a short-lived networked rigidbody: the owner streams position, rotation and velocity,
 * other clients apply them with a lag-based forward step, and the object destroys itself locally
 * after 3.5 seconds.
 */
using UnityEngine;

public class positionSync : MonoBehaviour {

    Rigidbody2D rig;
    public PhotonView photonView;

    // Use this for initialization
    void Awake() {
        rig = GetComponent<Rigidbody2D>();
    }

    void Start () {
		Destroy(this.gameObject, 3.5f);
	}

    void Update () {
        if(photonView.isMine) {
            
        }else {
            smoothNetMovement();
        } 
    }
    
   void smoothNetMovement() {
        rig.position = Vector3.Lerp(transform.position, rig.position, Time.deltaTime * 8);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(rig.position);
            stream.SendNext(rig.rotation);
            stream.SendNext(rig.velocity);
        }else {
            rig.position = (Vector2) stream.ReceiveNext();
            rig.rotation = (float) stream.ReceiveNext();
            rig.velocity = (Vector2) stream.ReceiveNext();
            // Lag is the seconds since the sender wrote the state; for example, velocity (4, 0)
            // and 0.1 s lag move the position 0.4 units ahead.
            float lag = Mathf.Abs((float)(PhotonNetwork.time - info.timestamp));
            rig.position += rig.velocity * lag;
      }
    }
}
