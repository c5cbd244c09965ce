/*
 * Moves a networked 2D player: the owner drives its Rigidbody2D from an on-screen joystick, other
 * clients apply streamed state, and a development flag switches to keyboard control. Photon
 * serialization sends the owner's position, rotation and velocity into the remote copy's body.
 */
using UnityEngine;

public class playerMoveMent : MonoBehaviour
{
    private Rigidbody2D rig;
    public float speed = 5f;
    public bool devTesting;
    public PhotonView photonView;
    private Vector3 selfPos;
    private GameObject sceneCam;
    public GameObject plCam;

    protected Joystick joystick;
    protected joyButton joybutton;

    void Awake()
    {
        rig = GetComponent<Rigidbody2D>();

        /// checks for the photonview is mine
        /// checks for the devtesting bool
        if (!devTesting && photonView.isMine)
        {
            sceneCam = GameObject.Find("Main Camera");
            sceneCam.SetActive(false);
            plCam.SetActive(true);

            joystick = FindObjectOfType<Joystick>();
            joybutton = FindObjectOfType<joyButton>();
            Debug.Log("hhhhhh");
        }
        else
        {
            Debug.Log("kkkkkkk");
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (!devTesting){
            if (photonView.isMine)
            {
                rig.velocity = new Vector2(joystick.Horizontal*speed,joystick.Vertical*speed);
            }
            else
            {
                smoothNetMovement();
            }
        }
        else{
            keyboardMove();
        }
    }

    void keyboardMove(){
            // GetKeyDown fires only on the press frame, so the velocity set here persists until
            // another key is pressed.
            if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)){                
                rig.velocity = Vector2.left * speed;
            }
            else if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)){
               rig.velocity = Vector2.right * speed;
            }
            else if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)){
                rig.velocity = Vector2.down * speed;
            }
            else if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)){
                rig.velocity = Vector2.up * speed;
            }
        
    }
    



    void smoothNetMovement(){
        // Eases the transform toward the received body position; at 60 fps each frame covers about
        // 8/60, roughly 13 percent, of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, rig.position , Time.deltaTime * 8);
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
        if(stream.isWriting){
            stream.SendNext(rig.position);
            stream.SendNext(rig.rotation);
            stream.SendNext(rig.velocity);
        }else{
            rig.position = (Vector2)stream.ReceiveNext();
            rig.rotation = (float)stream.ReceiveNext();
            rig.velocity = (Vector2)stream.ReceiveNext();

            // Extrapolates by the message age: a velocity of (5,0) and a lag of 0.1 seconds move
            // the body 0.5 units ahead.
            float lag = Mathf.Abs((float)(PhotonNetwork.time - info.timestamp));
            rig.position += rig.velocity * lag;
        }
    }
}
