/*
 * Runs a scaled game clock shown as hh:mm:ss, raises static phase flags when the clock reaches set
 * minutes, and flashes a damage overlay. Update first sets or fades the overlay, then advances the
 * clock and checks it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class singleMapManager : MonoBehaviour
{
    #region Variables
    public GameObject Player;
    public static float Xmin = -29.25f;
    public static float Xmax = 126.34f;
    public static float Ymin = -20.8f;
    public static float Ymax = 63.76f;

    public static bool finalFightTime;
    public static bool healthFoodMoreTime;
    public static bool levelUpgradeTime;
    public static bool warningTime;

    public TextMeshProUGUI text;

    private float theTime;
    public float speed = 1.0f;
    #endregion
    #region Flash
    public Image damageImage;
    public Color damageFlashColor;
    public bool damaged;
    #endregion

    void Start()
    {
        finalFightTime = false;
    }

    void Update()
    {
        #region Flash Call
        damageFlash();
        #endregion

        theTime += Time.deltaTime*speed;

        string hours;
        // A theTime of 725 gives hours 00, minutes 12 and seconds 05, so the display reads
        // 00:12:05.
        float u = Mathf.Floor((theTime % 216000) / 3600);
        hours = u.ToString("00");

        string minutes;
        float v = Mathf.Floor((theTime % 3600) / 60);
        minutes = v.ToString("00");

        string seconds;
        seconds = Mathf.Floor(theTime % 60).ToString("00");

        text.text = hours + ":" + minutes + ":" + seconds;

        #region theTime Checker
        // The warning fires once, at 710 seconds of clock time; the other flags are set on every
        // frame while the minutes match, and nothing here clears them.
        if (minutes == "11" && seconds == "50" && !warningTime)
        {
            warningTime = true;
            setDamageToTrue();
        }
        if (minutes == "10")
        {
            healthFoodMoreTime = true;
        }
        if (minutes == "08")
        {
            levelUpgradeTime = true;
        }

        if (minutes == "12")
        {
            finalFightTime = true;
        }
        #endregion
    }

    #region Damage call
    public void setDamageToTrue()
    {
        // Three flashes, at 0, 2 and 4 seconds after the call.
        Invoke("setD",0f);
        Invoke("setD",2f);
        Invoke("setD",4f);
    }

    public void setD()
    {
        damaged = true;
    }
    #endregion
    #region Damage Flash
    public void damageFlash()
    {
        if (damaged)
        {
            damageImage.color = damageFlashColor;
        }
            
        else
        {
            damageImage.color = Color.Lerp(damageImage.color, Color.clear, 0.5f * Time.deltaTime);
        }
        // Clearing damaged every frame makes each setD show the full flash colour for one frame,
        // after which the overlay fades toward clear.
        damaged = false;
    }
    #endregion
}
