/*
 * Gives this client a random name at Awake and uses it as the Photon authentication user ID.
 */
using UnityEngine;

public class PlayerNetwork : MonoBehaviour
{
    public static PlayerNetwork Instance;
	public string PlayerName{ get; private set; }

	void Awake(){
		  Instance = this;

		  PlayerName = "Test #" + Random.Range(1000,9999) + Random.Range(1000,9999);
		  PhotonNetwork.AuthValues = new AuthenticationValues(PlayerName);
	}
}
