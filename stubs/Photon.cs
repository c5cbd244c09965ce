// Stand-in for Photon PUN's classic client API (PhotonNetwork, PhotonView, PhotonPlayer, rooms,
// PhotonStream, RPCs; ExitGames.Client.Photon.Hashtable) and for its server (PhotonServer): one
// process is one client; the server's rooms live here, and other players are played by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

public enum PhotonTargets { All }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class AuthenticationValues
{
    public string UserId;
    public AuthenticationValues(string userId) { UserId = userId; }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
    public readonly int ID;
    public string NickName;
    public PhotonPlayer(int id, string nickName) { ID = id; NickName = nickName; }
}

public class RoomInfo
{
    public string Name;
    bool open = true, visible = true;
    public bool IsOpen { get => open; set { open = value; PhotonServer.RoomListChanged(); } }
    public bool IsVisible { get => visible; set { visible = value; PhotonServer.RoomListChanged(); } }
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
}

public class Room : RoomInfo
{
    /// <summary>The room's first member.</summary>
    public PhotonPlayer MasterClient => Players.FirstOrDefault();
}

public class PhotonStream
{
    readonly List<object> data;
    int next;
    public PhotonStream(bool write, List<object> data) { isWriting = write; this.data = data; }
    public bool isWriting { get; }
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[next++];
}

public struct PhotonMessageInfo
{
    /// <summary>PhotonNetwork.time when the message was written.</summary>
    public double timestamp;
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();
    /// <summary>This copy stands for another client's replica of the view (PhotonServer.Replica).</summary>
    internal bool replica;
    public bool isMine => !replica && ownerId == PhotonNetwork.player.ID;

    /// <summary>Calls the [PunRPC] method on every copy of this view (the owner's and replicas).</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (PhotonView view in PhotonNetwork.Copies(this))
            foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
                PhotonNetwork.Call(mb, methodName, parameters, true);
    }
}

public static class PhotonNetwork
{
    public static AuthenticationValues AuthValues;
    public static bool automaticallySyncScene;
    public static readonly PhotonPlayer player = new PhotonPlayer(1, "");
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom => room != null;
    public static bool isMasterClient => room != null && room.MasterClient == player;
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.Players.ToArray();
    /// <summary>Server time in seconds.</summary>
    public static double time => Time.realtimeSinceStartup;

    const double sendInterval = 0.1;
    static readonly List<(string method, object[] args)> callbacks = new List<(string, object[])>();
    static readonly List<(int viewID, int index, List<object> data, double written)> updates = new List<(int, int, List<object>, double)>();
    static double nextSend;
    static int pausedUntilFrame;
    static int lastViewId = 1000;

    static PhotonNetwork() => Engine.FrameStart += Tick;

    internal static void Callback(string method, params object[] args) => callbacks.Add((method, args));

    internal static void Reset()
    {
        connected = insideLobby = false;
        room = null;
        callbacks.Clear();
        updates.Clear();
    }

    /// <summary>Each frame (unless a level is loading): the callbacks and stream updates sent since arrive; ten times a second the owners write.</summary>
    static void Tick()
    {
        if (Time.frameCount <= pausedUntilFrame) return;
        var due = callbacks.ToList();
        callbacks.Clear();
        foreach (var c in due) Engine.SendToAll(c.method, c.args);

        var arrived = updates.ToList();
        updates.Clear();
        List<PhotonView> replicas = arrived.Count == 0 ? null : Views().Where(v => v.replica).ToList();
        foreach (var u in arrived)
            foreach (PhotonView replica in replicas.Where(v => v.viewID == u.viewID))
                if (replica.ObservedComponents[u.index] is MonoBehaviour mb)
                    Call(mb, "OnPhotonSerializeView", new object[] { new PhotonStream(false, u.data), new PhotonMessageInfo { timestamp = u.written } }, false);

        if (time < nextSend - 0.001) return;
        nextSend = time + sendInterval;
        foreach (PhotonView view in Views().Where(v => v.viewID != 0 && v.isMine))
            for (int i = 0; i < view.ObservedComponents.Count; i++)
                if (view.ObservedComponents[i] is MonoBehaviour mb)
                {
                    var data = new List<object>();
                    Call(mb, "OnPhotonSerializeView", new object[] { new PhotonStream(true, data), new PhotonMessageInfo { timestamp = time } }, false);
                    updates.Add((view.viewID, i, data, time));
                }
    }

    static List<PhotonView> Views() => UnityEngine.Object.FindObjectsOfType<PhotonView>().ToList();

