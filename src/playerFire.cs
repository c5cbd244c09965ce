/*
 * Aims and fires projectiles for a networked player. Each frame, while the joystick is pushed and
 * the body is moving, the current velocity sets the bullet direction. A space key press or a fresh
 * joystick-button press by the owner sends a shoot RPC to all clients, and each client spawns and
 * pushes its own local projectile.
 */
using UnityEngine;
using System;

public class playerFire : MonoBehaviour {

    public Rigidbody2D projectile;
    public Transform gunpoint;
    public float speed = 3f;

	Rigidbody2D rigidBody;
	protected joyButton joybutton;
	protected Joystick joystick;
    public PhotonView photonView;

    Vector2 bullet_vel = new Vector2(0f, 5f);
    Vector3 lastJoystickMovingDir = new Vector3(0f,0f,0f);
    Vector3 gun_p;
    protected bool fire;

    // Use this for initialization
    void Awake() {
        rigidBody = GetComponent<Rigidbody2D>();
        joybutton = FindObjectOfType <joyButton>();
        joystick = FindObjectOfType <Joystick>();
        gun_p = rigidBody.position;
    }

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Both conditions must hold, so standing still keeps the last aim; bullet_vel starts as
        // straight up.
        if (new Vector3(joystick.Horizontal,joystick.Vertical,0f) != new Vector3(0f,0f,0f) && rigidBody.velocity != Vector2.zero) {
            lastJoystickMovingDir = rigidBody.velocity*speed;
            bullet_vel = lastJoystickMovingDir;
            float dirdx = 0;
            float dirdy = 0;
            if (joystick.Horizontal >= -0.2f && joystick.Horizontal < 0f) {
                dirdx = -0.4f;
            }
            else if (joystick.Horizontal > 0f && joystick.Horizontal <= 0.2f) {
                dirdx = 0.4f;
            }

            if (joystick.Vertical <= 0.2f && joystick.Vertical >= 0f) {
                dirdy = 0.4f;
            }
            else if (joystick.Vertical >= -0.2f && joystick.Vertical < 0f) {
                dirdy = -0.4f;
            }

            float ratio = 1f;
            // Scales so the larger component has magnitude 8: velocity (2, 4) times speed 3 is (6,
            // 12), ratio 8/12, giving (4, 8).
            if (Math.Abs(bullet_vel.x) < Math.Abs(bullet_vel.y)) {
                ratio = 8f / Math.Abs(bullet_vel.y);
            }
            else {
                ratio = 8f / Math.Abs(bullet_vel.x);
            }
            bullet_vel *= ratio;
        }
        //input to shoot bullet
        if (Input.GetKeyDown (KeyCode.Space) && photonView.isMine) {
            
            gun_p = new Vector3 (rigidBody.position.x, rigidBody.position.y, 0f);
            photonView.RPC ("shoot", PhotonTargets.All, gun_p, bullet_vel);
        }
        //shoot using jostick
        if(!fire && joybutton.Pressed && photonView.isMine) {
            fire = true;
            gun_p = new Vector3 (rigidBody.position.x, rigidBody.position.y, 0f);
            photonView.RPC ("shoot", PhotonTargets.All, gun_p, bullet_vel);
        }
        if(fire && !joybutton.Pressed) {
            fire = false;
        }
    }

    [PunRPC]
    void shoot(Vector3 pos, Vector2 dir) {
        fire = true;
        // The projectile is a plain local instance on each client, not a network object, and
        // receives dir as a single impulse.
        Rigidbody2D tmp = Instantiate (projectile, pos, transform.rotation);
		tmp.AddForce (dir, ForceMode2D.Impulse);  

    }

}
