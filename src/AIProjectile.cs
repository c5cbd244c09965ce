/*
 * Drives one fired projectile from spawn to destruction. Start scales it by scaleLevel, adds a
 * trigger collider shaped for its sprite and aims it at a point 20 units past enemyAIPos along the
 * line from its spawn point; it is destroyed after 1.5 seconds in any case. Update moves it only
 * when shootingEnemyAI is set. The collider turns solid once it leaves an enemyPlayer trigger. A
 * hit on an AI or the single player then records MasterID and MasterName as attacker, applies
 * bulletDamage, pushes the target and destroys the bullet. OnDestroy leaves a particle effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIProjectile : MonoBehaviour
{
    public int colliderCount;
    public float speed;
    public ParticleSystem ptcSystem;
    public bool shootingEnemyAI;
    public Vector3 enemyAIPos;
    public int MasterID;
    public string MasterName;
    public int stayCount;
    public float bulletDamage;
    public GameObject explosion;

    /// <summary>
    /// xielv and d are the slope and y-intercept of the line through the spawn point and
    /// enemyAIPos; newPos is the end point on that line.
    /// </summary>
    private float xielv, d;
    private Vector3 newPos;

    public float scaleLevel;    //子弹大小**********************
    public List<Sprite> sprites = new List<Sprite>();

    void Awake()
    {
        
    }

    void Start()
    {
        setColliderArg(); //设置子弹型号（方形或者圆形）以及碰撞体半径大小
        // Scale is set after the collider is added; collider sizes are local, so they grow or
        // shrink with scaleLevel.
        transform.localScale = new Vector3(scaleLevel, scaleLevel, 0);

        //公式
        xielv = (enemyAIPos.y - transform.position.y) / (enemyAIPos.x - transform.position.x);
        // d makes the line pass through enemyAIPos. Example: spawn (0,0), target (2,4): slope 2, d
        // 0, target to the right, so newPos is (22, 44).
        d = enemyAIPos.y - enemyAIPos.x * xielv;
        
        // The end point lies 20 units further along x in the target's direction, so the bullet
        // flies past the target's position instead of stopping on it.
        if (enemyAIPos.x - transform.position.x > 0)
        {
            newPos = new Vector3(enemyAIPos.x + 20f, (enemyAIPos.x + 20f) * xielv + d, enemyAIPos.z);
        }
        else 
        {
            newPos = new Vector3(enemyAIPos.x - 20f, (enemyAIPos.x - 20f) * xielv + d, enemyAIPos.z);
        }

        // Lifetime is 1.5 seconds whether or not it hits.
        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (shootingEnemyAI)
        {
            // MoveTowards moves at most speed × deltaTime per frame and stops at newPos; assigning
            // the Vector2 result sets z to 0.
            transform.position = Vector2.MoveTowards(transform.position, newPos, speed * Time.deltaTime);
        }
    }

    private void OnDestroy()
    {
        // Every destruction, including the timeout, leaves a particle effect at the last position.
        Instantiate(ptcSystem, transform.position, transform.rotation);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Counts every collision over the bullet's life, not only those with enemyPlayer.
        colliderCount += 1;

        // Only a first collision with an enemyPlayer is skipped and the bullet kept; a first
        // collision with anything else, and every later one, ends in destruction.
        if (collision.transform.tag == "enemyPlayer" && colliderCount == 1)//避免射出去直接碰撞射出对象
        {
        }
        else
        {

            // Comparing MasterID with the hit object's instance ID keeps the bullet from hurting
            // an AI whose ID it carries.
            if (collision.transform.tag == "enemyPlayer" && MasterID != collision.gameObject.GetInstanceID())
            {
                collision.gameObject.GetComponent<AIColliderController>().projectileMaster = MasterID;
                collision.gameObject.GetComponent<AIColliderController>().projectileMasterName = MasterName;
                // getHurt adds bulletDamage to health, so a negative value hurts; the attacker
                // fields are set first so a kill credits MasterID and MasterName.
                collision.gameObject.GetComponent<AIColliderController>().getHurt(bulletDamage);

                // beingExplosion stops the AI's AILerp movement for a second while the explosion
                // pushes it.
                collision.gameObject.GetComponent<AIColliderController>().beingExplosion();

                GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity);
                // forceMagnitude is set to 80 only for AI targets; the player branch keeps the
                // prefab's value.
                exp.GetComponent<PointEffector2D>().forceMagnitude = 80f;
            }
            else if (collision.transform.tag == "singlePlayer")
            {
                //死亡判定（击杀者在这里传入）
                collision.gameObject.GetComponent<singlePlayerColliderManager>().projectileMaster = MasterID;
                collision.gameObject.GetComponent<singlePlayerColliderManager>().projectileMasterName = MasterName;

                //对被击者血量进行设置
                collision.gameObject.GetComponent<singlePlayerColliderManager>().getHurt(bulletDamage);
                // For the player, knockback is signalled through a flag on the movement script
                // rather than a method call.
                collision.gameObject.GetComponent<singlePlayerMoveMent>().beingExplosion = true;
                //在被击者周围生成一个爆炸效果以推开被击者
                Instantiate(explosion, transform.position, Quaternion.identity);
                
            }

            //子弹碰撞后自我销毁
            Destroy(this.gameObject);
        }



    }
    /// <summary>
    /// Unlike OnCollisionEnter2D there is no colliderCount check: any contact that lasts past its
    /// first step destroys the bullet, and only the MasterID check stops it from hurting its own
    /// shooter.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "enemyPlayer" && MasterID != collision.gameObject.GetInstanceID())
        {
            collision.gameObject.GetComponent<AIColliderController>().projectileMaster = MasterID;
            collision.gameObject.GetComponent<AIColliderController>().projectileMasterName = MasterName;
            collision.gameObject.GetComponent<AIColliderController>().getHurt(bulletDamage);

            collision.gameObject.GetComponent<AIColliderController>().beingExplosion();

            GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity);
            exp.GetComponent<PointEffector2D>().forceMagnitude = 80f;
        }
        else if (collision.transform.tag == "singlePlayer")
        {
            //死亡判定（击杀者在这里传入）
            collision.gameObject.GetComponent<singlePlayerColliderManager>().projectileMaster = MasterID;
            collision.gameObject.GetComponent<singlePlayerColliderManager>().projectileMasterName = MasterName;

            //对被击者血量进行设置
            collision.gameObject.GetComponent<singlePlayerColliderManager>().getHurt(bulletDamage);
            collision.gameObject.GetComponent<singlePlayerMoveMent>().beingExplosion = true;
            //在被击者周围生成一个爆炸效果以推开被击者
            Instantiate(explosion, transform.position, Quaternion.identity);
            
        }

        //子弹碰撞后自我销毁
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Makes the collider solid once the bullet leaves an enemyPlayer, so later contacts raise
    /// collision events instead of trigger events; sprites[0] means the box collider and any other
    /// sprite the circle, matching setColliderArg.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "enemyPlayer")
        {
            if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0])
            {
                BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
                if (boxCollider2D.isTrigger == true)
                {
                    boxCollider2D.isTrigger = false;
                }
            }
            else
            {
                CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
                if (circleCollider2D.isTrigger == true)
                {
                    circleCollider2D.isTrigger = false;
                }
            }
        }
    }

    /// <summary>
    /// Adds one trigger collider, a box for sprites[0] and a circle for any other sprite, then sets
    /// its size or radius and offset by sprite. The comparisons run down to sprites[14] unless one
    /// matches earlier, so the list needs 15 entries; a sprite matching none keeps the circle's
    /// defaults.
    /// </summary>
    void setColliderArg()
    {
        if (gameObject.GetComponent<SpriteRenderer>().sprite != sprites[0])
        {
            gameObject.AddComponent<CircleCollider2D>();
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.isTrigger = true;
        }
        else
        {
            gameObject.AddComponent<BoxCollider2D>();
        }
        //四方形
        if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0])//方形
        {
            BoxCollider2D box = GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.2f, 1.2f);
            box.offset = new Vector2(0.05f, -0.12f);
        }

        
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[1])//螺旋桨
        {
            // Radius and offset values are in local units and scale with the object.
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.76f;
            circle.offset = new Vector2(-0.02f, 0f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[2])//2个圆柱体
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(-0.02f, -0.32f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[3])//圆戟（像斧子）
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(-0.02f, -0.2f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[4])//水滴
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.75f;
            circle.offset = new Vector2(0.02f, -0.32f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[5])//长条状
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.75f;
            circle.offset = new Vector2(-0.02f, -0.25f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[6])//xbox
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.9f;
            circle.offset = new Vector2(0f, -0.37f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[7])//cube
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.79f;
            circle.offset = new Vector2(0f, -0.42f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[8])//rocket
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(0f, -0.35f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9])//dune
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(0.05f, -0.35f);
        }

        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9] || gameObject.GetComponent<SpriteRenderer>().sprite == sprites[10])//dune super
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(0.05f, -0.35f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[11])//snake
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1f;
            circle.offset = new Vector2(-0.01f, -0.65f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[12])//cherry
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.85f;
            circle.offset = new Vector2(-0.01f, -0.36f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[13])//leaf
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 0.77f;
            circle.offset = new Vector2(-0.01f, -0.33f);
        }
        else if (gameObject.GetComponent<SpriteRenderer>().sprite == sprites[14])//snake-size
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            circle.radius = 1.14f;
            circle.offset = new Vector2(-0.01f, -0.49f);
        }

    }
}
