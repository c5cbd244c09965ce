/*
 * Holds a UI Text for an AI name; Awake is empty, so nothing else happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class AINameRandom : MonoBehaviour
{
    public Text AINameText;
    
    private void Awake()
    {
    }

}
