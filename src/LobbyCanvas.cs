/*
 * Joins a room by name when a room listing is clicked, logging whether the join request was sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyCanvas : MonoBehaviour
{

	[SerializeField]
	private RoomLayoutGroups _roomLayoutGroup;
	private RoomLayoutGroups RoomLayoutGroup{
		get { return _roomLayoutGroup; }
	}

	
	public void OnClickJoinRoom(string roomName){

		if(PhotonNetwork.JoinRoom(roomName)){
		print("join successfully");
		}else{
			print("join failed");
		}

	}

}
