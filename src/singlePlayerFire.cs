/*
 * Handles shooting for the single-player character. It aims from the joystick, fires on Space or
 * the on-screen button, and swaps body sprites as the player evolves. Update turns the body's
 * velocity into a bullet impulse and fills the cooldown image. shoot waits on timeBtwShot and tags
 * each bullet with this object's instance ID, name text and a size. evolution picks a sprite per
 * 25 food, then refits the collider and the attack arrow. The sprites list needs entries 0 to 14.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/***
 * singleplayer fire controller
 */
public class singlePlayerFire : MonoBehaviour {
	public Rigidbody2D projectile;
	public float speed;
	public float bulletSpeed;
	/// <summary>
	/// Counts down in Update. shoot returns early while it is above zero and resets it to
	/// timeInitBtwShot after firing.
	/// </summary>
	public float timeBtwShot;
	public float timeInitBtwShot;

	private Rigidbody2D rigidBody;
	/// <summary>
	/// Default aim until the joystick first moves the body, so an early Space shot travels along
	/// +y.
	/// </summary>
	private Vector2 bullet_vel = new Vector2(0, 5);
	private Vector3 lastJoystickMovingDir = new Vector3(0,0,0);
	private Vector3 gun_p;


	/// <summary>
	/// True while the cooldown image is filling. It starts true, so the cooldown runs once at
	/// start, and the button fires only while it is false.
	/// </summary>
	protected bool fire;
	protected joyButton joybutton;
	protected Joystick joystick;

	/// <summary>
	/// Init were it is going to create bullets, get component
	/// </summary>
    void Awake() {
        rigidBody = GetComponent<Rigidbody2D>();
		joybutton = FindObjectOfType<joyButton>();
		joystick = FindObjectOfType<Joystick>();
		
		// These overwrite any Inspector values. coolDown matches timeInitBtwShot, so the image
		// takes the same 1.5 s to fill as the shot timer.
		bulletSpeed = 0.6f;
		timeInitBtwShot = 1.5f;
		timeBtwShot = timeInitBtwShot;
		evoCount_ = 0;
		// Requires a Rigidbody2D on this object, since Update and shoot read its position and
		// velocity.
		gun_p = rigidBody.position;
		coolDown = timeInitBtwShot;
		fire = true;
	}
	void Start() {
        // Runs after Awake so the collider matches the starting sprite.
        setColliderArg();
	}



	void Update() {
        
		// Aim is recomputed only while the stick is off center and the body moves. When the stick is
		// released, the last aimed velocity is kept, so shots still go in the last moving direction.
		if(new Vector3(joystick.Horizontal, joystick.Vertical, 0) != new Vector3(0,0,0) && rigidBody.velocity != Vector2.zero) {
			lastJoystickMovingDir = rigidBody.velocity * speed;
			bullet_vel = lastJoystickMovingDir;
			float bullet_x = 0;
			float bullet_y = 0;
			
			if(-0.2f <= joystick.Horizontal && joystick.Horizontal < 0) {
				bullet_x = -0.4f;
			}
			else if(joystick.Horizontal > 0 && joystick.Horizontal <= 0.2f) {
				bullet_x = 0.4f;
			}
			
			if(0.2f >= joystick.Vertical && joystick.Vertical >= 0) {
				bullet_y = 0.4f;
			}
			else if(joystick.Vertical >= -0.2f && joystick.Vertical < 0) {
				bullet_y = -0.4f;
			}
			
			// Scales the velocity so its larger component becomes 8, then applies bulletSpeed.
			// Example: velocity (3, 6) gives ratio = 8/6, which makes (4, 8), and times 0.6 that is
			// (2.4, 4.8).
			float ratio = 1f;
			if(System.Math.Abs(bullet_vel.x) < System.Math.Abs(bullet_vel.y)) {
				ratio = 8f / System.Math.Abs(bullet_vel.y);
			} else {
				ratio = 8f / System.Math.Abs(bullet_vel.x);
			}
			
			bullet_vel = bullet_vel * ratio * bulletSpeed;
		}

        // Space ignores the fire flag; shoot still enforces timeBtwShot.
        if (Input.GetKeyDown(KeyCode.Space)) {
			gun_p = new Vector3(rigidBody.position.x, rigidBody.position.y, 0);
			shoot(gun_p, bullet_vel);
		}
		// fire is set before shoot, so a press that timeBtwShot rejects still starts the cooldown
		// fill.
		if (!fire && joybutton.Pressed ) {
			fire = true;
			gun_p = new Vector3(rigidBody.position.x, rigidBody.position.y, 0);
			shoot(gun_p, bullet_vel);
		}
        if(fire) {
			// Each frame adds deltaTime/coolDown, so the fill reaches 1 after coolDown seconds.
			// With 1.5 s at 60 fps, that is about 0.011 per frame.
			this.coolDownimage.fillAmount += 1.0f / this.coolDown * Time.deltaTime;
			if(coolDownimage.fillAmount >= 1) {
				this.coolDownimage.fillAmount = 0.0f;
				this.fire = false;
				this.coolDown = timeInitBtwShot;
			}
		}

        // No floor, so the value keeps going negative while idle. shoot only tests > 0.
        timeBtwShot -= Time.deltaTime;
	}

