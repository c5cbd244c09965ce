/*
 * Global access point for the lobby and room canvases; Instance holds whichever manager last ran
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCanvasManager : MonoBehaviour
{
    public static MainCanvasManager Instance;

	[SerializeField]
	private LobbyCanvas _lobbyCanvas;
	[SerializeField]
	private CurrentRoomCanvas _currentRoomCanvas;

	public LobbyCanvas LobbyCanvas { get { return _lobbyCanvas; } }
	public CurrentRoomCanvas CurrentRoomCanvas { get { return _currentRoomCanvas; } }

	void Awake(){
		  Instance = this;
	} 
}
