/*
 * Drives a single-player match scene through scripted commands and frame steps, then asserts the
 * game's rules on the player, the AI players, food, the match clock and scoring. Every test begins
 * with Arena.Load, and the engine collection keeps xUnit from running these tests alongside the
 * other engine tests. The helpers at the top look up the player body, its health slider, food
 * prefabs and AI players by name on every access. Eat and Park set up food contact and a still AI
 * before the commands and frame steps that the asserts then check.
 */
using System.Linq;
using Pathfinding;
using TMPro;
using Together;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so sharing "engine" with
/// MultiplayerTests keeps the two classes from driving Engine at the same time.
/// </summary>
[Collection("engine")]
public class ArenaTests
{
    /// <summary>
    /// These helpers are expression-bodied, so each access looks the object up again and follows
    /// the player across reloads instead of holding a component from an earlier scene.
    /// </summary>
    static singlePlayerColliderManager Body => Arena.Find<singlePlayerColliderManager>("Player");
    static Slider PlayerHealth => Arena.Player.transform.Find("HealthSlider").GetComponent<Slider>();
    /// <summary>
    /// Takes the first prefab in the food manager's list whose tag matches; First throws when no
    /// prefab has that tag, so a mistyped tag fails the test at once.
    /// </summary>
    static GameObject FoodPrefab(string tag) => Arena.Find<singleFoodManager>("singleFoodManager").allFoodList.First(f => f.tag == tag);
    static GameObject Ai(int i) => Arena.Find("AIPlayer" + i);
    /// <summary>
    /// Builds a score row as the player's name padded with spaces to 12 characters, a tab, then the
    /// score; for example, a 7-character name gets 5 spaces. The name must be at most 12
    /// characters, because a longer one gives the string constructor a negative count and it
    /// throws.
    /// </summary>
    static string ScoreLine(int score) => Body.playerNameText.text + new string(' ', 12 - Body.playerNameText.text.Length) + "\t" + score;

    static void Eat(string tag, int count = 1)
    {
        // All pieces are spawned on the player's own position before a single frame is stepped,
        // and the callers expect every piece to have been eaten within that one frame.
        for (int i = 0; i < count; i++) Arena.Spawn(FoodPrefab(tag), Arena.Player.transform.position);
        Engine.Frame();
    }

    /// <summary>Holds an AI still at a point: its pathing off, as when it is blown back; it shoots only if asked.</summary>
    static GameObject Park(int i, Vector3 at, bool shoot = false)
    {
        GameObject ai = Ai(i);
        // Turning AILerp off stops path following, so the position set below is not pulled back
        // toward a path target.
        ai.GetComponent<AILerp>().enabled = false;
        ai.transform.Find("searchCollider").GetComponent<searchFood>().stopAllAction = !shoot;
        ai.transform.position = at;
        return ai;
    }

    [Fact]
    public void Job01_StickSetsVelocityAndAimAndReleaseKeepsIt()
    {
        Arena.Load();
        Arena.Run("stick 0.5 0.5", "wait 0.04");
        Rigidbody2D body = Arena.Player.GetComponent<Rigidbody2D>();
        // Stick input (0.5, 0.5) gives velocity (3, 3), the stick vector times 6, which is the
        // normal speed checked in Job02.
        Assert.Equal(new Vector2(3, 3), body.velocity);
        Assert.Equal(0f, Arena.Find("AimIndicator").transform.rotation.eulerAngles.z, 2);
        Arena.Run("stick 0 0", "wait 0.04");
        // A zero stick counts as release: the velocity keeps its last value and does not drop to
        // zero.
        Assert.Equal(new Vector2(3, 3), body.velocity);
    }

