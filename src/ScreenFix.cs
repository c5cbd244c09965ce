/*
 * Chooses once at start whether the canvas scaler matches screen height or width, by comparing the
 * screen's aspect ratio with a fixed reference ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFix : MonoBehaviour {

    // Use this for initialization
    void Start () {
		float baseWidth = 2280;
		float baseHeight = 1920;
		float currentWidth = 0;
		float currentHeight = 0;
		float adjust = 0;

		currentWidth = Screen.width;
		currentHeight = Screen.height;

		float rBase = baseWidth / baseHeight;
		float rCurrent = currentWidth / currentHeight;

		// Example: 1080x1920 gives 0.5625 against 1.1875, so adjust is about 2.1 and the scaler
		// matches width.
		if (rCurrent < rBase) {
			adjust = rBase / rCurrent;
		}


		CanvasScaler cs = transform.GetComponent<CanvasScaler>();
		if (adjust == 0) {
			cs.matchWidthOrHeight = 1;
		
		} else {
			cs.matchWidthOrHeight = 0;
		}

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
