/*
 * Lobby row for one room: its button joins the room whose name it shows, through the lobby canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomListing : MonoBehaviour
{
    [SerializeField]
	private Text _roomNameText;
	private Text RoomNameText { get { return _roomNameText; } }
	
	public string RoomName{ get; private set; }

	public bool Updated { set; get;}

    void Start()
    {
        GameObject temp = MainCanvasManager.Instance.LobbyCanvas.gameObject;

		if(temp == null)
			return;
			
		LobbyCanvas lobbyCanvas = temp.GetComponent<LobbyCanvas>();

		Button roomBut = GetComponent<Button>();
		// The room name is read from the label at click time, so SetRoomNameText may run before or
		// after Start.
		roomBut.onClick.AddListener(() => {
			lobbyCanvas.OnClickJoinRoom(RoomNameText.text);
		});
    }

	void OnDestroy(){
		Button but = GetComponent<Button>();
		but.onClick.RemoveAllListeners();
	}

    public void SetRoomNameText(string text){
		RoomName = text;
		RoomNameText.text = RoomName;
	}
}
