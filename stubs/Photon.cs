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

public enum PhotonTargets { All, Others, MasterClient }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class AuthenticationValues
{
    public string UserId;
    public AuthenticationValues(string userId) { UserId = userId; }
}

public class TypedLobby
{
    public string Name = "";
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
    public readonly int ID;
    public string NickName;
    public PhotonPlayer(int id, string nickName) { ID = id; NickName = nickName; }
    public bool IsLocal => this == PhotonNetwork.player;
}

public class RoomInfo
{
    public string Name;
    bool open = true, visible = true;
    public bool IsOpen { get => open; set { open = value; PhotonServer.RoomListChanged(); } }
    public bool IsVisible { get => visible; set { visible = value; PhotonServer.RoomListChanged(); } }
    public byte MaxPlayers;
    public int PlayerCount => Players.Count;
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
}

public class Room : RoomInfo
{
    public PhotonPlayer MasterClient => Players.FirstOrDefault();
}

public class PhotonStream
{
    readonly List<object> data;
    int next;
    public PhotonStream(bool write, List<object> data) { isWriting = write; this.data = data; }
    public bool isWriting { get; }
    public bool isReading => !isWriting;
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[next++];
}

public struct PhotonMessageInfo
{
    public double timestamp;
    public PhotonPlayer sender;
    public PhotonView photonView;
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();
    public PhotonPlayer owner => PhotonServer.Player(ownerId);
    public bool isMine => ownerId == PhotonNetwork.player.ID;

    /// <summary>Calls the [PunRPC] method on every copy of this view (the owner's and replicas).</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (PhotonView view in PhotonNetwork.Views(viewID).ToList())
        {
            if (target == PhotonTargets.Others && view == this) continue;
            if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) continue;
            foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
                PhotonNetwork.Call(mb, methodName, parameters, true);
        }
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
    public static Room room { get; internal set; }
    public static bool inRoom => room != null;
    public static bool isMasterClient => room != null && room.MasterClient == player;
    public static PhotonPlayer[] playerList => room == null ? new[] { player } : room.Players.ToArray();
    /// <summary>Server time in seconds.</summary>
    public static double time => Time.realtimeSinceStartup;
    public static float sendInterval = 0.1f;

    static List<(string method, object[] args)> callbacks = new List<(string, object[])>();
    static List<(PhotonView from, List<object> data, double written, int index)> updates = new List<(PhotonView, List<object>, double, int)>();
    static double nextSend;
    static int lastViewId = 1000;

    static PhotonNetwork() => Engine.FrameStart += Tick;

    internal static void Callback(string method, params object[] args) => callbacks.Add((method, args));

    static void Tick()
    {
        var due = callbacks;
        callbacks = new List<(string, object[])>();
        foreach (var c in due) Engine.SendToAll(c.method, c.args);

        var arrived = updates;
        updates = new List<(PhotonView, List<object>, double, int)>();
        foreach (var u in arrived)
            foreach (PhotonView replica in Views(u.from.viewID).Where(v => v != u.from).ToList())
                if (u.index < replica.ObservedComponents.Count && replica.ObservedComponents[u.index] is MonoBehaviour mb)
                    Call(mb, "OnPhotonSerializeView", new object[] { new PhotonStream(false, u.data),
                        new PhotonMessageInfo { timestamp = u.written, sender = u.from.owner, photonView = replica } }, false);

        if (time < nextSend) return;
        nextSend = time + sendInterval;
        foreach (PhotonView view in Views(null).Where(v => v.isMine).ToList())
            for (int i = 0; i < view.ObservedComponents.Count; i++)
                if (view.ObservedComponents[i] is MonoBehaviour mb)
                {
                    var data = new List<object>();
                    Call(mb, "OnPhotonSerializeView", new object[] { new PhotonStream(true, data),
                        new PhotonMessageInfo { timestamp = time, sender = player, photonView = view } }, false);
                    updates.Add((view, data, time, i));
                }
    }

    internal static IEnumerable<PhotonView> Views(int? viewID) =>
        UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => viewID == null || v.viewID == viewID);

    internal static void Call(MonoBehaviour mb, string method, object[] args, bool rpc)
    {
        MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length && (!rpc || x.GetCustomAttribute<PunRPC>() != null));
        if (m == null) return;
        try { m.Invoke(mb, args); }
        catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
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

    public static bool JoinRoom(string roomName)
    {
        if (!connected || inRoom) return false;
        Room r = PhotonServer.rooms.FirstOrDefault(x => x.Name == roomName);
        if (r == null || !r.IsOpen || (r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers))
        {
            Callback("OnPhotonJoinRoomFailed", (object)new object[] { (short)32758, "Game does not exist" });
            return true;
        }
        r.Players.Add(player);
        room = r;
        insideLobby = false;
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive)
    {
        if (room == null) return false;
        PhotonServer.Leave(room, player);
        room = null;
        Callback("OnLeftRoom");
        Callback("OnConnectedToMaster");
        return true;
    }

    public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);
    public static void LoadLevel(int levelNumber) => SceneManager.LoadScene(levelNumber);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.Log("PhotonNetwork.Instantiate: no Resources prefab " + prefabName); return null; }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        if (view != null) { view.viewID = ++lastViewId; view.ownerId = player.ID; }
        return go;
    }

    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
}

/// <summary>The Photon server stand-in: its rooms, and the other players the host plays.</summary>
public static class PhotonServer
{
    internal static readonly List<Room> rooms = new List<Room>();
    static readonly List<PhotonPlayer> players = new List<PhotonPlayer> { PhotonNetwork.player };

    public static IReadOnlyList<Room> Rooms => rooms;
    public static PhotonPlayer Player(int id) => players.FirstOrDefault(p => p.ID == id);

    /// <summary>Another player opens a room by this name and is its first member.</summary>
    public static Room OpenRoom(string name, string playerName)
    {
        PhotonPlayer other = new PhotonPlayer(players.Max(p => p.ID) + 1, playerName);
        players.Add(other);
        Room r = new Room { Name = name };
        r.Players.Add(other);
        rooms.Add(r);
        RoomListChanged();
        return r;
    }

    public static void Leave(Room r, PhotonPlayer p)
    {
        r.Players.Remove(p);
        if (r.PlayerCount == 0) { rooms.Remove(r); RoomListChanged(); }
    }

    internal static void RoomListChanged()
    {
        if (PhotonNetwork.insideLobby) PhotonNetwork.Callback("OnReceivedRoomListUpdate");
    }
}
