/*
 * One row of the room's player list: ApplyPhotonPlayer stores the player and shows its nickname in
 * the row's text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListing : MonoBehaviour {

	[SerializeField]
	private Text _playerName;

    public PhotonPlayer PhotonPlayer{ get; private set; }

	public Text PlayerName{
		get { return _playerName; }
	}

	public void ApplyPhotonPlayer(PhotonPlayer photonPlayer){

		Debug.Log("ssssssssssssss" + photonPlayer.NickName);

		PhotonPlayer = photonPlayer;
		PlayerName.text = photonPlayer.NickName;
	}

}
