/*
 * Keeps one listing button for each visible room: on every room-list update it refreshes or
 * creates a RoomListing for each room in PhotonNetwork.GetRoomList and marks it Updated, then
 * destroys listings left unmarked and clears the mark on the rest. Because the mark is reset after
 * each pass, a room absent from the next update loses its button.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomLayoutGroups : MonoBehaviour
{
	[SerializeField]
	private GameObject _roomListingPrefab;
	private GameObject RoomListingPrefab { get { return _roomListingPrefab; } }

	private List<RoomListing> _roomListingButtons = new List<RoomListing>();
	private List<RoomListing> RoomListingButtons { get { return _roomListingButtons; } }

	void OnReceivedRoomListUpdate(){
		foreach(RoomInfo room in PhotonNetwork.GetRoomList()){
			RoomReceived(room);
		}
		RemoveOldRooms();
	}

	private void RoomReceived(RoomInfo room){
		// Listings are matched by room name; an existing one is refreshed even if the room is now
		// hidden, and only a visible room that is new gets a listing.
		int index = RoomListingButtons.FindIndex(x => x.RoomName == room.Name);
		if(index == -1 && room.IsVisible){
			GameObject roomListingObj = Instantiate(RoomListingPrefab);
			roomListingObj.transform.SetParent(transform, false);
			RoomListingButtons.Add(roomListingObj.GetComponent<RoomListing>());
			index = RoomListingButtons.Count - 1;
		}
		if(index != -1){
			RoomListingButtons[index].SetRoomNameText(room.Name);
			RoomListingButtons[index].Updated = true;
		}
	}

	private void RemoveOldRooms(){
		List<RoomListing> removeRooms = new List<RoomListing>();
		foreach(RoomListing roomListing in RoomListingButtons){
			if(!roomListing.Updated){
				removeRooms.Add(roomListing);
			}else{
				roomListing.Updated = false;
			}
		}
		foreach(RoomListing roomListing in removeRooms){
			RoomListingButtons.Remove(roomListing);
			Destroy(roomListing.gameObject);
		}
	}
}
