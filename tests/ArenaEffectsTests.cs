/*
 * Checks the single-player arena's effects, monster, turret, food, sound, screen and pathfinding
 * helpers by loading the scene, placing objects each frame, stepping the engine and asserting on
 * positions, spawned clones, played clips and canvas values. ShotFrames is the shared probe for
 * firing: it reports the frame in which each new monster bullet first exists, so fire intervals
 * are checked in frames. The asserts read frames as 0.02 s each, matching the 50 FPS the screen
 * test expects: 75 to 77 frames stand for 1.5 s and 101 to 103 for 2 s.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel, which these need because the engine, Time,
/// Screen and Random are static.
/// </summary>
[Collection("engine")]
public class ArenaEffectsTests
{
    static readonly Vector3 Right5 = new Vector3(5, 0, 0);
    static PATROLAISYSTEM Patrol => Arena.Find<PATROLAISYSTEM>("MonsterAI");
    static Transform Monster => Arena.Find("Monster").transform;
    static Transform Ai => Arena.Find("AIPlayer1").transform;
    /// <summary>
    /// First throws if no prefab in allFoodList carries the tag.
    /// </summary>
    static GameObject FoodPrefab(string tag) => Arena.Find<singleFoodManager>("singleFoodManager").allFoodList.First(f => f.tag == tag);

    /// <summary>Runs frames, each after `each(i)`; returns the frames (from 1) where a new monster bullet appeared.</summary>
    static List<int> ShotFrames(int frames, Action<int> each)
    {
        // Bullets already in the scene go into the set first, so only ones that appear during the
        // run are counted.
        var seen = Bullets().ToHashSet();
        var at = new List<int>();
        for (int i = 1; i <= frames; i++)
        {
            // each runs before the frame, so a position it sets holds through that frame's
            // updates.
            each(i);
            Engine.Frame();
            // HashSet.Add is true only for a bullet not seen before, so each bullet is counted
            // once; two new bullets in frame 3 add 3 twice.
            at.AddRange(Bullets().Where(seen.Add).Select(_ => i));
        }
        return at;
    }

    static IEnumerable<GameObject> Bullets() => Engine.SceneObjects().Where(g => g.name == "MonsterBullet(Clone)");

    /// <summary>
    /// A bare object with only a transform, used as a patrol point or destination.
    /// </summary>
    static Transform Point(float x, float y) => new GameObject("Point") { transform = { position = new Vector3(x, y, 0) } }.transform;

    static AILerp Walker(float x, float y)
    {
        AILerp lerp = Point(x, y).gameObject.AddComponent<AILerp>();
        // At 10 units per second a 2-unit leg takes 0.2 s and a 4-unit leg 0.4 s, which the Job24
        // timings rely on.
        lerp.speed = 10;
        return lerp;
    }

    /// <summary>
    /// Compares in x and y only; z is dropped by the Vector2 conversion.
    /// </summary>
    static void Near(Transform target, Component c) => Assert.True(Vector2.Distance(target.position, c.transform.position) < 0.01f);

    static float MatchAt(int w, int h)
    {
        (int w0, int h0) = (Screen.width, Screen.height);
        // The scene is reloaded so the canvas fitting runs at the new size; finally restores the
        // screen even if loading throws, so later tests see the old size.
        try
        {
            (Screen.width, Screen.height) = (w, h);
            Arena.Load();
            return Arena.Find<CanvasScaler>("Canvas").matchWidthOrHeight;
        }
        finally { (Screen.width, Screen.height) = (w0, h0); }
    }

    [Fact]
    public void Job14_MonsterWandersThenChasesAndFiresEvery1_5s()
    {
        Arena.Load();
        Vector3 first = Monster.position + new Vector3(2, 0, 0);
        Patrol.position = first;
        // After 0.5 s the wander target must have moved, stayed inside the map bounds, and the
        // monster must have left the spot.
        Engine.Run(0.5f);
        Assert.NotEqual(first, Patrol.position);
        Assert.InRange(Patrol.position.x, singleMapManager.Xmin, singleMapManager.Xmax);
        Assert.InRange(Patrol.position.y, singleMapManager.Ymin, singleMapManager.Ymax);
        Assert.True(Vector2.Distance(Monster.position, first) > 0.1f);

        Transform player = Arena.Player.transform;
        Vector3 spot = Monster.position + new Vector3(8, 0, 0);
        // The player is held 8 units right every frame: the monster closes to 5 units and fires at
        // frames 75 to 77, then again 75 to 77 frames later.
        List<int> shots = ShotFrames(160, _ => player.position = spot);
        Assert.Equal(2, shots.Count);
        Assert.InRange(shots[0], 75, 77);
        Assert.InRange(shots[1] - shots[0], 75, 77);
        // Precision 1 rounds both to one decimal, so a distance from 4.95 up to 5.05 passes.
        Assert.Equal(5, Vector2.Distance(Monster.position, spot), 1);

        // A dead player is no longer chased or shot at.
        Arena.Find<singlePlayerColliderManager>("Player").getHurt(-1000);
        Assert.Empty(ShotFrames(160, _ => { }));
    }

    [Fact]
    public void Monster_HoldsWithin5_FollowsPastItsTriggerAndDropsTheChaseBeyond15()
    {
        Arena.Load();
        Transform player = Arena.Player.transform;
        Vector3 held = Monster.position;
        // At 3 units, inside 5, the monster fires once in 80 frames without moving.
        Assert.Single(ShotFrames(80, _ => player.position = held + new Vector3(3, 0, 0)));
        Assert.Equal(held, Monster.position);

        ShotFrames(10, _ => player.position = held + new Vector3(12, 0, 0));
        // At 12 units it follows: 0.8 units in x over 10 frames.
        Assert.Equal(held.x + 0.8f, Monster.position.x, 2);

        Vector3 left = Monster.position;
        // At 20 units, past 15, it neither fires nor holds still, moving over a unit.
        Assert.Empty(ShotFrames(100, _ => player.position = left + new Vector3(20, 0, 0)));
        Assert.True(Vector2.Distance(Monster.position, left) > 1);
    }

    [Fact]
    public void Job15_TurretFiresAtAnAIInRangeEvery2s()
    {
        Arena.Load();
        Vector3 spot = Arena.Find("Turret").transform.position + Right5;
        // The turret fires in the very first frame the AI is in range, then again about 100 frames
        // (2 s) later.
        List<int> shots = ShotFrames(150, _ => Ai.position = spot);
        Assert.Equal(2, shots.Count);
        Assert.Equal(1, shots[0]);
        Assert.InRange(shots[1], 101, 103);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Turret_IgnoresThePlayerAndStopsWhenTheAILeaves()
    {
        Arena.Load();
        Vector3 turret = Arena.Find("Turret").transform.position;
        // The player on the same spot draws no shots.
        Assert.Empty(ShotFrames(60, _ => Arena.Player.transform.position = turret + Right5));
        // The AI leaves after frame 50, so only the frame-1 shot comes; the next, due near frame
        // 101, never does.
        Assert.Equal(new[] { 1 }, ShotFrames(200, i => Ai.position = turret + (i <= 50 ? Right5 : new Vector3(30, 0, 0))));
    }

    [Fact]
    public void Job16_EffectsRiseTurnAndGoOnTime()
    {
        Arena.Load();
        var body = Arena.Player.GetComponent<singlePlayerColliderManager>();
        AIProjectile bullet = Patrol.projectile.GetComponent<AIProjectile>();
        Vector3 at = new Vector3(1, 2, 0);
        GameObject text = Arena.Spawn(body.floatingText, at), collected = Arena.Spawn(body.floatingTextCollection, at);
        GameObject sparks = Arena.Spawn(bullet.ptcSystem.gameObject, at), blast = Arena.Spawn(bullet.explosion, at);
        Transform circle = Arena.Find("SafeCircle").transform;
        float turn = circle.rotation.eulerAngles.z;

        Engine.Frame();
        // One frame turns the SafeCircle by 0.6 degrees.
        Assert.Equal(0.6f, circle.rotation.eulerAngles.z - turn, 3);
        // Both texts start at y 2; after one frame they sit at 6.2 and 6.8.
        Assert.Equal(6.2f, text.transform.position.y, 3);
        Assert.Equal(6.8f, collected.transform.position.y, 3);
        Assert.False(blast == null);
        Engine.Frame();
        // The explosion lives exactly one more frame.
        Assert.True(blast == null);
        // Sparks are still there after 1.50 s of frames and gone after 1.52 s.
        Engine.Run(1.46f);
        Assert.False(sparks == null);
        Engine.Frame();
        Assert.True(sparks == null);
        // The texts last until 1.98 s and are gone at 2.00 s.
        Engine.Run(0.48f);
        Assert.False(text == null || collected == null);
        Engine.Frame();
        Assert.True(text == null && collected == null);
    }

    [Fact]
    public void EatFood_TakesFoodAndHurtFoodOffTheSearchListAndCountButLeavesOtherKinds()
    {
        Arena.Load();
        GameObject ai = Ai.gameObject;
        ai.transform.position = new Vector3(-20, -15, 0);
        // With AIColliderController removed and EatFood added, eating runs through EatFood alone.
        UnityEngine.Object.Destroy(ai.GetComponent<AIColliderController>());
        ai.AddComponent<EatFood>();
        var search = ai.transform.Find("searchCollider").GetComponent<searchFood>();
        // Four units away the foods are inside the search collider but not yet touching the AI.
        var foods = new[] { "food", "singleHurtFood", "evo" }.Select(t => Arena.Spawn(FoodPrefab(t), ai.transform.position + new Vector3(4, 0, 0))).ToList();
        Engine.Frame();
        Assert.All(foods, f => Assert.Contains(f.transform, search.foodObjs));
        int count = singleFoodManager.food_count;

        // Moving all three onto the AI makes them overlap its body in the next frame.
        foods.ForEach(f => f.transform.position = ai.transform.position);
        Engine.Frame();
        Assert.True(foods[0] == null && foods[1] == null);
        Assert.False(foods[2] == null);
        // The count drops by two, one for food and one for hurt food; the evo stays counted and
        // searchable.
        Assert.Equal(count - 2, singleFoodManager.food_count);
        Assert.Single(search.foodObjs, t => ReferenceEquals(t, foods[2].transform));
        Assert.DoesNotContain(search.foodObjs, t => foods.Take(2).Any(f => ReferenceEquals(t, f.transform)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job17_SoundManagerPlaysEachClipByName()
    {
        Arena.Load();
        AudioSource source = Arena.Find<AudioSource>("SoundManager");
        source.played.Clear();
        foreach (string name in new[] { "fire", "boom", "collection", "collection_hurtfood", "explode" }) SoundManager.playSound(name);
        // Five names give four clips in order, so one name, read one to one "explode", plays
        // nothing.
        Assert.Equal(new[] { "fire_2", "boom", "collection_1", "collection" }, source.played.Select(c => c.name));
    }

    [Fact]
    public void Job18_ScreenFitsTheCanvasShowsFpsAndLaysOutIcons()
    {
        // Starting from -1 lets the assert below prove that loading sets 60.
        Application.targetFrameRate = -1;
        Assert.Equal(1, MatchAt(1920, 1080));
        Assert.Equal(60, Application.targetFrameRate);
        // "label FPS: " is 11 characters, so Substring(11) leaves the number; invariant culture
        // parses the decimal point.
        string fps = Arena.Run("wait 1", "show").Split('\n').Single(l => l.StartsWith("label FPS: "));
        // Precision 0 rounds to a whole number, so 49.5 up to 50.5 passes.
        Assert.Equal(50, double.Parse(fps.Substring(11), CultureInfo.InvariantCulture), 0);

        IconPreview icons = Arena.Find<IconPreview>("Icons");
        Assert.Equal(5, icons.icons.Length);
        // Each child's Image shows the icon at the same index, in child order.
        Assert.Equal(icons.icons, icons.transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite));
    }

    [Fact]
    public void ScreenFix_MatchesHeightFromExactly2280By1920AndWidthBelow()
    {
        // For height 1920 the switch to matching height happens exactly at width 2280.
        Assert.Equal(1, MatchAt(2280, 1920));
        Assert.Equal(0, MatchAt(2279, 1920));
    }

    [Fact]
    public void Job24_PatrolWaitsAtEachTargetAndTheSetterFollowsItsTarget()
    {
        Arena.Load();
        AILerp walker = Walker(-40, -40);
        Transform a = Point(-38, -40), b = Point(-38, -36);
        Patrol patrol = walker.gameObject.AddComponent<Patrol>();
        patrol.targets = new[] { a, b };
        patrol.delay = 1;
        // By 1 s the walker has reached a (0.2 s) and is waiting there.
        Engine.Run(1);
        Near(a, walker);
        Engine.Run(0.8f);
        // It leaves a at 1.2 s and reaches b at 1.6 s.
        Near(b, walker);
        Engine.Run(0.6f);
        // At 2.4 s it is still in its 1 s wait at b.
        Near(b, walker);
        Engine.Run(0.8f);
        // It leaves b at 2.6 s and is back at a by 3.0 s.
        Near(a, walker);

        AILerp follower = Walker(-40, -30);
        Transform target = Point(-36, -30);
        follower.gameObject.AddComponent<AIDestinationSetter>().target = target;
        Engine.Run(0.5f);
        Near(target, follower);
        target.position = new Vector3(-36, -26, 0);
        // After the target moves 4 units, the follower tracks it within 0.5 s.
        Engine.Run(0.5f);
        Near(target, follower);
    }

    [Fact]
    public void AIDestinationSetter_AnswersPathSearchesOnlyWhileEnabled()
    {
        Arena.Load();
        AILerp walker = Walker(-40, -30);
        Transform target = Point(-36, -30);
        var setter = walker.gameObject.AddComponent<AIDestinationSetter>();
        setter.target = target;
        walker.enabled = false;
        // Re-enabling the walker starts a path search, which takes its destination from the
        // setter's target.
        walker.enabled = true;
        Assert.Equal(target.position, walker.destination);

        setter.enabled = false;
        target.position = new Vector3(-30, -30, 0);
        walker.SearchPath();
        Engine.Run(1);
        // With the setter disabled, the new search leaves the old destination in place.
        Assert.Equal(new Vector3(-36, -30, 0), walker.destination);
    }
}
