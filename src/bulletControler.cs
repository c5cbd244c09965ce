/*
 * Drives one projectile from spawn to removal: at Start it adds and sizes a collider that fits its
 * sprite, scales itself and schedules its own destruction after 1.5 seconds. The collider starts
 * as a trigger so the bullet can leave the singlePlayer it spawns inside, and OnTriggerExit2D then
 * makes it solid. Once it is solid, any physics contact destroys it, except that the first Enter
 * contact with a singlePlayer is let through. A hit on an enemyPlayer also starts that player's
 * explosion and spawns a pushing effector. Every destruction, timed or by contact, spawns the
 * ptcSystem effect and plays the boom sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class bulletControler : MonoBehaviour
{
    public ParticleSystem ptcSystem;
    public int colliderCount; //记录调用函数次数
    public int masterID;
    public string masterName;
    public List<ParticleSystem> particleSystemsExp = new List<ParticleSystem>();
    public List<Sprite> sprites = new List<Sprite>();
    private CircleCollider2D circleCollider2D;
    /// <summary>
    /// Static, so one value is shared by every bullet. singlePlayerColliderManager lowers it by 1
    /// per hurt food, making it more negative (-10, then -11, and so on); nothing in this class
    /// reads it.
    /// </summary>
    public static float bulletDamage = -10f;
    public GameObject explosion;
    /// <summary>
    /// Used as both the x and y scale in Start; z is set to 0.
    /// </summary>
    public float scaleLevel;
    void Awake()
    {
    }
    void Start()
    {
        setColliderArg();
        transform.localScale = new Vector3(scaleLevel, scaleLevel, 0f);
        // Timed removal after 1.5 seconds. A contact in OnCollisionEnter2D or OnCollisionStay2D
        // can end the bullet sooner.
        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        // Runs for both timed and contact removal, so a bullet that hits nothing still spawns
        // ptcSystem at its last position and plays boom.
        Instantiate(ptcSystem, transform.position, transform.rotation);
        SoundManager.playSound("boom");
    }
    void OnTriggerEnter2D(Collider2D collision)
    {

    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Counts Enter events on this bullet, and only the first one is skipped if it is with a
        // singlePlayer. For example, count 1 with the shooter returns and leaves the bullet alive,
        // while count 2 with the same player falls through to Destroy.
        colliderCount++;
        if (collision.transform.tag == "singlePlayer" && colliderCount == 1)
        {
            return;
        }
        // Of the listed tags, only enemyPlayer gets extra handling. The others, and any tag not
        // listed, still reach the Destroy below.
        if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "food" || collision.transform.tag == "monsterProjectile" ||
            collision.transform.tag == "AIBullet" || collision.transform.tag == "singleHurtFood" || collision.transform.tag == "singleTimeFood" || collision.transform.tag == "singleSpeedFood")
        {
            if (collision.transform.tag == "enemyPlayer")
            {
                // The hit object must carry AIColliderController, and the explosion prefab must
                // carry a PointEffector2D, whose force is set to 60 for each spawn.
                collision.gameObject.GetComponent<AIColliderController>().beingExplosion();
                GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity);
                exp.GetComponent<PointEffector2D>().forceMagnitude = 60f;
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Same handling as OnCollisionEnter2D but without the counter, so a bullet still touching a
    /// singlePlayer after the skipped Enter is removed on a stay callback.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "enemyPlayer" || collision.transform.tag == "food" || collision.transform.tag == "monsterProjectile" ||
            collision.transform.tag == "AIBullet" || collision.transform.tag == "singleHurtFood" || collision.transform.tag == "singleTimeFood" || collision.transform.tag == "singleSpeedFood")
        {
            if (collision.transform.tag == "enemyPlayer")
            {
                collision.gameObject.GetComponent<AIColliderController>().beingExplosion();
                GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity);
                exp.GetComponent<PointEffector2D>().forceMagnitude = 60f;
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Only leaving a singlePlayer turns the collider solid. The sprites[0] test picks the same
    /// collider type that setColliderArg added: a box for sprites[0] and a circle otherwise.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        // 生成进去后是 trigger 碰撞, 生成后设置为非trigger碰撞体
        if (collision.transform.tag == "singlePlayer")
        {
            if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0])
            {
                BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
                if (boxCollider2D.isTrigger)
                {
                    boxCollider2D.isTrigger = false;
                }
            }
            else
            {
                CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
                if (circleCollider2D.isTrigger)
                {
                    circleCollider2D.isTrigger = false;
                }
            }
        }
    }
    /// <summary>
    /// Chooses the collider by sprite: sprites[0] gets a BoxCollider2D and any other sprite gets a
    /// CircleCollider2D, both as triggers. The chain below then sets size or radius and offset per
    /// sprite, reading sprites by index until one matches, so the list needs as many entries as the
    /// chain reaches. A sprite matching none of sprites[1] to sprites[14] keeps the circle's
    /// default radius and offset.
    /// </summary>
    void setColliderArg()
    {
        // 生成时的碰撞体设置
        if (gameObject.GetComponent<SpriteRenderer>().sprite != sprites[0])
        {
            // 碰撞体设置
            gameObject.AddComponent<CircleCollider2D>();
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.isTrigger = true; //是trigger碰撞体
        }
        else
        {
            gameObject.AddComponent<BoxCollider2D>();
        }
        // This test repeats the first, so the box branch always finds the BoxCollider2D added
        // above.
        if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0])
        {
            // 送进
            BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
            boxCollider2D.isTrigger = true; //是trigger碰撞体
            boxCollider2D.size = new Vector2(1.2f, 1.2f);
            boxCollider2D.offset = new Vector2(0.05f, -0.12f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[1])
        {
            // 吓人
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.76f;
            circleCollider2D.offset = new Vector2(-0.02f, 0.00f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[2])
        {
            // 狗1
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(-0.02f, -0.32f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[3])
        {
            // 狗2
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(-0.02f, -0.20f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[4])
        {
            // *机灵
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.75f;
            circleCollider2D.offset = new Vector2(0.02f, -0.32f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[5])
        {
            // 喵
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.75f;
            circleCollider2D.offset = new Vector2(-0.02f, -0.25f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[6])
        {
            // 小狗
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.90f;
            circleCollider2D.offset = new Vector2(0.00f, -0.37f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[7])
        {
            // 松鼠
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.79f;
            circleCollider2D.offset = new Vector2(0.00f, -0.42f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[8])
        {
            // 猴子
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(0.00f, -0.35f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9])
        {
            // 狐狸
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(0.05f, -0.35f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9] || gameObject.GetComponent<SpriteRenderer>().sprite == sprites[10])
        {
            // 独角兽
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(0.05f, -0.35f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[11])
        {
            // 大熊
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.00f;
            circleCollider2D.offset = new Vector2(-0.01f, -0.65f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[12])
        {
            // 大鹰
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.85f;
            circleCollider2D.offset = new Vector2(-0.01f, -0.36f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[13])
        {
            // 飞鹰
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 0.77f;
            circleCollider2D.offset = new Vector2(-0.01f, -0.33f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[14])
        {
            // 永恒
            CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
            circleCollider2D.radius = 1.14f;
            circleCollider2D.offset = new Vector2(-0.01f, -0.49f);
        }
    }
}
