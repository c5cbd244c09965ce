/*
 * Runs one AI player's health, pickups and death. The slider serves as health: getHurt adds a
 * signed value to it, so negative values hurt, and food raises both maxValue and value. A pickup
 * destroys the food and lowers the shared food count. Most pickups also remove it from the
 * searchCollider child's searchFood list. Each pickup adds score through SingleGameState and
 * copies any changed shot stat into that searchFood. At zero health dead() credits the recorded
 * killer, then either removes the AI during the final fight or respawns it at a random map point.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using UnityEngine.UI;

public class AIColliderController : MonoBehaviour
{
    public GameObject floatingText;
    public Slider slider;
    public AILerp ail;
    public IAstarAI ai;
    public int projectileMaster;
    public string projectileMasterName;
    public List<GameObject> levelWing = new List<GameObject>();
    public List<Sprite> sprites = new List<Sprite>();
    public bool isInSafeCircle;

    public float bulletDamage;
    public float bulletSpeed;
    public float shotBtwTime;
    public float bulletSpeedMax;
    public float shotBtwTimeMin;
    public int evoCount;
    public GameObject singlePlayer;
    public Text singlePlayerText;
    public Text playerNameText;
    /// <summary>
    /// Found once in Awake; every score update goes through this instance, while kill counts and
    /// the player list use SingleGameState statics.
    /// </summary>
    private SingleGameState gamestateScript;

    void Awake()
    {
        gamestateScript = FindObjectOfType<SingleGameState>();
        // bulletSpeed climbs from 8.5 toward the cap of 38 and shotBtwTime falls from 1.5 toward
        // the floor of 0.35 as speed and time food are eaten; bulletDamage starts negative,
        // matching getHurt, which adds its value to health.
        bulletSpeedMax = 38f;
        shotBtwTimeMin = 0.35f;
        bulletSpeed = 8.5f;
        shotBtwTime = 1.5f;
        bulletDamage = -10f;
        evoCount = 0;
        isInSafeCircle = false;
        // Spawns at a random point inside the singleMapManager bounds, the same rule dead() uses
        // for respawning.
        transform.position = new Vector3(Random.Range(singleMapManager.Xmin, singleMapManager.Xmax), Random.Range(singleMapManager.Ymin, singleMapManager.Ymax), 0);
        ai = GetComponentInParent<IAstarAI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (singleMapManager.finalFightTime && !isInSafeCircle)//最后决斗阶段
        {
            // 6 a second: 0.1 a frame at the 60 frames a second that ShowFPS sets.
            getHurt(-6f * Time.deltaTime);

        }
    }
    /// <summary>
    /// Shows one wing per kill tier and hides the previous tier's wing: 3–7 kills show
    /// levelWing[0], 8–14 [1], 15–19 [2], 20–29 [3], 30–44 [4], 45 and up [5]. Example: killCount
    /// 10 hides [0] and shows [1]. Below 3 nothing changes, and the list needs six entries.
    /// </summary>
    public void updateLevelWing(int killCount)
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
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "playerProjectile")
        {
            // The shooter's ID and name are stored before damage so that dead(), reached from
            // getHurt, credits this bullet's owner.
            projectileMaster = collision.transform.GetComponent<bulletControler>().masterID;
            projectileMasterName = collision.transform.GetComponent<bulletControler>().masterName;
            // Damage comes from bulletControler's static bulletDamage, so every such bullet deals
            // the same amount.
            getHurt(bulletControler.bulletDamage);
        }

        if (collision.transform.tag == "food")
        {
            Destroy(collision.gameObject);
            transform.Find("searchCollider").GetComponent<searchFood>().foodObjs.Remove(collision.transform);
            singleFoodManager.food_count--;
            if (singleMapManager.healthFoodMoreTime)//如果时限时病毒加倍时
            {
                // Integer Random.Range excludes the upper bound, so this adds 1 to 8 to both max
                // and current health and the same amount of score.
                int healthFood = Random.Range(1, 9);
                slider.maxValue += healthFood;
                slider.value += healthFood;
                gamestateScript.addScore(playerNameText.text, healthFood);//*****增加分数
            }
            else
            {
                slider.maxValue += 1f;
                slider.value += 1f;
                gamestateScript.addScore(playerNameText.text, 1);//*****增加分数
            }
            gamestateScript.updateScoreRankPanel();
        }
        else if (collision.transform.tag == "singleHurtFood")
        {
            singleFoodManager.food_count--;
            Destroy(collision.gameObject);
            transform.Find("searchCollider").GetComponent<searchFood>().foodObjs.Remove(collision.transform);//清除探测碰撞食物列表
            // Each hurt food makes this AI's bulletDamage 0.5 more negative, e.g. -10 becomes
            // -10.5.
            bulletDamage += -0.5f;
            gamestateScript.addScore(playerNameText.text, 1);//*****增加分数
            gamestateScript.updateScoreRankPanel();
        }
        else if (collision.transform.tag == "singleSpeedFood")
        {

            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            // Speed rises by 0.03–0.13 per pickup while under the cap; it can pass 38 by one step,
            // e.g. 37.95 + 0.1 = 38.05, and the next pickup sets it to 38.
            if (bulletSpeedMax > bulletSpeed)
                bulletSpeed += Random.Range(0.03f, 0.13f);
            else
                bulletSpeed = bulletSpeedMax;

            gamestateScript.addScore(playerNameText.text, 1);//*****增加分数
            gamestateScript.updateScoreRankPanel();

            //同步探测物体的数值
            transform.Find("searchCollider").GetComponent<searchFood>().bulletSpeed = bulletSpeed;


        }
        else if (collision.transform.tag == "singleTimeFood")
        {

            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            // Shot interval drops by up to 0.025 per pickup while above 0.35 and is set to 0.35
            // once at or below it.
            if (shotBtwTime > shotBtwTimeMin)
                shotBtwTime += Random.Range(-0.025f, 0f);
            else
                shotBtwTime = shotBtwTimeMin;

            gamestateScript.addScore(playerNameText.text, 1);//*****增加分数
            gamestateScript.updateScoreRankPanel();

            //同步探测物体的数值
            transform.Find("searchCollider").GetComponent<searchFood>().initTimeBtwShots = shotBtwTime;
            // The searchFood copy gets an extra 0.02 cut only when its initTimeBtwSpeedUp is at
            // least 3; shotBtwTime itself keeps its value.
            if (transform.Find("searchCollider").GetComponent<searchFood>().initTimeBtwSpeedUp >= 3f)
            {
                transform.Find("searchCollider").GetComponent<searchFood>().initTimeBtwShots -= 0.02f;
            }

        }
        else if (collision.transform.tag == "evo")
        {
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
            if (singleMapManager.levelUpgradeTime)//每次吃分后额外奖励
            {
                int evoFood = Random.Range(1, 10);
                evoCount += evoFood;
                gamestateScript.addScore(playerNameText.text, evoFood);//*****增加分数
            }
            else
            {
                evoCount++;
                gamestateScript.addScore(playerNameText.text, 1);//*****增加分数
            }
            gamestateScript.updateScoreRankPanel();
            // evolution receives the running total, not the amount just added.
            transform.Find("searchCollider").GetComponent<searchFood>().evolution(evoCount);
        }
    }

    /// <summary>
    /// Repeats bullet damage for each physics step the bullet stays in contact.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "playerProjectile")
        {
            projectileMaster = collision.transform.GetComponent<bulletControler>().masterID;
            projectileMasterName = collision.transform.GetComponent<bulletControler>().masterName;
            getHurt(bulletControler.bulletDamage);
        }
    }


    private void showFloatingText(string value)
    {
        GameObject fT= Instantiate(floatingText, transform.position, Quaternion.identity, transform);
        fT.GetComponent<TextMesh>().text = value;
    }

    /// <summary>
    /// Adds value to health, so callers pass negative numbers to hurt. Floating text is skipped
    /// during the final fight, when Update drains health every frame. Any result at or below 0
    /// calls dead().
    /// </summary>
    public void getHurt(float value)
    {
        slider.value += value;
        if (floatingText != null && !singleMapManager.finalFightTime)
        {
            showFloatingText(value.ToString());
        }

        if (slider.value <= 0) dead();
    }

    public void beingExplosion()
    {
        ail.enabled = false;//被炸到时停下来
        // AILerp is switched off for 1 second; resume is called by name, so renaming that method
        // would leave the AI stopped.
        Invoke("resume", 1f);
    }
    private void resume()
    {
        ail.enabled = true;
    }
    /// <summary>
    /// Kill credit, the human player's notice, the killer's wing update and 50 points all happen
    /// before the final-fight check, so they apply on both paths.
    /// </summary>
    private void dead()
    {
        //判断玩家是否被击杀
        SingleGameState.addKill(projectileMaster.ToString());
        if (projectileMasterName == singlePlayerText.text)
        {
            singlePlayer.GetComponent<singlePlayerColliderManager>().updateFoodCollection();
            singlePlayer.GetComponent<singlePlayerColliderManager>().showkilledtext();
        }

        //更新僚机数量
        SingleGameState.updateLevelWing(projectileMaster);

        gamestateScript.addScore(projectileMasterName, 50);//*****增加击杀者分数
        

        if (singleMapManager.finalFightTime)//最后战斗阶段
        {
            ail.enabled = false;
            // GetChild(2) relies on the child order, with searchFood on the third child.
            transform.GetChild(2).GetComponent<searchFood>().stopAllAction = true;
            gameObject.SetActive(false);


            // Removal is final here: the object is deactivated and dropped from the shared player
            // count and list.
            SingleGameState.PlayerCount--;
            SingleGameState.playersObj.Remove(this.gameObject);
            return;

        }
        ail.enabled = false;
        Vector3 destination = (new Vector3(Random.Range(singleMapManager.Xmin, singleMapManager.Xmax), Random.Range(singleMapManager.Ymin, singleMapManager.Ymax), 0));

        ai.destination = destination;
        transform.position = destination;
        ail.enabled = true;
        // Health refills to maxValue, which keeps growth from food across deaths.
        slider.value = slider.maxValue;
    }
}
