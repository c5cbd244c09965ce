// The multiplayer scenes, Lobby and MainGame, built in code as the scenes would hold them.
public static class MultiplayerScenes
{
    public static void BuildLobby() { }
    public static void BuildMainGame() { }
}