    /// <summary>Every copy of the view in this process; a view without an id is only itself.</summary>
    internal static List<PhotonView> Copies(PhotonView view) =>
        view.viewID == 0 ? new List<PhotonView> { view } : Views().Where(v => v.viewID == view.viewID).ToList();

    internal static void Call(MonoBehaviour mb, string method, object[] args, bool rpc)
    {
        MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length && (!rpc || x.GetCustomAttribute<PunRPC>() != null));
        if (m != null) Engine.Call(mb, m, args);
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected) return false;
        connected = true;
        Callback("OnConnectedToMaster");
        return true;
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!connected) return false;
        insideLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
        return true;
    }

    public static RoomInfo[] GetRoomList() => PhotonServer.rooms.Where(r => r.IsVisible).ToArray<RoomInfo>();

    /// <summary>Asks to join; the answer comes as OnJoinedRoom or OnPhotonJoinRoomFailed.</summary>
    public static bool JoinRoom(string roomName)
    {
        if (!connected || inRoom) return false;
        Room r = PhotonServer.rooms.FirstOrDefault(x => x.Name == roomName);
        if (r == null || !r.IsOpen)
        {
            object[] codeAndMsg = r == null ? new object[] { (short)32758, "Game does not exist" } : new object[] { (short)32764, "Game closed" };
            Debug.Log("JoinRoom " + roomName + " failed: " + codeAndMsg[1]);
            Callback("OnPhotonJoinRoomFailed", (object)codeAndMsg);
            return true;
        }
        r.Players.Add(player);
        room = r;
        insideLobby = false;
        Callback("OnJoinedRoom");
        return true;
    }

    /// <summary>Leaves the room and goes back to the master server.</summary>
    public static bool LeaveRoom(bool becomeInactive)
    {
        if (room == null) return false;
        PhotonServer.Leave(room, player);
        room = null;
        Callback("OnLeftRoom");
        Callback("OnConnectedToMaster");
        return true;
    }

    /// <summary>Loads the level, holding the message queue until it has loaded (by the end of the next frame).</summary>
    public static void LoadLevel(string levelName) { pausedUntilFrame = Time.frameCount + 1; SceneManager.LoadScene(levelName); }
    public static void LoadLevel(int levelNumber) { pausedUntilFrame = Time.frameCount + 1; SceneManager.LoadScene(levelNumber); }

    /// <summary>Clones the Resources prefab; its view gets a fresh id and the local player as owner before Awake.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.Log("PhotonNetwork.Instantiate: no Resources prefab " + prefabName); return null; }
        PhotonView view = prefab.GetComponent<PhotonView>();
        if (view == null) return UnityEngine.Object.Instantiate(prefab, position, rotation);
        var kept = (view.viewID, view.ownerId);
        (view.viewID, view.ownerId) = (++lastViewId, player.ID);
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        (view.viewID, view.ownerId) = kept;
        return go;
    }

    /// <summary>Destroys the object and the other copies of its view.</summary>
    public static void Destroy(GameObject targetGo)
    {
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view != null) foreach (PhotonView copy in Copies(view)) UnityEngine.Object.Destroy(copy.gameObject);
        UnityEngine.Object.Destroy(targetGo);
    }
}

/// <summary>The Photon server stand-in: its rooms, and the other players the host plays.</summary>
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();
    static int lastPlayerId = PhotonNetwork.player.ID;

    public static IReadOnlyList<Room> Rooms => rooms;

    /// <summary>Another player opens a room by this name and is its first member.</summary>
    public static Room OpenRoom(string name, string playerName)
    {
        Room r = new Room { Name = name };
        r.Players.Add(new PhotonPlayer(++lastPlayerId, playerName));
        rooms.Add(r);
        RoomListChanged();
        return r;
    }

    /// <summary>The player leaves the room; an empty room is gone.</summary>
    public static void Leave(Room r, PhotonPlayer p)
    {
        r.Players.Remove(p);
        if (r.Players.Count == 0) { rooms.Remove(r); RoomListChanged(); }
    }

    /// <summary>Another client's copy of the owned object: same view id, not mine, fed by the owner's stream.</summary>
    public static GameObject Replica(GameObject owned)
    {
        PhotonView view = owned.GetComponent<PhotonView>();
        view.replica = true;
        GameObject copy = UnityEngine.Object.Instantiate(owned);
        view.replica = false;
        return copy;
    }

    /// <summary>Host side: no rooms, and the client disconnected with nothing in flight.</summary>
    public static void Reset()
    {
        rooms.Clear();
        PhotonNetwork.Reset();
    }

    internal static void RoomListChanged()
    {
        if (PhotonNetwork.insideLobby) PhotonNetwork.Callback("OnReceivedRoomListUpdate");
    }
}
