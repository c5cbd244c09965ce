/*
 * Applies networked health changes to a slider: the call names its target by instance ID, adds a
 * signed amount, and at zero or below destroys the object over Photon and sends its owner to the
 * lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

	public static PlayerHealth Instance;
	public int startingHealth = 100;
	public int currentHealth;
	
	public Slider healthSlider;
	public PhotonView photonView;

	private bool isDead;
	private bool damaged;
    public GameObject mainPlayer;

    void Awake () {
		Instance = this;
		currentHealth = startingHealth;
	}

    public void updateSliderHealth(PhotonPlayer photonPlayer, int objId, int health) {
        Debug.Log(objId.ToString() + " should hurt but " + gameObject.GetInstanceID().ToString());
        if (gameObject.GetInstanceID() == objId) {
            // Health is negative for damage; the slider clamps the sum to its own range, and
            // currentHealth is left unchanged.
            healthSlider.value += health;
            if (healthSlider.value <= 0) {
                PhotonNetwork.Destroy(gameObject);
                if (photonView.isMine) {
                    PhotonNetwork.LeaveRoom(true);
                    PhotonNetwork.LoadLevel("Lobby");
                }
            }
        }
    }
}
