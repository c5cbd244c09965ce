/*
 * Moves the single-player character from the joystick, with a Tab speed boost and weaker steering
 * while beingExplosion is set. Awake places the player at a random point within singleMapManager's
 * bounds. Unless devTesting is set, Awake also swaps the scene camera for the player camera and
 * finds the controls. FixedUpdate turns shootp toward the stick, and Update drives the boost
 * cooldown image.
 */
using UnityEngine;
using UnityEngine.UI;

public class singlePlayerMoveMent : MonoBehaviour
{
    private Rigidbody2D rig;
    public float speed;
    public bool devTesting;
    private Vector3 selfPos;
    public GameObject sceneCam;
    public GameObject plCam;
    /// <summary>
    /// When devTesting is true, joystick stays null. FixedUpdate and Update check devTesting before
    /// reading it.
    /// </summary>
    void Awake() {
        transform.position = new Vector3(
                Random.Range(singleMapManager.Xmin, singleMapManager.Xmax),
                Random.Range(singleMapManager.Ymin, singleMapManager.Ymax),
                0);

        rig = GetComponent<Rigidbody2D>();
        if (!devTesting) {
           // GameObject.Find only returns active objects, so "Main Camera" must be active when
           // Awake runs.
           sceneCam = GameObject.Find("Main Camera");
           sceneCam.SetActive(false);
           plCam.SetActive(true);
            joystick = FindObjectOfType<Joystick>();
            joybutton = FindObjectOfType<joyButton>();
        }
    }
    protected Joystick joystick;
    protected joyButton joybutton;

    public bool speedup;
    public Image coolDownimage;
    public float coolDown;
    private float timeBtwSpeedUp;
    public float initTimeBtwSpeedUp;
    public bool shoudShowTrail;
    public int speedLevel;
   
    
    public bool beingExplosion;

    void Start()
    {
        speedLevel = 1;
    }
    void resetMoving() {
        beingExplosion = false;
    }
    void FixedUpdate() {
        if(!devTesting && new Vector3(joystick.Horizontal, joystick.Vertical, 0) != new Vector3(0, 0, 0)) {
            float deg = Mathf.Atan2(joystick.Vertical, joystick.Horizontal) * Mathf.Rad2Deg;
            // Atan2 returns degrees counterclockwise from +x. Stick (0,1) gives 90, so shootp is
            // turned to 45 to cancel the sprite's own 45-degree tilt.
            shootp.transform.rotation = Quaternion.Euler(0,0,deg - 45);
        }
    }
    [SerializeField]
    public GameObject shootp;
    
    void Update()
    {   
        // No floor; SpeedUp only tests > 0.
        timeBtwSpeedUp -= Time.deltaTime;
        
        if(Input.GetKeyDown(KeyCode.Tab)) {
            SpeedUp();
        }
        if(speedup) {
			this.coolDownimage.fillAmount += 1.0f / this.coolDown * Time.deltaTime;
			if(coolDownimage.fillAmount >= 1) {
				this.coolDownimage.fillAmount = 0.0f;
				this.speedup = false;
				this.coolDown = initTimeBtwSpeedUp;
			}
		}
        if (!devTesting) {
            if (!beingExplosion) {
                // A released stick leaves rig.velocity untouched, so the body keeps whatever
                // velocity physics leaves it.
                if (joystick.Horizontal == 0 && joystick.Vertical == 0) return;
                rig.velocity = new Vector2(joystick.Horizontal * speed, joystick.Vertical * speed);
            } else {
                // During explosion knockback the stick only nudges the velocity by 0.05 per frame,
                // until both axes reach 80% of stick speed. The reset is queued once, 1 second out.
                if (!IsInvoking("resetMoving")) Invoke("resetMoving", 1);
                if (joystick.Horizontal == 0 && joystick.Vertical == 0) return;
                // Example: speed 6 and stick (1,0) stop the nudging once |velocity.x| reaches 4.8.
                // The y test needs only |velocity.y| >= 0, which always holds.
                if (Mathf.Abs(rig.velocity.x) >= Mathf.Abs(joystick.Horizontal * speed) * 0.8f && Mathf.Abs(rig.velocity.y) >= Mathf.Abs(joystick.Vertical * speed) * 0.8f) return;
                rig.velocity += new Vector2(joystick.Horizontal * 0.05f, joystick.Vertical * 0.05f);
            }
        }
    }
    public void resetSpeed() {
        // Restores a fixed 6, not the speed held before the boost. SpeedUp schedules this 2
        // seconds out.
        this.speed = 6;
        shoudShowTrail = false;
    }
    public void SpeedUp() {
        // A boost needs both timeBtwSpeedUp at or below zero and speedup cleared. speedup clears
        // only when the cooldown image fills, so the longer of the two waits applies.
        if(timeBtwSpeedUp > 0) {
            return;
        }
        if(!speedup ) {
            speedup = true;
            shoudShowTrail = true;
            this.speed = 10;
            this.Invoke("resetSpeed", 2);
			this.timeBtwSpeedUp = this.initTimeBtwSpeedUp;
           
        }
    }
}
