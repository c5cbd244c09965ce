using UnityEngine;

public class LobbyNetwork : MonoBehaviour
{

    void Start(){
      Debug.Log("connected to server");
      // Only clients using the same game version string see each other.
      PhotonNetwork.ConnectUsingSettings("0.0.1");
    }

    void OnConnectedToMaster(){
        print("the name is " + PlayerNetwork.Instance.PlayerName);
        // Off, so each client loads levels itself.
        PhotonNetwork.automaticallySyncScene = false;
		// Relies on PlayerNetwork.Awake having set the name.
		PhotonNetwork.playerName = PlayerNetwork.Instance.PlayerName;

		//Set our default lobby
		//as the PhotonNetworks having TypedLobby when you enter the first scenes 
		//And the TypedLobby.Default defines the standard lobby that's always available
		//When the user has not joined any lobbies explicitly,we are in the default lobby;

		PhotonNetwork.JoinLobby(TypedLobby.Default);

    }

    void OnJoinedLobby(){
        Debug.Log("joined lobby");

		if(!PhotonNetwork.inRoom){
			// Drawing last brings the lobby canvas to the front.
			MainCanvasManager.Instance.LobbyCanvas.transform.SetAsLastSibling();
		}

    }
}