	private void shoot(Vector3 pos, Vector2 dir) {
		if(timeBtwShot > 0) {
			return;
		}
		this.fire = true;
		SoundManager.playSound("fire");
		Rigidbody2D bullet_obj = Instantiate(projectile, pos, transform.rotation);

		// Integer division gives one level per 25 food: 60 gives 2, 374 gives 14, and 375 gives
		// 15, which is clamped to 14.
		int sprite_index = this.evoCount_ / this.evoFoodUpgradeCount;
		if(sprite_index > 14) {
			print("evo count " + this.evoCount_.ToString() + " " + sprite_index);
			sprite_index = 14;
		}
		bullet_obj.transform.GetComponent<SpriteRenderer>().sprite = sprites[sprite_index];
		bullet_obj.transform.GetComponent<bulletControler>().masterID = this.gameObject.GetInstanceID();
		bullet_obj.transform.GetComponent<bulletControler>().masterName = this.playerNameText.text;
		// Level 0 gives scale 0.8 and level 11 gives 0.075*11+0.8 = 1.625. Levels 12 and up are
		// capped at 1.8.
		bullet_obj.transform.GetComponent<bulletControler>().scaleLevel = this.getBulletScale(sprite_index);
		// An impulse changes velocity by dir divided by the bullet's mass, so dir sets the launch
		// speed.
		bullet_obj.AddForce(dir, ForceMode2D.Impulse);
		timeBtwShot = timeInitBtwShot;
	}

    public float getBulletScale(int level) {
        if(level >= 12) {
            return 1.8f;
        }
		
		return level * 0.075f + 0.8f;
    }

	public List<Sprite> sprites = new List<Sprite>();
    public int evoCount_;
	/// <summary>
	/// Food per level, shared by shoot and evolution, so body and bullet levels stay in step.
	/// </summary>
	private int evoFoodUpgradeCount = 25;

        

	/// <summary>
	/// Evolve player for upgrading gun and body texture
	/// </summary>
    public void evolution(int evoCount) {
		// Stored even when no sprite changes, so bullet levels follow evoCount at once.
		this.evoCount_ = evoCount;
		// Level 0 and levels above 14 never change the body sprite. The inequality test makes
		// repeat calls within one level do nothing.
		int sprite_index = evoCount / this.evoFoodUpgradeCount;

        //if texture count less than 15
		if(sprite_index != 0 && sprite_index <= 14) {
			if(gameObject.GetComponent<SpriteRenderer>().sprite != sprites[sprite_index]) {
	            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[sprite_index];
				setColliderArg();
				resetAttackArrowPos(sprite_index);
			}
		}
    }

	public List<Rigidbody2D> bullets = new List<Rigidbody2D>();
    /// <summary>
    /// Names other than the two checked, null included, fall through to bullets[2], so the list
    /// needs three entries.
    /// </summary>
    private Rigidbody2D getbullets(string spriteName) {
		if (spriteName == "sparkles") {
			return bullets[0];
		}
		else if (spriteName == "blue_cube_new") {
			return bullets[1];
		}
		else {
			return bullets[2];
		}
	}

	
	public Text playerNameText;
	public Image coolDownimage;
	public float coolDown;
	public GameObject attackArrow;