    [Fact]
    public void Job02_TabBoostsForTwoSecondsWithEchoesAndCoolsDown()
    {
        Arena.Load();
        Arena.Run("wait 5", "key Tab", "wait 0.5");
        singlePlayerMoveMent move = Arena.Find<singlePlayerMoveMent>("Player");
        // Half a second into the boost, speed is 10 instead of the normal 6, echoes exist, and the
        // cooldown image has begun to fill.
        Assert.Equal(10, move.speed);
        Assert.True(Arena.Count("Echo(Clone)") > 0);
        Assert.True(Arena.Find<Image>("SpeedUpCoolDown").fillAmount > 0);
        // 0.5 + 1.6 = 2.1 s puts the clock just past the two-second boost, so speed is back to 6.
        Arena.Run("wait 1.6");
        Assert.Equal(6, move.speed);
        // Pressing Tab again right after the boost has no effect while the cooldown runs, so speed
        // stays 6.
        Arena.Run("key Tab", "wait 0.1");
        Assert.Equal(6, move.speed);
    }

    [Fact]
    public void Job03_SpaceFiresALevelledBulletThatBurstsAfterOneAndAHalfSeconds()
    {
        Arena.Load();
        // The 2 s wait lets the shot interval pass first; the two Space presses together must
        // yield only one bullet, which the count below checks.
        Arena.Run("stick 1 0", "wait 2", "show", "key Space", "key Space");
        GameObject bullet = Arena.Find("Bullet(Clone)");
        Assert.Equal(1, Arena.Count("Bullet(Clone)"));
        bulletControler control = bullet.GetComponent<bulletControler>();
        Assert.Equal(Arena.Player.GetInstanceID(), control.masterID);
        Assert.Equal(Arena.Find<Text>("NameLabel").text, control.masterName);
        Assert.Equal("evolution0", bullet.GetComponent<SpriteRenderer>().sprite.name);
        // Stick (1, 0) aims along +x, and a level-0 bullet leaves at 4.8 units per second.
        Assert.Equal(4.8f, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Contains("sound fire_2", Arena.Run("show"));
        Arena.Run("wait 1.5");
        // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
        // that the bullet has burst and destroyed itself.
        Assert.True(bullet == null);
        Assert.True(Arena.Count("HitParticles(Clone)") > 0);
        Assert.Contains("sound boom", Arena.Run("show"));
        // Holding fire also shoots: the earlier bullet is gone, and exactly one new bullet exists.
        Arena.Run("fire down", "wait 0.1");
        Assert.Equal(1, Arena.Count("Bullet(Clone)"));
    }

    [Fact]
    public void Job04_EachFoodHasItsEffectTextSoundAndScore()
    {
        Arena.Load();
        // food_count is a static counter; the five pieces eaten below must lower it by exactly
        // five.
        int food = singleFoodManager.food_count;
        Eat("food");
        // One health food raises both the maximum and the current health from 100 to 101.
        Assert.Equal(101, PlayerHealth.maxValue);
        Assert.Equal(101, PlayerHealth.value);
        Eat("singleHurtFood");
        // Damage is kept as a negative health change; the base of -10 (one hit takes 100 to 90 in
        // Job06) becomes -11 after one hurt food.
        Assert.Equal(-11, bulletControler.bulletDamage);
        Eat("singleSpeedFood");
        Assert.True(Arena.Find<singlePlayerFire>("Player").bulletSpeed > 0.6f);
        Eat("singleTimeFood");
        Assert.True(Arena.Find<singlePlayerFire>("Player").timeInitBtwShot < 1.5f);
        Eat("evo");
        Assert.Equal(1, Body.evoCount);
        Assert.Equal(food - 5, singleFoodManager.food_count);
        Assert.Equal(5, Arena.Count("FloatingTextCollection(Clone)"));
        string screen = Arena.Run("show");
        // The state line counts one of each kind eaten.
        Assert.Contains("text PlayerState: 进化: 1 伤害: 1 生命: 1 速度: 1 时间: 1", screen);
        Assert.Contains("sound collection_1", screen);
        // The trailing newline tells the plain collection sound apart from collection_1.
        Assert.Contains("sound collection\n", screen);
        // Five pieces eaten give a score of 5.
        Assert.Contains(ScoreLine(5), screen);
    }

    [Fact]
    public void Job04_LateFoodGivesMoreHealthAfterTenAndMoreEvolutionAfterEight()
    {
        Arena.Load();
        // Setting both phase flags directly skips the clock times at which Job10 sees them turn
        // on.
        singleMapManager.healthFoodMoreTime = true;
        singleMapManager.levelUpgradeTime = true;
        Eat("food", 10);
        Eat("evo", 10);
        // With the phase on, ten health foods lift max health to 131–180 rather than the 110 that
        // one point each would give; the range leaves room for a gain that is not fixed.
        Assert.InRange(PlayerHealth.maxValue, 131, 180);
        // Likewise, ten evo foods give 11 to 70 evolution points instead of 10.
        Assert.InRange(Body.evoCount, 11, 70);
    }

    [Fact]
    public void Job05_EveryTwentyFiveEvoFoodEvolvesBodyColliderArrowAndBullets()
    {
        Arena.Load();
        // 25 evo foods reach the player's first evolution.
        Eat("evo", 25);
        Assert.Equal("evolution1", Arena.Player.GetComponent<SpriteRenderer>().sprite.name);
        // The first evolution grows the body collider radius to 0.76.
        Assert.Equal(0.76f, Arena.Player.GetComponent<CircleCollider2D>().radius);
        Arena.Run("wait 2", "key Space");
        GameObject bullet = Arena.Find("Bullet(Clone)");
        Assert.Equal("evolution1", bullet.GetComponent<SpriteRenderer>().sprite.name);
        // The bullet's scale is read one frame after firing; at level 1 it is 0.875.
        Arena.Run("wait 0.04");
        Assert.Equal(0.875f, bullet.transform.localScale.x, 3);
    }

    [Fact]
    public void Job05_LevelFourteenBulletsAndBodiesGetTheirCollider()
    {
        Arena.Load();
        Eat("evo", 25);
        // Passing an evo total of 14 × 25 = 350 jumps the player to level 14 without eating that
        // many pieces.
        Arena.Find<singlePlayerFire>("Player").evolution(14 * 25);
        Assert.Equal(1.14f, Arena.Player.GetComponent<CircleCollider2D>().radius);
        Arena.Run("wait 2", "key Space", "wait 0.04");
        Assert.Equal(1.14f, Arena.Find("Bullet(Clone)").GetComponent<CircleCollider2D>().radius);

        searchFood search = Ai(1).transform.Find("searchCollider").GetComponent<searchFood>();
        // AIs evolve every 32 evo: 32 gives level 1, and after one frame the call jumps to 11 × 32
        // = 352 for level 11.
        search.evolution(32);
        Engine.Frame();
        search.evolution(11 * 32);
        Assert.Equal(-0.65f, Ai(1).GetComponent<CircleCollider2D>().offset.y);
        search.evolution(14 * 32);
        // At level 14 the AI's collider radius is 1.14, the same as the player's.
        Assert.Equal(1.14f, Ai(1).GetComponent<CircleCollider2D>().radius);
        // The AI projectile is spawned by hand and given the level-14 sprite; one frame later its
        // collider radius matches that sprite.
        GameObject aiBullet = Arena.Spawn(search.projectile, Vector3.zero);
        aiBullet.GetComponent<SpriteRenderer>().sprite = search.sprites[14];
        Engine.Frame();
        Assert.Equal(1.14f, aiBullet.GetComponent<CircleCollider2D>().radius);
    }

    [Fact]
    public void Job06_PlayerBulletHurtsAnAiAndAKillRespawnsItAndCreditsTheKiller()
    {
        Arena.Load();
        Vector3 p = Arena.Player.transform.position;
        // The AI is parked 3 units along +x from the player, in the line of fire.
        GameObject ai = Park(1, p + new Vector3(3, 0, 0));
        Slider health = ai.transform.GetChild(1).GetComponent<Slider>();
        // A brief stick push aims the player along +x, and then its velocity and position are
        // reset so it shoots from where it stood.
        Arena.Run("stick 1 0", "wait 0.02", "stick 0 0");
        Arena.Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Arena.Player.transform.position = p;
        Arena.Run("wait 2", "key Space", "wait 1");
        // One player bullet at base damage takes the AI from 100 to 90 health.
        Assert.Equal(90, health.value);
        Assert.True(Arena.Count("FloatingText(Clone)") > 0);

        // At 5 health the next 10-point hit is lethal; Park again puts the AI back in the line of
        // fire.
        health.value = 5;
        Park(1, p + new Vector3(3, 0, 0));
        Arena.Run("wait 1", "key Space", "wait 1");
        // A killed AI respawns with full health at a new position.
        Assert.Equal(100, health.value);
        Assert.NotEqual(p + new Vector3(3, 0, 0), ai.transform.position);
        // Kills are keyed by the killer's instance ID as a string.
        Assert.Equal(1, SingleGameState.getKill(Arena.Player.GetInstanceID().ToString()));
        Assert.Contains("击杀敌人 !!!  + 50 ", Arena.Run("show"));
        // A kill is worth 50 points.
        Assert.Contains(ScoreLine(50), Arena.Run("show"));
    }

    [Fact]
    public void Job06_LevelWingsFollowKillCounts()
    {
        Arena.Load();
        var wings = Body.levelWing;
        // Each pair is a kill count and the only wing index that should be active; for example, 3
        // kills shows wing 0 alone and 45 shows wing 5, and the Where query checks that none of
        // the other six wings is on.
        foreach (var (kills, wing) in new[] { (3, 0), (8, 1), (15, 2), (20, 3), (30, 4), (45, 5) })
        {
            Body.updateLevelWing(kills);
            Assert.Equal(new[] { wing }, Enumerable.Range(0, 6).Where(i => wings[i].activeSelf));
        }
    }

    [Fact]
    public void Job07_AisRoamEatShootAndSpeedUp()
    {
        Arena.Load();
        Vector3 start = Ai(2).transform.position;
        // AI 1 stays parked 4 units from the player with shooting on, while AI 2 keeps pathing and
        // so should have moved after ten seconds.
        Park(1, Arena.Player.transform.position + new Vector3(4, 0, 0), shoot: true);
        Arena.Run("wait 10");
        Assert.NotEqual(start, Ai(2).transform.position);
        // Either a live AI bullet or lost player health counts, because a bullet may already have
        // hit and gone.
        Assert.True(Arena.Count("AIBullet(Clone)") > 0 || Arena.Player.transform.Find("HealthSlider").GetComponent<Slider>().value < 100);
        searchFood search = Ai(2).transform.Find("searchCollider").GetComponent<searchFood>();
        Assert.Equal(search.speed, Ai(2).GetComponent<AILerp>().speed);
        // Steps at most 500 frames, stopping early once AI 2 starts its own speed-up.
        for (int i = 0; i < 500 && !search.speedup; i++) Engine.Frame();
        Arena.Run("wait 0.2");
        // During the speed-up, maxSpeed is 10.
        Assert.Equal(10, Ai(2).GetComponent<AILerp>().maxSpeed);
        Assert.True(Arena.Count("Echo(Clone)") > 0);
    }

    [Fact]
    public void Job07_AnAiEatsEveryKindAndEvolvesEveryThirtyTwoEvo()
    {
        Arena.Load();
        GameObject ai = Park(3, new Vector3(0, 0, 0));
        AIColliderController control = ai.GetComponent<AIColliderController>();
        Slider health = ai.transform.GetChild(1).GetComponent<Slider>();
        foreach (string tag in new[] { "food", "singleHurtFood", "singleSpeedFood", "singleTimeFood" })
            Arena.Spawn(FoodPrefab(tag), ai.transform.position);
        // 32 evo foods are exactly one AI evolution step.
        for (int i = 0; i < 32; i++) Arena.Spawn(FoodPrefab("evo"), ai.transform.position);
        // All 36 pieces sit on the AI when this single frame is stepped, so they are all eaten in
        // it.
        Engine.Frame();
        Assert.Equal(101, health.maxValue);
        Assert.Equal(-10.5f, control.bulletDamage);
        Assert.True(control.bulletSpeed > 8.5f);
        Assert.True(control.shotBtwTime < 1.5f);
        Assert.Equal("evolution1", ai.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Job07_AnAiFleesAMonster()
    {
        Arena.Load();
        GameObject ai = Ai(1);
        ai.transform.position = new Vector3(50, 30, 0);
        Arena.Find("Monster").transform.position = new Vector3(55, 30, 0);
        // With speed 0 the monster stays 5 units to the AI's right, so the flee check sees a fixed
        // threat.
        Arena.Find<PATROLAISYSTEM>("MonsterAI").speed = 0;
        Engine.Frame();
        // A destination left of x = 50 means the AI is heading away from the monster at x = 55.
        Assert.True(ai.GetComponent<AILerp>().destination.x < 50);
    }

    [Fact]
    public void Job08_AiBulletsHurtAndDeathShowsThePanelWithVideoIconFromTheFifth()
    {
        Arena.Load();
        Vector3 p = Arena.Player.transform.position;
        GameObject ai = Park(1, p + new Vector3(3, 0, 0), shoot: true);
        Arena.Run("wait 8");
        Assert.True(PlayerHealth.value < 100);
        // The AI's first child holds its name text, and the body records that name as its last
        // attacker.
        string killer = ai.transform.GetChild(0).GetComponent<Text>().text;
        Assert.Equal(killer, Body.projectileMasterName);

        GameObject panel = Arena.Find("GameOverWhenGaming");
        // Over five deaths in a row, each panel names the killer, and the video icon shows only on
        // the fifth.
        for (int death = 1; death <= 5; death++)
        {
            Body.getHurt(-1000);
            Assert.False(Arena.Player.activeSelf);
            Assert.True(Arena.Find("GameOverWhenGaming").activeSelf);
            Assert.Equal(death == 5, Arena.Find("playVideoIcon").activeSelf);
            Assert.Contains("你已被 " + killer + " 击杀", Arena.Run("show"));
            Arena.Run("click reborn", "wait 0.1");
        }
    }

    [Fact]
    public void Job09_ReviveIsFreeFourTimesThenThroughAnAdAndTheButtonsLoadScenes()
    {
        Arena.Load();
        Arena.Run("wait 0.1");
        // AdsShown is a running count, so the test compares against its value at the start.
        int ads = TGSDK.AdsShown.Count;
        for (int i = 1; i <= 5; i++)
        {
            Body.getHurt(-1000);
            Arena.Run("wait 0.1", "click reborn", "wait 0.1");
            Assert.True(Arena.Player.activeSelf);
            Assert.False(Arena.Find("GameOverWhenGaming").activeSelf);
            Assert.Equal(PlayerHealth.maxValue, PlayerHealth.value);
            // The first four revives show no ad, and the fifth shows exactly one.
            Assert.Equal(i == 5 ? 1 : 0, TGSDK.AdsShown.Count - ads);
        }
        Body.getHurt(-1000);
        // Time scale is set to 0 here so that the replay button's reset to 1 can be seen.
        Time.timeScale = 0;
        // After five revives, the revive button's label shows a count of 0.
        Assert.Contains("text RebornText: 复活 (0)", Arena.Run("wait 0.1", "show"));
        Arena.Run("click rePlayGame", "wait 0.02");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Arena.Player.activeSelf);
        Body.getHurt(-1000);
        Arena.Run("click backToMainMenu", "wait 0.02");
        Assert.Equal("MainMenu", Engine.ActiveScene);
    }

    /// <summary>Moves the match clock on by so many seconds in one frame.</summary>
    static void Advance(singleMapManager map, float seconds)
    {
        // Each frame is taken as 0.02 s multiplied by speed, so speed = seconds / 0.02 moves the
        // clock that far in one frame; for example, 476 s gives a speed of 23800. Speed is put
        // back to 1 afterwards.
        map.speed = seconds / 0.02f;
        Engine.Frame();
        map.speed = 1;
    }

    [Fact]
    public void Job10_ClockCountsAndItsPhasesTurnOn()
    {
        Arena.Load();
        // The extra 0.02 s lets the clock tick over to show 3 seconds.
        Arena.Run("wait 3.02");
        Assert.Contains("text Clock: 00:00:03", Arena.Run("show"));
        singleMapManager map = Arena.Find<singleMapManager>("singleMapManager");
        // At about 3 + 476 = 479 s the upgrade phase is still off, and two seconds later it is on.
        Advance(map, 476);
        Assert.False(singleMapManager.levelUpgradeTime);
        Advance(map, 2);
        Assert.True(singleMapManager.levelUpgradeTime);
        Assert.False(singleMapManager.healthFoodMoreTime);
        // 120 s later, at about 601 s, the health-food phase is on.
        Advance(map, 120);
        Assert.True(singleMapManager.healthFoodMoreTime);
        // 108.5 s more, about 709.5 s, stops just short of the warning phase.
        Advance(map, 108.5f);
        Assert.False(singleMapManager.warningTime);
        Image flash = Arena.Find<Image>("DamageFlash");
        int flashes = 0;
        // 300 frames cover about 6 s, taking the clock into the warning phase; in exactly three of
        // those frames the flash image has the warning color.
        for (int i = 0; i < 300; i++) { Engine.Frame(); if (flash.color == map.damageFlashColor) flashes++; }
        Assert.True(singleMapManager.warningTime);
        Assert.Equal(3, flashes);
        Assert.False(singleMapManager.finalFightTime);
        Arena.Run("wait 5");
        // About 709.5 + 6 + 5 = 720.5 s brings the final fight, with the clock showing 00:12:0 and
        // a last digit.
        Assert.True(singleMapManager.finalFightTime);
        Assert.Contains("text Clock: 00:12:0", Arena.Run("show"));
    }

    [Fact]
    public void Job11_OutsideTheCircleHurtsAndTheLastOneLeftEndsTheMatch()
    {
        Arena.Load();
        // The player at (53, 30) stays unharmed in this test while the AI parked at (-20, -10)
        // loses health, which marks the first point as inside the circle and the second as
        // outside.
        Arena.Player.transform.position = new Vector3(53, 30, 0);
        GameObject ai = Park(1, new Vector3(-20, -10, 0));
        Arena.Run("wait 0.1");
        singleMapManager.finalFightTime = true;
        Arena.Run("wait 1");
        Assert.Equal(100, PlayerHealth.value);
        Assert.True(ai.transform.GetChild(1).GetComponent<Slider>().value < 100);
        Assert.Equal(4, SingleGameState.PlayerCount);
        // Killing the other three AIs leaves the player as the last one, which stops time and
        // shows the game-over text.
        for (int i = 1; i <= 3; i++) Ai(i).GetComponent<AIColliderController>().getHurt(-1000);
        Arena.Run("wait 0.3");
        Assert.Equal(1, SingleGameState.PlayerCount);
        Assert.False(Ai(1).activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("text GameOverText: ", Arena.Run("show"));
        Assert.Equal(new Vector3(50.5f, 27.2f, 0), Arena.Player.transform.position);
    }

    [Fact]
    public void Job11_OutsideTheCircleHurtsSixASecondAtAnyFrameRate()
    {
        Arena.Load();
        // All three AIs are parked far away, so only the player's health changes.
        for (int i = 1; i <= 3; i++) Park(i, new Vector3(120, 60, 0));
        Arena.Player.transform.position = new Vector3(-20, -10, 0);
        singleMapManager.finalFightTime = true;
        foreach (float scale in new[] { 0.5f, 1f })
        {
            Time.timeScale = scale;
            float before = PlayerHealth.value;
            // The argument is 1/scale, which is 2 at half speed, so each pass covers one second of
            // game time; a loss of 6 at both scales shows the damage follows game time rather than
            // the frame count.
            Engine.Run(1 / scale);
            Assert.Equal(before - 6, PlayerHealth.value, 2);
        }
    }

    [Fact]
    public void Job11_GameOverTextNamesTheWinnerOrTheRank()
    {
        Arena.Load();
        singleMapManager.finalFightTime = true;
        Arena.Player.transform.position = new Vector3(53, 30, 0);
        for (int i = 1; i <= 3; i++)
        {
            // Every AI is credited as killed by the player's name, so the player wins.
            Ai(i).GetComponent<AIColliderController>().projectileMasterName = Body.playerNameText.text;
            Ai(i).GetComponent<AIColliderController>().getHurt(-1000);
        }
        Arena.Run("wait 0.3");
        Assert.StartsWith("恭喜 ! 您成为了元素之神 !", Arena.Find<TextMeshProUGUI>("GameOverText").text);

        // In the second case, AI 2 and then the player are killed by AI 1, which leaves two
        // players alive, and the text shows rank 2 with no score and no kills.
        Arena.Load();
        singleMapManager.finalFightTime = true;
        SingleGameState state = Arena.Find<SingleGameState>("SingleGameState");
        string killer = Ai(1).transform.GetChild(0).GetComponent<Text>().text;
        Ai(2).GetComponent<AIColliderController>().projectileMasterName = killer;
        Ai(2).GetComponent<AIColliderController>().getHurt(-1000);
        Body.projectileMasterName = killer;
        Body.getHurt(-1000);
        Assert.Equal("您的排名是第 2 名\n得分  0\n击杀  0", Arena.Find<TextMeshProUGUI>("GameOverText").text);
    }

    [Fact]
    public void Job12_FoodStartsAtFortyEachAndComesInBatchesByTheCountRules()
    {
        Arena.Load();
        // Five kinds of 40 each make 200 pieces; the ranges 202–208 in total and 40–48 per kind
        // allow a few extra.
        Assert.InRange(singleFoodManager.food_count, 202, 208);
        Assert.Equal(singleFoodManager.food_count, Engine.SceneObjects().Count(g => g.name.EndsWith("Food(Clone)")));
        Assert.All(new[] { "evo", "food", "singleHurtFood", "singleSpeedFood", "singleTimeFood" },
            t => Assert.InRange(Engine.SceneObjects().Count(g => g.tag == t), 40, 48));
        // Starting from 50, batches within 1.5 s bring the count to 70–74.
        singleFoodManager.food_count = 50;
        Arena.Run("wait 1.5");
        Assert.InRange(singleFoodManager.food_count, 70, 74);
        // At 210 the count does not grow, and the range allows for pieces eaten in the meantime.
        singleFoodManager.food_count = 210;
        Arena.Run("wait 1.5");
        Assert.InRange(singleFoodManager.food_count, 205, 210);
        singleMapManager.healthFoodMoreTime = true;
        singleFoodManager.food_count = 150;
        int health = Engine.SceneObjects().Count(g => g.tag == "food");
        Arena.Run("wait 1.5");
        // With the health-food phase on, batches from 150 add 3 to 13 health food within 1.5 s.
        Assert.InRange(Engine.SceneObjects().Count(g => g.tag == "food") - health, 3, 13);
    }

    [Fact]
    public void Job13_NamesAreDistinctAndThePanelRanksScoresAndKills()
    {
        Arena.Load();
        var names = Engine.SceneObjects().Where(g => g.name == "NameLabel").Select(g => g.GetComponent<Text>().text).ToList();
        // All four name labels are distinct.
        Assert.Equal(4, names.Distinct().Count());
        SingleGameState state = Arena.Find<SingleGameState>("SingleGameState");
        // Scores of 7 for the third name and 3 for the second put them first and second in the
        // panel.
        state.addScore(names[2], 7);
        state.addScore(names[1], 3);
        state.updateScoreRankPanel();
        string[] lines = Arena.Find<TextMeshProUGUI>("ScoreRank").text.Split('\n');
        Assert.StartsWith("1. " + names[2], lines[0]);
        Assert.StartsWith("2. " + names[1], lines[1]);
        Assert.Equal(1, state.getScoreRank(names[2]));
        // An unknown name gets rank 9.
        Assert.Equal(9, state.getScoreRank("nobody"));
        SingleGameState.addKill("7");
        SingleGameState.addKill("8");
        SingleGameState.addKill("8");
        // Kill ranks order by count: "8" with two kills is first, "7" with one is second, and a
        // key with no kills gets 0.
        Assert.Equal(1, SingleGameState.getKillRank("8"));
        Assert.Equal(2, SingleGameState.getKillRank("7"));
        Assert.Equal(0, SingleGameState.getKillRank("9"));
    }
}
