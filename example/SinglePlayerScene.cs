// The singlePlayer scene, built in code as the scene and its prefabs would hold it (shared/start.md).
// Art and sound are blank named placeholders.
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build creates every object, prefab and cross-reference that the singlePlayer scene needs, in an
/// order its own comment depends on.
/// </summary>
public static class SinglePlayerScene
{
    /// <summary>
    /// The tag defaults to Untagged; SetActive is applied after parenting, so active:false sets the
    /// object's own flag.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The setter runs immediately after AddComponent, so a component's fields are filled before
    /// the next With call.
    /// </summary>
    static T With<T>(GameObject go, System.Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The sprite may be null, in which case the renderer has no image.
    /// </summary>
    static GameObject Sprite(string name, Sprite sprite, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = Obj(name, parent, tag, active);
        With<SpriteRenderer>(go, r => r.sprite = sprite);
        return go;
    }

    /// <summary>
    /// Every health bar is created full, at 100 of 100.
    /// </summary>
    static Slider Health(GameObject parent) =>
        With<Slider>(Obj("HealthSlider", parent), s => { s.maxValue = 100; s.value = 100; });

    /// <summary>
    /// Six inactive children named LevelWing1 to LevelWing6 with sprites wing1 to wing6; list index
    /// 0 holds LevelWing1.
    /// </summary>
    static List<GameObject> Wings(GameObject parent) =>
        Enumerable.Range(1, 6).Select(i => Sprite("LevelWing" + i, new Sprite("wing" + i), parent, active: false)).ToList();

    static Button ButtonObj(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = With<Button>(Obj(name, parent));
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Like Engine.Prefab, but the template also gets a tag and a SpriteRenderer.
    /// </summary>
    static GameObject Prefab(string name, string tag, Sprite sprite)
    {
        GameObject go = Engine.Prefab(name);
        go.tag = tag;
        With<SpriteRenderer>(go, r => r.sprite = sprite);
        return go;
    }

    public static void Build()
    {
        // Fifteen sprites, evolution0 to evolution14; index 0 is the starting look of the player,
        // the AIs and all three projectile kinds.
        List<Sprite> evolution = Enumerable.Range(0, 15).Select(i => new Sprite("evolution" + i)).ToList();
        // The clips are registered by name so Resources lookups by name can find them.
        foreach (string clip in new[] { "fire_2", "boom", "collection_1", "collection" })
            Resources.Register(clip, new AudioClip(clip));

        // Prefabs
        GameObject particles = Engine.Prefab("HitParticles");
        // This one HitParticles system is shared as ptcSystem by the player, AI and monster
        // bullets.
        ParticleSystem particleSystem = With<ParticleSystem>(particles);
        With<destorySelfLater>(particles);
        GameObject explosion = Engine.Prefab("Explosion");
        With<PointEffector2D>(explosion);
        With<EndOfExplosion>(explosion);
        GameObject floatingText = Engine.Prefab("FloatingText");
        With<TextMesh>(floatingText);
        With<FloatingText>(floatingText);
        GameObject floatingTextCollection = Engine.Prefab("FloatingTextCollection");
        With<TextMesh>(floatingTextCollection);
        With<FloatingText>(floatingTextCollection);
        // Echo gets a null sprite, so its trail copies have no image of their own.
        GameObject echo = Prefab("Echo", "Untagged", null);

        // The bullet's Rigidbody2D, not its GameObject, becomes singlePlayerFire.projectile.
        GameObject bullet = Prefab("Bullet", "playerProjectile", evolution[0]);
        Rigidbody2D bulletBody = With<Rigidbody2D>(bullet);
        With<bulletControler>(bullet, b => { b.ptcSystem = particleSystem; b.sprites = evolution; b.explosion = explosion; });
        // AIBullet is the projectile each AI's searchFood fires.
        GameObject aiBullet = Prefab("AIBullet", "AIBullet", evolution[0]);
        With<AIProjectile>(aiBullet, p => { p.ptcSystem = particleSystem; p.sprites = evolution; p.explosion = explosion; });
        GameObject monsterBullet = Prefab("MonsterBullet", "monsterProjectile", new Sprite("monsterBullet"));
        With<CircleCollider2D>(monsterBullet);
        With<AIProjectile>(monsterBullet, p =>
        {
            p.ptcSystem = particleSystem; p.sprites = evolution; p.explosion = explosion;
            // These values are set only for the monster bullet, which both the patrolling monster
            // and the turret fire.
            p.speed = 10; p.bulletDamage = -10; p.scaleLevel = 1;
        });

        // Each tag also names the template and its sprite: "evo" gives "evoFood", tagged "evo"
        // with sprite "evo".
        string[] foodTags = { "evo", "food", "singleHurtFood", "singleSpeedFood", "singleTimeFood" };
        List<GameObject> foods = foodTags.Select(t =>
        {
            GameObject food = Prefab(t + "Food", t, new Sprite(t));
            With<CircleCollider2D>(food);
            return food;
        }).ToList();

        // Cameras and the canvas
        GameObject mainCamera = Obj("Main Camera");
        // The camera starts at the same x and y as the safe circle, 10 units back on z.
        mainCamera.transform.position = new Vector3(53.26f, 29.82f, -10);
        With<Camera>(mainCamera);

        GameObject canvas = Obj("Canvas");
        With<CanvasScaler>(canvas);
        With<ScreenFix>(canvas);
        // Joystick and FireButton sit under the canvas, where the stick and fire commands find
        // them by type.
        With<Joystick>(Obj("Joystick", canvas));
        With<joyButton>(Obj("FireButton", canvas));
        // Both cooldown images start empty, with fill 0.
        Image fireCoolDown = With<Image>(Obj("FireCoolDown", canvas), i => i.fillAmount = 0);
        Image speedCoolDown = With<Image>(Obj("SpeedUpCoolDown", canvas), i => i.fillAmount = 0);
        TextMeshProUGUI clock = With<TextMeshProUGUI>(Obj("Clock", canvas));
        // The flash image starts fully transparent; the same flash colour is given to the collider
        // manager and to singleMapManager.
        Image damageImage = With<Image>(Obj("DamageFlash", canvas), i => i.color = Color.clear);
        Color flash = new Color(1, 0, 0, 0.4f);
        TextMeshProUGUI scoreRank = With<TextMeshProUGUI>(Obj("ScoreRank", canvas));
        TextMeshProUGUI playerState = With<TextMeshProUGUI>(Obj("PlayerState", canvas));
        Text playerHealth = With<Text>(Obj("PlayerHealth", canvas));
        With<ShowFPS>(Obj("FPS", canvas));
        // The icons follow foodTags order, from evo to singleTimeFood.
        With<IconPreview>(Obj("Icons", canvas), p => p.icons = foods.Select(f => f.GetComponent<SpriteRenderer>().sprite).ToArray());

        // The player
        GameObject player = Obj("Player", tag: "singlePlayer");
        With<Rigidbody2D>(player);
        With<SpriteRenderer>(player, r => r.sprite = evolution[0]);
        With<BoxCollider2D>(player);
        // The player camera starts inactive, like the multiplayer player's.
        GameObject playerCamera = Obj("PlayerCamera", player, active: false);
        With<Camera>(playerCamera);
        GameObject aim = Sprite("AimIndicator", new Sprite("aim"), player);
        GameObject arrow = Sprite("AttackArrow", new Sprite("attackArrow"), player);
        Text playerName = With<Text>(Obj("NameLabel", player));
        Slider playerSlider = Health(player);
        List<GameObject> playerWings = Wings(player);

        // The death panel and the final game-over panel
        GameObject deathPanel = Obj("GameOverWhenGaming", canvas, active: false);
        GameOverPanel panel = With<GameOverPanel>(deathPanel);
        TextMeshProUGUI deadText = With<TextMeshProUGUI>(Obj("DeadText", deathPanel));
        // Reborn runs two listeners in order: panel.reborn first, then the panel is hidden.
        Button reborn = ButtonObj("reborn", deathPanel, panel.reborn);
        reborn.onClick.AddListener(() => deathPanel.SetActive(false));
        // Of the two icons on the reborn button, the video icon starts hidden and the normal one
        // shown.
        GameObject videoIcon = With<Image>(Obj("playVideoIcon", reborn.gameObject, active: false), i => i.sprite = new Sprite("playVideo")).gameObject;
        GameObject normalIcon = With<Image>(Obj("normalPlayIcon", reborn.gameObject), i => i.sprite = new Sprite("normalPlay")).gameObject;
        // Both panels hold buttons with the same names, but both start hidden, so a click command
        // only reaches the buttons of whichever panel is shown.
        ButtonObj("rePlayGame", deathPanel, panel.rePlayGame);
        ButtonObj("backToMainMenu", deathPanel, panel.backToMainMenu);
        // Only GameOverPanel's references are set here; it stays on the death panel.
        panel.Player = player;
        panel.mainCam = mainCamera;
        panel.rebornText = With<TextMeshProUGUI>(Obj("RebornText", deathPanel));

        // The final panel is referenced by SingleGameState, not by GameOverPanel.
        GameObject finalPanel = Obj("GameOverPanel", canvas, active: false);
        TextMeshProUGUI gameOverText = With<TextMeshProUGUI>(Obj("GameOverText", finalPanel));
        ButtonObj("rePlayGame", finalPanel, panel.rePlayGame);
        ButtonObj("backToMainMenu", finalPanel, panel.backToMainMenu);

        With<singlePlayerMoveMent>(player, m =>
        {
            m.speed = 6; m.plCam = playerCamera; m.shootp = aim;
            // A cooldown of 5 goes with a speed-up interval of 5.
            m.coolDownimage = speedCoolDown; m.coolDown = 5; m.initTimeBtwSpeedUp = 5;
        });
        With<singlePlayerFire>(player, f =>
        {
            f.projectile = bulletBody; f.speed = 1; f.sprites = evolution; f.playerNameText = playerName;
            f.coolDownimage = fireCoolDown; f.attackArrow = arrow;
        });
        With<singlePlayerColliderManager>(player, c =>
        {
            c.floatingText = floatingText; c.floatingTextCollection = floatingTextCollection;
            c.playerStateText = playerState; c.slider = playerSlider; c.playerHealthText = playerHealth;
            c.playerNameText = playerName; c.levelWing = playerWings; c.mainCam = mainCamera;
            c.GameOverWhenGaming = deathPanel; c.deadDisplayText = deadText;
            c.playVideoIcon = videoIcon; c.normalPlayIcon = normalIcon;
            c.damageImage = damageImage; c.damageFlashColor = flash;
        });
        // Echo copies are spaced 0.1 seconds apart for the player and for each AI.
        With<SingleEchoEffect>(player, e => { e.echo = echo; e.startTimeBtwSpawns = 0.1f; });

        // The AI rivals
        List<Text> names = new List<Text> { playerName };
        // Three rivals are made, AIPlayer1 to AIPlayer3, each tagged enemyPlayer.
        for (int i = 1; i <= 3; i++)
        {
            GameObject ai = Obj("AIPlayer" + i, tag: "enemyPlayer");
            With<SpriteRenderer>(ai, r => r.sprite = evolution[0]);
            With<BoxCollider2D>(ai);
            With<Rigidbody2D>(ai);
            // AILerp gets speed 6, the same as the player's move speed.
            AILerp lerp = With<AILerp>(ai, l => l.speed = 6);
            Text aiName = With<Text>(Obj("NameLabel", ai));
            names.Add(aiName);
            Slider aiSlider = Health(ai);
            // A trigger child of radius 10 holds the AI's food search and its echo, separate from
            // the body's BoxCollider2D.
            GameObject search = Obj("searchCollider", ai);
            With<CircleCollider2D>(search, c => { c.isTrigger = true; c.radius = 10; });
            With<searchFood>(search, s => { s.projectile = aiBullet; s.sprites = evolution; s.aiNameText = aiName; s.initTimeBtwSpeedUp = 5; });
            With<SingleEchoEffectForAI>(search, e => { e.echo = echo; e.startTimeBtwSpawns = 0.1f; });
            List<GameObject> aiWings = Wings(ai);
            // Each rival's collider controller gets both the player and the player's name label as
            // well as its own.
            With<AIColliderController>(ai, a =>
            {
                a.floatingText = floatingText; a.slider = aiSlider; a.ail = lerp; a.levelWing = aiWings;
                a.sprites = evolution; a.singlePlayer = player; a.singlePlayerText = playerName; a.playerNameText = aiName;
            });
        }

        // Managers
        With<singleMapManager>(Obj("singleMapManager"), m =>
        {
            m.Player = player; m.text = clock; m.damageImage = damageImage; m.damageFlashColor = flash;
        });
        With<SingleGameState>(Obj("SingleGameState"), s =>
        {
            s.GameOverPanel = finalPanel; s.Player = player; s.GameOverText = gameOverText;
            s.ScoreRankText = scoreRank; s.playerNameText = playerName; s.playersNameText = names;
        });
        // After SingleGameState, whose Start clears the static counts that the food manager's Start sets.
        With<singleFoodManager>(Obj("singleFoodManager"), m => m.allFoodList = foods);
        // SoundManager's AudioSource is among the sources whose played clips the show command
        // lists.
        GameObject sound = Obj("SoundManager");
        With<AudioSource>(sound);
        With<SoundManager>(sound);

        // The safe circle, the monster and the turret
        GameObject circle = Sprite("SafeCircle", new Sprite("safeCircle"));
        // The safe circle shares its centre with the camera's start position; its trigger radius
        // is 22.5.
        circle.transform.position = new Vector3(53.26f, 29.82f, 0);
        With<CircleCollider2D>(circle, c => { c.isTrigger = true; c.radius = 22.5f; });
        With<SafeCircleDetection>(circle);
        With<selfRotation>(circle);

        GameObject monster = Sprite("Monster", new Sprite("monster"), tag: "DynamicMonster");
        // The monster starts at (20, 10).
        monster.transform.position = new Vector3(20, 10, 0);
        With<CircleCollider2D>(monster);
        // The patrol child's trigger radius is 10; its bounds are read from singleMapManager's
        // static limits at build time.
        GameObject patrol = Obj("MonsterAI", monster);
        With<CircleCollider2D>(patrol, c => { c.isTrigger = true; c.radius = 10; });
        With<PATROLAISYSTEM>(patrol, p =>
        {
            p.speed = 7; p.startWaitTime = 1; p.projectile = monsterBullet;
            p.minX = singleMapManager.Xmin; p.maxX = singleMapManager.Xmax; p.minY = singleMapManager.Ymin; p.maxY = singleMapManager.Ymax;
        });

        GameObject turret = Sprite("Turret", new Sprite("turret"));
        // The turret stands at (90, 45) and reacts through a trigger of radius 8, firing the
        // monster bullet.
        turret.transform.position = new Vector3(90, 45, 0);
        With<CircleCollider2D>(turret, c => { c.isTrigger = true; c.radius = 8; });
        With<DetectEnemyAI>(turret, d => d.projectile = monsterBullet);
    }
}
