/*
 * Drives the Lobby and MainGame scenes through typed commands and PhotonServer, checking
 * connection, room listing and joining, game start, movement, shooting, food batches, health and
 * replicas. xUnit builds a new instance for each test, so the constructor resets the seed, the
 * server and two statics before every test. Run captures what scripts write to Console.Error while
 * commands execute, so tests can assert on log text. InRoomA and InMainGame step along the usual
 * path from the lobby to a joined room and then into the game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class MultiplayerTests
{
    public MultiplayerTests()
    {
        Scenes.Register();
        // Seed 1 makes UnityEngine.Random repeat from test to test, which keeps counts such as the
        // 103 starting food exact.
        UnityEngine.Random.InitState(1);
        PhotonServer.Reset();
        foodManager.food_count = 0;
        detectOtherPlayers.firstCollide = true;
    }

    /// <summary>Runs typed commands; returns what the scripts logged meanwhile.</summary>
    static string Run(params string[] lines) => Log(() => { foreach (string line in lines) Commands.Run(line); });

    /// <summary>
    /// Console.Error is swapped for a StringWriter while act runs, and the finally puts the old
    /// writer back even if act throws, so later output is not captured by mistake.
    /// </summary>
    static string Log(Action act)
    {
        TextWriter err = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(err); }
        return log.ToString();
    }

    static string[] Texts(string name) => Engine.SceneObjects()
        .Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<Text>().text).ToArray();

    /// <summary>
    /// True when c's transform is the last child of its parent; in Unity UI the last sibling is
    /// drawn on top.
    /// </summary>
    static bool InFront(Component c) => c.transform.parent.GetChild(c.transform.parent.childCount - 1) == c.transform;

    /// <summary>The Lobby, with rooms A and B opened by others, joined to A.</summary>
    static void InRoomA()
    {
        Engine.LoadScene("Lobby");
        Run("wait 0.5", "room A", "room B", "wait 0.2", "click A", "wait 0.2");
    }

    static GameObject InMainGame()
    {
        InRoomA();
        Run("click StartDelayed", "wait 0.2");
        return GameObject.FindGameObjectWithTag("player");
    }

    [Fact]
    public void Job19_ConnectsAndJoinsTheDefaultLobbyUnderTheName()
    {
        Engine.LoadScene("Lobby");
        string log = Run("wait 0.5");
        string name = PlayerNetwork.Instance.PlayerName;
        // The name is "Test #" followed by eight digits, and the same string serves as both the
        // auth user ID and the player name.
        Assert.Matches(@"^Test #\d{8}$", name);
        Assert.Equal(name, PhotonNetwork.AuthValues.UserId);
        Assert.Equal(name, PhotonNetwork.playerName);
        Assert.Contains("the name is " + name, log);
        Assert.Contains("joined lobby", log);
        Assert.True(PhotonNetwork.insideLobby);
        Assert.True(InFront(MainCanvasManager.Instance.LobbyCanvas));
    }

    [Fact]
    public void Job20_ListsTheRoomsAndClickingOneJoinsIt()
    {
        Engine.LoadScene("Lobby");
        Run("wait 0.5", "room A", "room B", "wait 0.2");
        Assert.Equal(new[] { "A", "B" }, Texts("RoomNameText"));
        Assert.Contains("join successfully", Run("click B", "wait 0.2"));
        Assert.Equal("B", PhotonNetwork.room.Name);
    }

    [Fact]
    public void Job21_TheRoomScreenListsItsPlayersAndStartDelayedLoadsTheMainGame()
    {
        InRoomA();
        Room room = PhotonNetwork.room;
        Assert.True(InFront(MainCanvasManager.Instance.CurrentRoomCanvas));
        // The room's master client is listed first, then this player.
        Assert.Equal(new[] { room.MasterClient.NickName, PlayerNetwork.Instance.PlayerName }, Texts("PlayerName"));
        Run("click StartDelayed", "wait 0.2");
        Assert.Equal("MainGame", Engine.ActiveScene);
        // Starting closes the room and hides it from the list.
        Assert.False(room.IsOpen);
        Assert.False(room.IsVisible);
    }

    [Fact]
    public void Job22_TheOwnerMovesShootsAndEatsAmongTheFood()
    {
        GameObject player = InMainGame();
        // Assert.False on a GameObject uses Unity's bool conversion, which is false for a missing
        // object; the game scene uses the player's own camera instead.
        Assert.False(GameObject.Find("Main Camera"));
        Assert.True(player.transform.Find("plCam").gameObject.activeSelf);
        Assert.Equal(103, GameObject.FindGameObjectsWithTag("food").Length);

        Vector3 start = player.transform.position;
        Run("stick 1 0", "wait 1");
        // One second of stick (1, 0) moves the player 4.8 to 5.01 units along x, with y unchanged.
        Assert.InRange(player.transform.position.x - start.x, 4.8f, 5.01f);
        Assert.Equal(start.y, player.transform.position.y);

        Run("key Space", "wait 0.5");
        GameObject bullet = GameObject.Find("bullet(Clone)");
        Assert.True(bullet.transform.position.x > player.transform.position.x);
        // Holding fire for 0.1 s adds a second bullet.
        Run("fire down", "wait 0.1", "fire up");
        Assert.Equal(2, Engine.SceneObjects().Count(g => g.name == "bullet(Clone)"));
        Run("wait 3");
        Assert.False(bullet);

        // The food is spawned 1.5 units ahead of the player, and a replica of it is moved far
        // away; both must go once the owner eats it, and food_count must drop.
        GameObject food = PhotonNetwork.Instantiate("food", player.transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity, 0);
        Assert.True(food.GetComponent<PhotonView>().isMine);
        GameObject othersCopy = PhotonServer.Replica(food);
        othersCopy.transform.position = new Vector3(-20, -20, 0);
        int count = foodManager.food_count;
        Run("wait 0.3");
        Assert.False(food);
        Assert.False(othersCopy);
        Assert.True(foodManager.food_count < count);
    }

    [Fact]
    public void Job23_HealthHurtsOnlyTheNamedPlayerAndStatsKeepEachPlayersHealth()
    {
        GameObject player = InMainGame();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        // An ID other than the player's own is ignored: of the -50 and -40, only -40 applies,
        // taking health from 100 to 60.
        health.updateSliderHealth(PhotonNetwork.player, player.GetInstanceID() + 1, -50);
        health.updateSliderHealth(PhotonNetwork.player, player.GetInstanceID(), -40);
        Assert.Equal(60, health.healthSlider.value);

        SFPlayerManager stats = SFPlayerManager.Instance;
        stats.AddPlayerStats(PhotonNetwork.player);
        // After the same player is added twice, -30 leaves 70, and a player never added reads 0.
        stats.AddPlayerStats(PhotonNetwork.player);
        stats.ModifyHealth(PhotonNetwork.player, -30);
        Assert.Equal(70, stats.GetPlayerHealth(PhotonNetwork.player));
        Assert.Equal(0, stats.GetPlayerHealth(PhotonNetwork.room.MasterClient));
    }

    [Fact]
    public void RoomListDropsGoneRoomsAndJoiningAMissingRoomFails()
    {
        Engine.LoadScene("Lobby");
        Run("wait 0.5", "room A", "room B", "room C", "wait 0.2");
        Room a = PhotonServer.Rooms[0];
        // Once A's master client leaves, A drops out of the list, so index 1 now points at C.
        PhotonServer.Leave(a, a.MasterClient);
        PhotonServer.Rooms[1].IsVisible = false; // C starts its game
        Run("wait 0.2");
        // Only B is listed, because A is gone and C is hidden.
        Assert.Equal(new[] { "B" }, Texts("RoomNameText"));

        // A stale click on room A, gone since the list was drawn.
        string log = Log(() => { MainCanvasManager.Instance.LobbyCanvas.OnClickJoinRoom("A"); Commands.Run("wait 0.2"); });
        Assert.Contains("Game does not exist", log);
        Assert.False(PhotonNetwork.inRoom);
    }

    [Fact]
    public void StartSyncLoadsOnlyForTheMasterClient()
    {
        InRoomA();
        Room room = PhotonNetwork.room;
        // This client joined a room opened by someone else, so it is not master, and StartSync
        // leaves the scene and the room unchanged.
        Assert.False(PhotonNetwork.isMasterClient);
        Run("click StartSync", "wait 0.2");
        Assert.Equal("Lobby", Engine.ActiveScene);
        Assert.True(room.IsOpen && room.IsVisible);

        // When the master client leaves, the master role passes to this client, and StartSync then
        // loads the game.
        PhotonServer.Leave(room, room.MasterClient);
        Assert.True(PhotonNetwork.isMasterClient);
        Run("click StartSync", "wait 0.2");
        Assert.Equal("MainGame", Engine.ActiveScene);
        Assert.False(room.IsOpen || room.IsVisible);
    }

    [Fact]
    public void FoodBatchesStopOnlyOnceTheCountIsPastTheCap()
    {
        Engine.LoadScene("MainGame");
        Run("wait 0.1");
        Assert.Equal(103, foodManager.food_count);
        foodManager.food_count = 150;
        Run("wait 3");
        // At 150 one batch of 3 brings the count to 153; the next 3 s add nothing, since 153 is
        // past the cap.
        Assert.Equal(153, foodManager.food_count);
        Run("wait 3");
        Assert.Equal(153, foodManager.food_count);
        // 103 + 3 = 106 food objects exist, because food_count was raised by hand without spawning
        // any.
        Assert.Equal(106, GameObject.FindGameObjectsWithTag("food").Length);
    }

    [Fact]
    public void FreezeAndUnfreezeReachOnlyTheNamedCopy()
    {
        GameObject player = InMainGame();
        GameObject replica = PhotonServer.Replica(player);
        Run("wait 0.1");
        PhotonView view = player.GetComponent<PhotonView>();
        // Both RPCs carry the replica's instance ID, so only that copy freezes and unfreezes while
        // the owner's body stays unconstrained.
        view.RPC("freezeObj", PhotonTargets.All, replica.GetInstanceID());
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, replica.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(RigidbodyConstraints2D.None, player.GetComponent<Rigidbody2D>().constraints);
        view.RPC("unfreezeObj", PhotonTargets.All, replica.GetInstanceID());
        Assert.Equal(RigidbodyConstraints2D.None, replica.GetComponent<Rigidbody2D>().constraints);
    }

    [Fact]
    public void AReplicaFollowsTheOwnersStreamAheadByTheLag()
    {
        GameObject player = InMainGame();
        GameObject replica = PhotonServer.Replica(player);
        Assert.False(replica.GetComponent<PhotonView>().isMine);
        // The replica starts at the origin, far from the owner, so matching positions afterwards
        // show it follows the stream.
        replica.transform.position = Vector3.zero;
        Run("stick 1 0", "wait 0.5");
        // Without the lag's push the replica would trail by the one frame in transit (0.1 units).
        Assert.InRange(replica.transform.position.x - player.transform.position.x, -0.01f, 0.01f);
        Assert.Equal(player.transform.position.y, replica.transform.position.y, 3);
    }

    [Fact]
    public void PlayerHealthAtZeroLeavesTheRoomAndLoadsTheLobby()
    {
        GameObject player = InMainGame();
        // A change of -100 from 100 brings health to zero and leaves the room at once; the scene
        // change to Lobby happens during the wait.
        player.GetComponent<PlayerHealth>().updateSliderHealth(PhotonNetwork.player, player.GetInstanceID(), -100);
        Assert.False(PhotonNetwork.inRoom);
        Run("wait 0.2");
        Assert.False(player);
        Assert.Equal("Lobby", Engine.ActiveScene);
        Assert.True(PhotonNetwork.insideLobby);
        // Room A was hidden when the game started, so only B is listed.
        Assert.Equal(new[] { "B" }, Texts("RoomNameText"));
    }
}