    /// <summary>
    /// Scale resets to 1 first, and only the listed levels enlarge it. Every branch's position is
    /// replaced by the last line, which puts the arrow at this object's position. Only the scale,
    /// and the parenting at level 2, remain.
    /// </summary>
    public void resetAttackArrowPos(int level) {
		attackArrow.transform.localScale = new Vector3(1f, 1f, 0);
	    if(level == 2) {
			attackArrow.transform.position = new Vector3(0.01f, -0.25f, 0);
			// Once parented here, the arrow keeps this parent at later levels, because nothing
			// here detaches it.
			attackArrow.transform.SetParent(this.transform);
			attackArrow.transform.localScale = new Vector3(1.2f, 1.2f, 0);
		}
		if(level == 3) {
			attackArrow.transform.localScale = new Vector3(1.2f, 1.2f, 0);
		}
		if(level == 6) {
			attackArrow.transform.localScale = new Vector3(1.3f, 1.3f, 0);
		}
		if(level == 7) {
			attackArrow.transform.position = new Vector3(0.01f, -0.45f, 0);
		}
		if(level == 8 || level == 9) {
			attackArrow.transform.localScale = new Vector3(1.3f, 1.3f, 0);
		}
		if(level == 10) {
			attackArrow.transform.localScale = new Vector3(1.2f, 1.2f, 0);
			attackArrow.transform.position = new Vector3(0.01f, -0.45f, 0);
		}
		if(level == 11) {
			attackArrow.transform.position = new Vector3(0.06f, -0.75f, 0);
			attackArrow.transform.localScale = new Vector3(1.3f, 1.3f, 0);
		}
		if(level == 12) {
			attackArrow.transform.position = new Vector3(0.06f, -0.35f, 0);
			attackArrow.transform.localScale = new Vector3(1.2f, 1.2f, 0);
		}
		if(level == 14) {
			attackArrow.transform.localScale = new Vector3(1.3f, 1.3f, 0);
		}

		attackArrow.transform.position = transform.position;
	}

	/// <summary>
	/// Set player's collider, with complicated feature 
	/// for some difference texture shape
	/// </summary>
	public void setColliderArg() {
		// Matches the current sprite against the list in order. If nothing matches, the collider
		// is left unchanged.
		if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[0]) {
			BoxCollider2D bc = GetComponent<BoxCollider2D>();
			bc.size = new Vector2(1.2f, 1.2f);
			bc.offset = new Vector2(0.04f, -0.12f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[1]) {
			// Destroy takes effect at the end of the frame, so the box and the new circle both
			// exist until then.
			Destroy(gameObject.GetComponent<BoxCollider2D>());
			gameObject.AddComponent<CircleCollider2D>();
			
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.76f;
			cc.offset = new Vector2(-0.02f, 0);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[2]) {
			// This and later branches fetch an existing CircleCollider2D. Here one is added only
			// by the sprites[1] branch.
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(-0.02f, -0.32f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[3]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(-0.02f, -0.2f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[4]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.75f;
			cc.offset = new Vector2(0.02f, -0.32f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[5]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.75f;
			cc.offset = new Vector2(-0.02f, -0.25f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[6]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.9f;
			cc.offset = new Vector2(0f, -0.37f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[7]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.79f;
			cc.offset = new Vector2(0f, -0.42f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[8]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(0f, -0.35f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(0.05f, -0.35f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[9] || gameObject.GetComponent<SpriteRenderer>().sprite == sprites[10]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(0.05f, -0.35f);
		}
		 
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[11]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1f;
			cc.offset = new Vector2(-0.01f, -0.65f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[12]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.85f;
			cc.offset = new Vector2(-0.01f, -0.36f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[13]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 0.77f;
			cc.offset = new Vector2(-0.01f, -0.33f);
		}
		
		else if(gameObject.GetComponent<SpriteRenderer>().sprite == sprites[14]) {
			CircleCollider2D cc = GetComponent<CircleCollider2D>();
			cc.radius = 1.14f;
			cc.offset = new Vector2(-0.01f, -0.49f);
		}
	}
}
