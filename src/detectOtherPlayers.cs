/*
 * Reacts when a collider tagged "player" enters or leaves this trigger by changing the motion of
 * the parent's Rigidbody2D, but only while that parent is at rest. The static firstCollide flag
 * decides which response applies.
 */
using UnityEngine;

public class detectOtherPlayers : MonoBehaviour
{
    protected Joystick joystick;
    // Start is called before the first frame update
    void Start()
    {
        joystick = FindObjectOfType<Joystick>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
    /// Static, so one flag is shared by every instance. Nothing here sets it back to true.
    /// </summary>
    public static bool firstCollide = true;
    void OnTriggerEnter2D(Collider2D other) {
        if(other.transform.tag == "player") {
            // While firstCollide is true, a parent at rest is given a unit velocity to the left.
            // After that, a parent at rest is frozen on all axes instead.
            if(transform.parent.GetComponent<Rigidbody2D>().velocity == new Vector2(0f, 0f) && firstCollide) {
                transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.left;
            }
            else if(transform.parent.GetComponent<Rigidbody2D>().velocity == new Vector2(0f, 0f)) {
                transform.parent.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }

    }
    void OnTriggerExit2D(Collider2D other) {
        if(other.transform.tag == "player") {
            // On exit, a parent at rest clears firstCollide while it is still true. Otherwise a
            // parent at rest has its constraints lifted.
            if(transform.parent.GetComponent<Rigidbody2D>().velocity == new Vector2(0f, 0f) && firstCollide) {
                firstCollide = false;
                transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            else if(transform.parent.GetComponent<Rigidbody2D>().velocity == new Vector2(0f, 0f)) {
                transform.parent.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                // Setting constraints to None also drops the rotation lock, so freezeRotation is
                // set again afterwards.
                transform.parent.GetComponent<Rigidbody2D>().freezeRotation = true;
            }
        }

    }
}
