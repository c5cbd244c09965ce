// The multiplayer scenes, Lobby and MainGame, built in code as the scenes would hold them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method creates one multiplayer scene's objects from nothing; Scenes.Register hands
/// both methods to Engine.RegisterScene under the names Lobby and MainGame.
/// </summary>
public static class MultiplayerScenes
{
    public static void BuildLobby()
    {
        new GameObject("PlayerNetwork").AddComponent<PlayerNetwork>();
        new GameObject("LobbyNetwork").AddComponent<LobbyNetwork>();
        GameObject canvas = new GameObject("MainCanvas");
        MainCanvasManager manager = canvas.AddComponent<MainCanvasManager>();

        // The row template is built once and given to CurrentRoomCanvas through its private
        // _playerListingPrefab field.
        GameObject row = Engine.Prefab("PlayerListing");
        // Set looks the field up by its exact private name, so renaming such a field makes
        // GetField return null and the SetValue call throw a NullReferenceException.
        Set(row.AddComponent<PlayerListing>(), "_playerName", Child(row, "PlayerName").AddComponent<Text>());
        CurrentRoomCanvas room = Child(canvas, "CurrentRoomCanvas").AddComponent<CurrentRoomCanvas>();
        Set(room, "_playerListingPrefab", row);
        // Listeners are added straight to the room canvas's methods, in place of the scene's
        // stored onClick entries.
        Child(room.gameObject, "StartSync").AddComponent<Button>().onClick.AddListener(room.OnClickStartSync);
        Child(room.gameObject, "StartDelayed").AddComponent<Button>().onClick.AddListener(room.OnClickStartDelayed);

        GameObject listing = Engine.Prefab("RoomListing");
        listing.AddComponent<Button>();
        Set(listing.AddComponent<RoomListing>(), "_roomNameText", Child(listing, "RoomNameText").AddComponent<Text>());
        LobbyCanvas lobby = Child(canvas, "LobbyCanvas").AddComponent<LobbyCanvas>();
        // RoomLayoutGroup is a child of LobbyCanvas; RoomLayoutGroups parents every listing it
        // clones under its own transform.
        RoomLayoutGroups rooms = Child(lobby.gameObject, "RoomLayoutGroup").AddComponent<RoomLayoutGroups>();
        Set(rooms, "_roomListingPrefab", listing);
        Set(lobby, "_roomLayoutGroup", rooms);

        // The manager is wired last, once both canvases it refers to exist.
        Set(manager, "_lobbyCanvas", lobby);
        Set(manager, "_currentRoomCanvas", room);
    }

    public static void BuildMainGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Joystick").AddComponent<Joystick>();
        new GameObject("joyButton").AddComponent<joyButton>();

        // The food template is registered in Resources under its own name, so
        // PhotonNetwork.Instantiate can load it by that name; foodManager also gets a direct
        // reference.
        GameObject food = Engine.Prefab("food");
        food.tag = "food";
        food.AddComponent<PhotonView>();
        food.AddComponent<SpriteRenderer>().sprite = new Sprite("food");
        food.AddComponent<CircleCollider2D>();
        Resources.Register(food.name, food);
        new GameObject("foodManager").AddComponent<foodManager>().food = food;
        new GameObject("SFPlayerManager").AddComponent<SFPlayerManager>();

        GameObject bullet = Engine.Prefab("bullet");
        Rigidbody2D bulletBody = bullet.AddComponent<Rigidbody2D>();
        PhotonView bulletView = bullet.AddComponent<PhotonView>();
        // positionSync is listed among the view's observed components, so Photon's
        // ten-times-a-second stream calls its OnPhotonSerializeView.
        positionSync sync = bullet.AddComponent<positionSync>();
        sync.photonView = bulletView;
        bulletView.ObservedComponents.Add(sync);
        bullet.AddComponent<SpriteRenderer>().sprite = new Sprite("bullet");
        bullet.AddComponent<CircleCollider2D>().radius = 0.2f;

        // The player is placed in the scene rather than instantiated, so its view is set by hand:
        // id 1 and the local player as owner make isMine true, and a nonzero id lets the owner's
        // stream be written.
        GameObject player = new GameObject("player") { tag = "player" };
        player.transform.position = new Vector3(48f, 21f, 0f);
        PhotonView view = player.AddComponent<PhotonView>();
        view.viewID = 1;
        view.ownerId = PhotonNetwork.player.ID;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite("player");
        player.AddComponent<BoxCollider2D>();
        playerMoveMent move = player.AddComponent<playerMoveMent>();
        move.photonView = view;
        move.plCam = Child(player, "plCam");
        move.plCam.AddComponent<Camera>();
        // The player camera starts inactive.
        move.plCam.SetActive(false);
        view.ObservedComponents.Add(move);
        playerFire fire = player.AddComponent<playerFire>();
        // playerFire receives the bullet template's Rigidbody2D rather than its GameObject.
        fire.projectile = bulletBody;
        fire.gunpoint = player.transform;
        fire.photonView = view;
        player.AddComponent<playerColliderManager>().photonView = view;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.photonView = view;
        health.mainPlayer = player;
        health.healthSlider = Child(player, "healthSlider").AddComponent<Slider>();
        health.healthSlider.maxValue = 100;
        // The health bar starts full, at 100 of 100.
        health.healthSlider.value = 100;
        GameObject detect = Child(player, "detectOtherPlayers");
        // The trigger collider is on its own child, so it is separate from the player's
        // BoxCollider2D.
        detect.AddComponent<CircleCollider2D>().isTrigger = true;
        detect.AddComponent<detectOtherPlayers>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the new child's zero local position, so it sits exactly at its
        // parent's position.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
