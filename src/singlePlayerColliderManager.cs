/*
 * Tracks the single player's health and upgrades and reacts to what the player touches. Touching
 * tagged food destroys it, lowers the shared food_count, raises one counter and the matching stat
 * (health slider, shared bullet damage, bullet speed, shot delay or evolution), adds score and
 * refreshes the HUD. Health lives in the slider: getHurt adds a signed value and calls dead at
 * zero or below, which credits projectileMaster with a kill and 50 points. During
 * singleMapManager.finalFightTime, Update drains health every frame outside the safe circle and
 * flashes damageImage about every 2 seconds.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class singlePlayerColliderManager : MonoBehaviour
{
    public GameObject floatingText;
    public GameObject floatingTextCollection;
    public bool isInSafeCircle;
    public int eatFoodCount;
    public int hurtFoodCount;
    public int speedFoodCount;
    public int timeFoodCount;
    public TextMeshProUGUI playerStateText;
    public Slider slider;
    public int projectileMaster; // 被杀死时加积分, 插入在子弹中，一条命最多一直计算最新的被击中事件。
    public string projectileMasterName;
    public float health;
    public float bulletDamage; //子弹伤害
    public float bulletSpeed;  //子弹速度
    public float shotBtwTime; //两次攻击之间的时间
    public float bulletSpeedMax;
    public float shotBtwTimeMin;
    public int evoCount;//玩家进化等级
    private int deadCount=0;
    private int killCount;
    private int formatHealth;
    public Text playerHealthText;
    public Text playerNameText;
    private SingleGameState gamestateScript;
    public List<GameObject> levelWing = new List<GameObject>();//等级翅膀: 梦灵级, 天灵级, 幻灵级, 王灵级, 圣灵级, 神灵级
    public GameObject mainCam;
    public GameObject GameOverWhenGaming;
    public TextMeshProUGUI deadDisplayText;
    public GameObject playVideoIcon,normalPlayIcon;
    /// <summary>
    /// Countdown for the damage flash. SetDT flags a flash only once it reaches 0 and then restarts
    /// it at 2, and Update lowers it only while the player is outside the safe circle.
    /// </summary>
    private float timeBtwWarningWhenHurt=2f;//危险克制时间间隔
    public Image damageImage;
    public Color damageFlashColor;
    public bool damaged;
    private int setDcount;
    /// <summary>
    /// bulletSpeed is pushed to singlePlayerFire so the first shots use 0.6, and
    /// updateFoodCollection fills the HUD text before the first frame.
    /// </summary>
    void Awake()
    {  //游戏开始阶段阶段设置
        gamestateScript = FindObjectOfType<SingleGameState>();
        // 最大速度 5
        bulletSpeedMax = 5f;
        shotBtwTimeMin = 0.2f;
        deadCount = 0;
        bulletSpeed = 0.6f;
        // 设置攻击速度
        shotBtwTime = 1.5f;
        // 设置玩家的slider
        slider.value = 100;
        //设置玩家血量
        health = 100f;
        //设置玩家子弹伤害
        bulletDamage = -10f;
        //设置玩家进化等级
        evoCount=0;
        isInSafeCircle = false;
        // 初始化发射子弹的相关参数
        gameObject.GetComponent<singlePlayerFire>().bulletSpeed = bulletSpeed;
        updateFoodCollection();
    }
    void Update()
    {
        // Outside the safe circle, SetDT runs before the countdown drops, so a flash fires on the
        // frame after the timer reaches 0 or below. Inside the safe circle, the overlay only
        // fades.
        if (singleMapManager.finalFightTime)
        {
            // 伤害 --交给updateHP// 如果在撤离点,恢复 
            if (!isInSafeCircle)
            {
                SetDT();
                damageFlash();
                // 6 a second: 0.1 a frame at the 60 frames a second that ShowFPS sets.
                getHurt(-6f * Time.deltaTime);
                timeBtwWarningWhenHurt-=Time.deltaTime;
            }
            else
            {
                if(damageImage.color != Color.clear)
                {
                    damageImage.color=Color.Lerp(damageImage.color,Color.clear,0.5f*Time.deltaTime);
                }
            }
        }
    }
    /// <summary>
    /// Shows the flash color for the one frame that damaged is set, then clears the flag so later
    /// frames fade the overlay toward clear by 0.5 times the frame time.
    /// </summary>
    public void damageFlash()
    {
        if (damaged)
            damageImage.color=damageFlashColor;
        else
            damageImage.color=Color.Lerp(damageImage.color,Color.clear,0.5f*Time.deltaTime);
        damaged=false;
    } 
    public void SetDT()
    {
        if (timeBtwWarningWhenHurt > 0)
        {
            return;
        }
        damaged=true;
        timeBtwWarningWhenHurt=2f;
    }
    /// <summary>
    /// Reads the kill count by this object's instance ID turned into a string, the same
    /// int-to-string key form that dead passes to addKill. killCount is cached here for dead's
    /// message.
    /// </summary>
    public void updateFoodCollection()
    {
        killCount = SingleGameState.getKill(gameObject.GetInstanceID().ToString());
        formatHealth = (int)slider.value;
        playerHealthText.text = formatHealth.ToString() + " / " + slider.maxValue.ToString();
        playerStateText.text = "进化: " + evoCount.ToString() + " 伤害: " + hurtFoodCount.ToString() +
                               " 生命: " + eatFoodCount.ToString() + " 速度: " + speedFoodCount.ToString() +
                               " 时间: " + timeFoodCount.ToString() + " 击杀: " + killCount.ToString() + " 死亡: " + deadCount.ToString();
    }
    /// <summary>
    /// Each band turns on one of six wings and turns off the one below it. For example, 3 to 7
    /// kills show levelWing[0], 8 to 14 switch to levelWing[1], and 45 or more show levelWing[5];
    /// under 3 changes nothing.
    /// </summary>
    public void updateLevelWing(int killCount) //更新等级翅膀的函数
    {
        if (killCount >= 3 && killCount < 8)
        {
            levelWing[0].SetActive(true);
        }
        else if (killCount >= 8 && killCount < 15)
        {
            levelWing[0].SetActive(false);
            levelWing[1].SetActive(true);
        }
        else if (killCount >= 15 && killCount < 20)
        {
            levelWing[1].SetActive(false);
            levelWing[2].SetActive(true);
        }
        else if (killCount >= 20 && killCount < 30)
        {
            levelWing[2].SetActive(false);
            levelWing[3].SetActive(true);
        }
        else if (killCount >= 30 && killCount < 45)
        {
            levelWing[3].SetActive(false);
            levelWing[4].SetActive(true);
        }
        else if (killCount >= 45)
        {
            levelWing[4].SetActive(false);
            levelWing[5].SetActive(true);
        }

    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "food")
        {
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            // maxValue is raised before value because a Unity Slider clamps value to its range.
            // For example, at 100 / 100 a 5-point food gives 105 / 105. Integer Range(1, 9) yields
            // 1 to 8.
            if (singleMapManager.healthFoodMoreTime)
            {
                // 生命值食物是1-8点生命
                int disvalue = UnityEngine.Random.Range(1, 9);
                eatFoodCount += disvalue;
                slider.maxValue += disvalue;
                slider.value += disvalue;
                gamestateScript.addScore(playerNameText.text, disvalue);
                // floatingText only gates the popup; the object spawned is the
                // floatingTextCollection prefab.
                if (floatingText)
                {
                    showFloatingText(floatingTextCollection, "生命 + " + disvalue);
                }
            }
            else
            {
                // 生命值食物是1
                eatFoodCount++;
                slider.maxValue += 1;
                slider.value += 1;
                gamestateScript.addScore(playerNameText.text, 1);
                if (floatingText)
                {
                    showFloatingText(floatingTextCollection, "生命 + 1 ");
                }
            }
            gamestateScript.updateScoreRankPanel();
            SoundManager.playSound("collection");
            updateFoodCollection();
        }
        else if (collision.transform.tag == "singleHurtFood")
        {
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            // Damage grows through bulletControler's static value, which all bulletControler
            // instances share, not through this class's own bulletDamage field.
            hurtFoodCount += 1;
            // 子弹伤害增加1
            bulletControler.bulletDamage += -1f;
            gamestateScript.addScore(playerNameText.text, 1);
            gamestateScript.updateScoreRankPanel();
            SoundManager.playSound("collection_hurtfood");
            if (floatingText)
            {
                showFloatingText(floatingTextCollection, "伤害 + 1 ");
            }
            updateFoodCollection();
        }
        else if (collision.transform.tag == "singleSpeedFood")
        {
            // 速度最大5
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            speedFoodCount += 1;
            // Speed grows only while it is below bulletSpeedMax and can pass it by one step. For
            // example, 4.998 plus 0.006 gives 5.004, and the next speed food sets it back to 5.
            if (bulletSpeed < bulletSpeedMax)
            {
                bulletSpeed += UnityEngine.Random.Range(0.0025f, 0.008f);
            }
            else
            {
                bulletSpeed = bulletSpeedMax;
            }
            gamestateScript.addScore(playerNameText.text, 1);
            gamestateScript.updateScoreRankPanel();
            gameObject.GetComponent<singlePlayerFire>().bulletSpeed = bulletSpeed;
            SoundManager.playSound("collection_hurtfood");
            if (floatingText)
            {
                showFloatingText(floatingTextCollection, "速度 + 1 ");
            }
            updateFoodCollection();

        }
        else if (collision.transform.tag == "singleTimeFood")
        {
            // 时间减小+射击延迟一直减小到0.2秒
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            timeFoodCount += 1;
            // The delay falls by 0.01 to 0.02 per food while it is above shotBtwTimeMin. For
            // example, 0.205 can drop to 0.19, and the next time food sets it to 0.2;
            // singlePlayerFire gets it through timeInitBtwShot.
            if (shotBtwTime > shotBtwTimeMin)
            {
                shotBtwTime += UnityEngine.Random.Range(-0.02f, -0.01f);
            }
            else
            {
                shotBtwTime = shotBtwTimeMin;
            }
            gamestateScript.addScore(playerNameText.text, 1);
            gamestateScript.updateScoreRankPanel();
            gameObject.GetComponent<singlePlayerFire>().timeInitBtwShot = shotBtwTime;
            updateFoodCollection();
            if (floatingText)
            {
                // The movement speed-up interval shortens by 0.02 for each of the first 100 time
                // foods, and only when floatingText is set, since this step sits inside that
                // check.
                if (timeFoodCount <= 100)
                {
                    transform.GetComponent<singlePlayerMoveMent>().initTimeBtwSpeedUp += -0.02f; //加速
                }
                showFloatingText(floatingTextCollection, "时间 + 1 ");
            }
            SoundManager.playSound("collection");

        }
        else if (collision.transform.tag == "evo")
        {
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            // levelUpgradeTime gives 1 to 7 levels per evo item. singlePlayerFire.evolution
            // receives the running total, not the increment.
            if (singleMapManager.levelUpgradeTime)
            {
                // 1-7级
                int disvalue = UnityEngine.Random.Range(1, 8);
                evoCount += disvalue;
                gamestateScript.addScore(playerNameText.text, disvalue);
                if (floatingText)
                {
                    showFloatingText(floatingTextCollection, "进化 + " + disvalue);
                }
            }
            else
            {
                evoCount += 1;
                gamestateScript.addScore(playerNameText.text, 1);
                if (floatingText)
                {
                    showFloatingText(floatingTextCollection, "进化 + 1 ");
                }
            }
            SoundManager.playSound("collection");
            gamestateScript.updateScoreRankPanel();
            gameObject.GetComponent<singlePlayerFire>().evolution(evoCount);
            updateFoodCollection();

        }
        else if (collision.transform.tag == "monsterProjectile")
        {
            // A fixed 10 points of damage per monsterProjectile contact; the projectile is not
            // destroyed here.
            getHurt(-10f);
        }
    }
    public void setSafe(bool ifsafe)
    {
        isInSafeCircle = ifsafe;
    }
    public void showkilledtext()
    {
        GameObject txt = Instantiate(floatingTextCollection, transform.position, Quaternion.identity, transform);
        txt.GetComponent<TextMesh>().text = "击杀敌人 !!!  + 50 ";
    }
    void showFloatingText(GameObject floatT, string value)
    {
        GameObject txt = Instantiate(floatT, transform.position, Quaternion.identity, transform);
        txt.GetComponent<TextMesh>().text = value;
    }
    /// <summary>
    /// Positive values heal and negative ones hurt, both through slider.value. The popup is skipped
    /// during the final fight, where Update calls this every frame.
    /// </summary>
    public void getHurt(float value)
    {
        slider.value += value;
        if (floatingText && !singleMapManager.finalFightTime)
        { showFloatingText(floatingText, value.ToString()); };
        updateFoodCollection();
        if (slider.value <= 0)
        {
            dead();
        }
    }
    /// <summary>
    /// From the fifth death on, the video icon replaces the normal play icon. The kill and 50
    /// points go to whoever projectileMaster and projectileMasterName last named.
    /// </summary>
    void dead()
    {
        deadCount++;
        if(deadCount>=5)
        {
            playVideoIcon.SetActive(true);
            normalPlayIcon.SetActive(false);
        }
        SingleGameState.addKill(projectileMaster.ToString());
        SingleGameState.updateLevelWing(projectileMaster);
        gamestateScript.addScore(projectileMasterName, 50);
        // In the final fight the player is removed: PlayerCount drops, the scene camera replaces
        // the player camera, and the object leaves playersObj before the final panel opens.
        // Otherwise the score shown is the sum of the five counters, for example 2 + 3 + 1 + 4 +
        // 10 = 20.
        if (singleMapManager.finalFightTime)
        {
            SingleGameState.PlayerCount--;
            gameObject.GetComponent<singlePlayerMoveMent>().plCam.SetActive(false);
            gameObject.GetComponent<singlePlayerMoveMent>().sceneCam.SetActive(true);
            gameObject.SetActive(false);
            SingleGameState.playersObj.Remove(gameObject);
            gamestateScript.ShowFinalGameOverPanel();
        }
        else
        {
            gameObject.SetActive(false);
            mainCam.SetActive(true);
            deadDisplayText.text = "你已被 " + projectileMasterName + " 击杀\n得分 : " + (evoCount + hurtFoodCount + timeFoodCount + speedFoodCount + eatFoodCount).ToString() + "\n击杀 : " + killCount.ToString();
            GameOverWhenGaming.SetActive(true);
        }
    }
}
