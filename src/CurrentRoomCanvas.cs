/*
 * Shows the room panel once a room is joined, adding one listing per player, and lets a start
 * button close and hide the room before loading the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentRoomCanvas : MonoBehaviour
{
	[SerializeField]
	private GameObject _playerListingPrefab;

	void OnJoinedRoom(){
		transform.SetAsLastSibling();
		foreach(PhotonPlayer photonPlayer in PhotonNetwork.playerList){
			GameObject playerListingObj = Instantiate(_playerListingPrefab);
			// Passing false keeps the prefab's local layout instead of its world position.
			playerListingObj.transform.SetParent(transform, false);
			playerListingObj.GetComponent<PlayerListing>().ApplyPhotonPlayer(photonPlayer);
		}
	}

   	public void OnClickStartSync(){

		if(PhotonNetwork.isMasterClient){
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.room.IsVisible = false;
			PhotonNetwork.LoadLevel("MainGame"); 
		}
	}


	public void OnClickStartDelayed(){

		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.IsVisible = false;

		PhotonNetwork.LoadLevel(1); 
	}



}
